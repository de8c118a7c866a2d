// Stand-in for VistaDB 3 (commercial embedded database): VistaDB.DDA, the direct-access API the project
// uses to create a database file and to pack it (compact; change its password; keep a backup copy).
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace VistaDB.DDA
{
    public interface IVistaDBDDA : IDisposable
    {
        void CreateDatabase(string fileName, bool exclusive, string password, int compatibilityLevel, int lcid, bool tempTable);

        /// <summary>Compacts the file and gives it newPassword. pageSize/lcid/caseSensitive 0/false keep
        /// what the file has (the only values the project passes); backup keeps a copy first.</summary>
        void PackDatabase(string fileName, string oldPassword, string newPassword, int pageSize, int lcid,
                          bool caseSensitive, bool backup, Action<int> progress);

        /// <summary>Compacts the file, keeping its password; backup keeps a copy of it first
        /// (file.backup, or file.backup.N when that exists).</summary>
        void PackDatabase(string fileName, string password, bool backup, Action<int> progress);
    }

    public static class VistaDBEngine
    {
        private static readonly EngineConnections s_Connections = new EngineConnections();

        public static EngineConnections Connections { get { return s_Connections; } }
    }

    public sealed class EngineConnections
    {
        internal EngineConnections() { }

        public IVistaDBDDA OpenDDA()
        {
            return new DirectAccess();
        }
    }

    internal sealed class DirectAccess : IVistaDBDDA
    {
        public void CreateDatabase(string fileName, bool exclusive, string password, int compatibilityLevel, int lcid, bool tempTable)
        {
            SqliteStore.Create(fileName, password);
        }

        public void PackDatabase(string fileName, string oldPassword, string newPassword, int pageSize, int lcid,
                                 bool caseSensitive, bool backup, Action<int> progress)
        {
            Pack(fileName, oldPassword, newPassword, backup, progress);
        }

        public void PackDatabase(string fileName, string password, bool backup, Action<int> progress)
        {
            Pack(fileName, password, password, backup, progress);
        }

        private static void Pack(string fileName, string oldPassword, string newPassword, bool backup, Action<int> progress)
        {
            using (SqliteConnection c = SqliteStore.Open(fileName, oldPassword))
            {
                if (backup)
                    File.Copy(fileName, SqliteStore.FreeBackupName(fileName));
                if (oldPassword != newPassword)
                    SqliteStore.SetPassword(c, newPassword);
                SqliteStore.Execute(c, "VACUUM");
            }
            if (progress != null)
                progress(100);
        }

        public void Dispose() { }
    }
}

/*
 * Maintains one VistaDB database file opened with a stored password. It can pack the file under a
 * new password, or pack it in place and copy it to a backup path. CreateParameters supplies the
 * parameter object that CompactAndRepairDatabase casts to, so callers should get their parameters
 * from it.
 */
using VistaDB;

using VistaDB.DDA; 

using VistaDB.Provider;

using TorreNia.LanveMex.database.connections.common;

namespace TorreNia.LanveMex.database.connections.vistadb
{
    public class VistaDbMaintenanceParameters : IDatabaseMaintenanceParameters
    {       
        /// <summary>
        /// Empty by default, so a fresh parameter object passes the empty user password through
        /// GetDbmsPasswordFromUserPassword.
        /// </summary>
        private string m_strNewPassword = string.Empty;
        public string NewPassword { get { return m_strNewPassword; } set { m_strNewPassword = value;} }
    }

    internal class VistaDbMaintainer : IDatabaseMaintainer
    {
        string m_DataBaseFileName = string.Empty;
        string m_Password = string.Empty;

        // ** ********************* constructors
        public VistaDbMaintainer(string DataBaseFileName, string Password)
        {
            m_DataBaseFileName = DataBaseFileName;
            m_Password = Password;
        }

        // *** ********************* interface methods
        public void CompactAndRepairDatabase(IDatabaseMaintenanceParameters  parameters)
        {
            // A parameter object of any other type makes this cast throw InvalidCastException; a
            // null one fails when NewPassword is read.
            VistaDbMaintenanceParameters vdbParameters = (VistaDbMaintenanceParameters)parameters;

            IVistaDBDDA dda = VistaDBEngine.Connections.OpenDDA();

            // Opens the file with the current m_Password and re-keys it to the DBMS form of the
            // new user password.
            dda.PackDatabase(m_DataBaseFileName,
                             m_Password,
                             Utils.GetDbmsPasswordFromUserPassword( vdbParameters.NewPassword ),
                             0,
                             0,
                             false,
                             false,
                             null);
            // Stores the derived password passed to PackDatabase, so a later open with m_Password
            // uses the same form the file is now encrypted with.
            m_Password = Utils.GetDbmsPasswordFromUserPassword( vdbParameters.NewPassword ); 
        }

        public void BackupDatabaseToFile(string BackupFileName)
        {
            try
            {
                IVistaDBDDA dda = VistaDBEngine.Connections.OpenDDA();

                // Packs the file in place, then copies it to BackupFileName; failures reach the caller.
                dda.PackDatabase(m_DataBaseFileName, m_Password, true, null);
                System.IO.File.Copy(m_DataBaseFileName, BackupFileName, true);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the concrete type that CompactAndRepairDatabase expects.
        /// </summary>
        public IDatabaseMaintenanceParameters CreateParameters()
        {
            return new VistaDbMaintenanceParameters();
        }
    }
}

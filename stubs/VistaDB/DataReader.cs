// Stand-in for VistaDB 3 (commercial embedded database): the data reader of VistaDB.Provider. Wraps an
// SQLite reader so that integers come back as VistaDB's Int (Int32): SQLite gives Int64 for an
// INTEGER row id, COUNT(*), MIN(ID), @@IDENTITY; only columns declared BIGINT stay Int64.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace VistaDB.Provider
{
    internal sealed class VistaDBDataReader : DbDataReader
    {
        private readonly SqliteDataReader m_Reader;
        private readonly SqliteCommand m_Command;
        private readonly VistaDBConnection m_CloseWith;

        internal VistaDBDataReader(SqliteDataReader reader, SqliteCommand command, VistaDBConnection closeWith)
        {
            m_Reader = reader;
            m_Command = command;
            m_CloseWith = closeWith;
        }

        private bool IsNarrowed(int i)
        {
            string t = m_Reader.GetDataTypeName(i);
            return t == null || t.IndexOf("BIGINT", StringComparison.OrdinalIgnoreCase) < 0;
        }

        private object Convert(int i, object v)
        {
            if (v is long && IsNarrowed(i))
            {
                long l = (long)v;
                if (l >= int.MinValue && l <= int.MaxValue)
                    return (int)l;
            }
            return v;
        }

        public override int Depth { get { return m_Reader.Depth; } }
        public override int FieldCount { get { return m_Reader.FieldCount; } }
        public override bool HasRows { get { return m_Reader.HasRows; } }
        public override bool IsClosed { get { return m_Reader.IsClosed; } }
        public override int RecordsAffected { get { return m_Reader.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override object GetValue(int ordinal) { return Convert(ordinal, m_Reader.GetValue(ordinal)); }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++)
                values[i] = GetValue(i);
            return n;
        }

        public override Type GetFieldType(int ordinal)
        {
            Type t = m_Reader.GetFieldType(ordinal);
            return t == typeof(long) && IsNarrowed(ordinal) ? typeof(int) : t;
        }

        public override DataTable GetSchemaTable()
        {
            DataTable t = m_Reader.GetSchemaTable();
            if (t != null)
                foreach (DataRow row in t.Rows)
                    if ((row["DataType"] as Type) == typeof(long) && IsNarrowed((int)row["ColumnOrdinal"]))
                        row["DataType"] = typeof(int);
            return t;
        }

        public override bool GetBoolean(int ordinal) { return m_Reader.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return m_Reader.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return m_Reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return m_Reader.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return m_Reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return m_Reader.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return m_Reader.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return m_Reader.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return m_Reader.GetDouble(ordinal); }
        public override float GetFloat(int ordinal) { return m_Reader.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return m_Reader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return m_Reader.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return System.Convert.ToInt32(m_Reader.GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return m_Reader.GetInt64(ordinal); }
        // SQLite names the columns of a nested join "NAME:3"; the name is the part before the colon.
        public override string GetName(int ordinal) { return m_Reader.GetName(ordinal).Split(':')[0]; }
        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < FieldCount; i++)
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase)) return i;
            return m_Reader.GetOrdinal(name);
        }
        public override string GetString(int ordinal) { return m_Reader.GetString(ordinal); }
        public override bool IsDBNull(int ordinal) { return m_Reader.IsDBNull(ordinal); }
        public override bool NextResult() { return m_Reader.NextResult(); }
        public override bool Read() { return m_Reader.Read(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        public override void Close()
        {
            m_Reader.Close();
            m_Command.Dispose();
            if (m_CloseWith != null)
                m_CloseWith.Close();
        }
    }
}

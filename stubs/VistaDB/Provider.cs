// Stand-in for VistaDB 3 (commercial embedded database): the ADO.NET provider VistaDB.Provider
// (connection, connection string builder, command, parameter, data adapter, command builder). Each
// class hands on to Mono.Data.Sqlite over the file store of Store.cs; SQL passes SqlMapper first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace VistaDB.Provider
{
    public class VistaDBConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string DataSource { get { return Get("Data Source"); } set { this["Data Source"] = value; } }

        public string Password { get { return Get("Password"); } set { this["Password"] = value; } }

        private string Get(string key)
        {
            object v;
            return TryGetValue(key, out v) ? (string)v : null;
        }
    }

    public class VistaDBConnection : DbConnection
    {
        private string m_ConnectionString = string.Empty;
        private SqliteConnection m_Inner;

        public VistaDBConnection() { }

        public VistaDBConnection(string connectionString)
        {
            m_ConnectionString = connectionString;
        }

        public override string ConnectionString { get { return m_ConnectionString; } set { m_ConnectionString = value; } }
        public override string Database { get { return string.Empty; } }
        public override string DataSource { get { return new VistaDBConnectionStringBuilder { ConnectionString = m_ConnectionString }.DataSource; } }
        public override string ServerVersion { get { return "3"; } }
        public override ConnectionState State { get { return m_Inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

        internal SqliteConnection Inner
        {
            get
            {
                if (m_Inner == null)
                    throw new InvalidOperationException("The connection is not open");
                return m_Inner;
            }
        }

        public override void Open()
        {
            if (m_Inner != null)
                throw new InvalidOperationException("The connection is already open");
            VistaDBConnectionStringBuilder b = new VistaDBConnectionStringBuilder { ConnectionString = m_ConnectionString };
            m_Inner = SqliteStore.Open(b.DataSource, b.Password);
        }

        public override void Close()
        {
            if (m_Inner != null)
            {
                m_Inner.Dispose();
                m_Inner = null;
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new VistaDBCommand(null, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }

    public class VistaDBCommand : DbCommand
    {
        private VistaDBConnection m_Connection;
        private readonly VistaDBParameterCollection m_Parameters = new VistaDBParameterCollection();

        public VistaDBCommand() { }

        public VistaDBCommand(string commandText, VistaDBConnection connection)
        {
            CommandText = commandText;
            m_Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return m_Connection; } set { m_Connection = (VistaDBConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return m_Parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter()
        {
            return new VistaDBParameter();
        }

        private SqliteCommand MakeInner()
        {
            if (m_Connection == null)
                throw new InvalidOperationException("The command has no connection");
            SqliteCommand c = m_Connection.Inner.CreateCommand();
            c.CommandText = SqlMapper.Map(CommandText);
            c.CommandTimeout = CommandTimeout;
            c.Transaction = DbTransaction as SqliteTransaction;
            foreach (VistaDBParameter p in m_Parameters)
            {
                SqliteParameter sp = c.CreateParameter();
                sp.ParameterName = p.ParameterName;
                if (p.DbType != DbType.Object)
                    sp.DbType = p.DbType;
                sp.Value = p.Value ?? DBNull.Value;
                c.Parameters.Add(sp);
            }
            return c;
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand c = MakeInner())
                return c.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (DbDataReader r = ExecuteDbDataReader(CommandBehavior.Default))
                return r.Read() ? r.GetValue(0) : null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand c = MakeInner();
            try
            {
                SqliteDataReader r = c.ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
                return new VistaDBDataReader(r, c, (behavior & CommandBehavior.CloseConnection) != 0 ? m_Connection : null);
            }
            catch
            {
                c.Dispose();
                throw;
            }
        }
    }

    public class VistaDBParameter : DbParameter
    {
        private DbType m_DbType = DbType.Object;

        public VistaDBParameter() { }

        public VistaDBParameter(string parameterName, VistaDBType type)
        {
            ParameterName = parameterName;
            switch (type)
            {
                case VistaDBType.Int: m_DbType = DbType.Int32; break;
                case VistaDBType.DateTime: m_DbType = DbType.DateTime; break;
                case VistaDBType.Text: m_DbType = DbType.String; break;
                case VistaDBType.VarBinary: m_DbType = DbType.Binary; break;
            }
        }

        public override DbType DbType { get { return m_DbType; } set { m_DbType = value; } }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            m_DbType = DbType.Object;
        }
    }

    public class VistaDBParameterCollection : DbParameterCollection
    {
        private readonly List<VistaDBParameter> m_List = new List<VistaDBParameter>();

        public override int Count { get { return m_List.Count; } }
        public override object SyncRoot { get { return ((ICollection)m_List).SyncRoot; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }

        public override int Add(object value)
        {
            m_List.Add((VistaDBParameter)value);
            return m_List.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object v in values)
                Add(v);
        }

        public override void Clear() { m_List.Clear(); }
        public override bool Contains(object value) { return IndexOf(value) >= 0; }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)m_List).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
        public override int IndexOf(object value) { return m_List.IndexOf(value as VistaDBParameter); }

        public override int IndexOf(string parameterName)
        {
            return m_List.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) { m_List.Insert(index, (VistaDBParameter)value); }
        public override void Remove(object value) { m_List.Remove((VistaDBParameter)value); }
        public override void RemoveAt(int index) { m_List.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { m_List.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return m_List[index]; }

        protected override DbParameter GetParameter(string parameterName)
        {
            int i = IndexOf(parameterName);
            if (i < 0)
                throw new IndexOutOfRangeException(parameterName);
            return m_List[i];
        }

        protected override void SetParameter(int index, DbParameter value) { m_List[index] = (VistaDBParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { SetParameter(IndexOf(parameterName), value); }
    }

    public class VistaDBDataAdapter : DbDataAdapter
    {
        public VistaDBDataAdapter() { }

        public VistaDBDataAdapter(VistaDBCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        internal event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            EventHandler<RowUpdatingEventArgs> h = RowUpdating;
            if (h != null)
                h(this, value);
        }
    }

    public class VistaDBCommandBuilder : DbCommandBuilder
    {
        public VistaDBCommandBuilder()
        {
            QuotePrefix = "[";
            QuoteSuffix = "]";
        }

        public VistaDBCommandBuilder(VistaDBDataAdapter adapter) : this()
        {
            DataAdapter = adapter;
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
        protected override string GetParameterName(int parameterOrdinal) { return "@p" + parameterOrdinal; }
        protected override string GetParameterName(string parameterName) { return "@" + parameterName; }
        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "@p" + parameterOrdinal; }

        // Called with the new adapter before it is set, and with the old one when it is replaced.
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            VistaDBDataAdapter a = (VistaDBDataAdapter)adapter;
            if (adapter == DataAdapter)
                a.RowUpdating -= OnRowUpdating;
            else
                a.RowUpdating += OnRowUpdating;
        }

        private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            RowUpdatingHandler(e);
        }
    }
}

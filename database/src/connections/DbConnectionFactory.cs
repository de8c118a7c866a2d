/*
 * Gathers the static helpers the database layer uses around ADO.NET: finding the support plugin
 * for a database format, building and filling data adapters, running single SQL statements, and
 * reading typed column values with NULL fallbacks. Plugins are found once by reflection over this
 * assembly's classes that carry SupportedDatabaseTypeAttribute and are cached in a static map, and
 * each later lookup creates a fresh instance from that map. Statement helpers create their command
 * on the given connection and dispose it in a finally block. Provider-specific work such as
 * adapters, command builders and identity retrieval is handed to the IDatabaseConnector.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;
using System.Reflection;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.database.connections.msaccess;

namespace TorreNia.LanveMex.database.connections
{
	public class DbConnectionFactory
	{
		/// <summary>
		/// Filled lazily on the first plugin lookup and kept for the life of the process.
		/// </summary>
		static Dictionary<DatabaseFormat, Type> AllPluginsInCurrentAssembly = null;
		static private Dictionary<DatabaseFormat, Type> GetAllPluginsInCurrentAssembly()
		{
			if (AllPluginsInCurrentAssembly == null)
			{
				AllPluginsInCurrentAssembly = new Dictionary<DatabaseFormat, Type>(5);
				
				Assembly me = Assembly.GetExecutingAssembly();

				Type[] all_types = me.GetTypes();

				// Only the first SupportedDatabaseTypeAttribute on a type is used, and two types
				// claiming the same format make Dictionary.Add throw an ArgumentException.
				// Constructing the attributes here is also where the attribute's NoFormat check
				// fires.
				foreach (Type type in all_types)
				{
					SupportedDatabaseTypeAttribute[] atts = (SupportedDatabaseTypeAttribute[])
							type.GetCustomAttributes(typeof(SupportedDatabaseTypeAttribute),false);
					if (atts.Length > 0)
					{
						AllPluginsInCurrentAssembly.Add(atts[0].SupportedDbFormat, type);
					}
				}
			}

			return AllPluginsInCurrentAssembly;
		}

		static public IDbSupportPlugin GetSupportPlugin(DatabaseFormat format)
		{
			Dictionary<DatabaseFormat, Type> plugins = GetAllPluginsInCurrentAssembly();
			Type t = null;
			// An unknown format leaves t null, so the method returns null instead of throwing.
			plugins.TryGetValue(format, out t);
			if (t != null)
			{
				// A new plugin is created on every call through its parameterless constructor; the
				// cast fails if the marked type does not implement IDbSupportPlugin.
				IDbSupportPlugin plugin = (IDbSupportPlugin) Activator.CreateInstance(t);
				return plugin;
			}
			return null;
		}

		#region Create command

		/// <summary>
		/// The command belongs to the caller, who must dispose it.
		/// </summary>
		public static IDbCommand CreateCommand(IDbConnection connection, string sql)
		{
			IDbCommand res = connection.CreateCommand();
			res.CommandText = sql;
			return res;
		}

		#endregion

		#region Add parameters to commands

		private static void AddDateTimeParameter(IDbCommand command, string name, DateTime date, bool Output)
		{
			if (command is System.Data.OleDb.OleDbCommand)
			{
				System.Data.OleDb.OleDbParameter
					prm = new System.Data.OleDb.OleDbParameter(name, OleDbType.Date);
				if (Output)
					prm.Direction = ParameterDirection.Output;
				else
					prm.Value = date;
				command.Parameters.Add(prm);
			}
			else
			{
				if (command is SqlCommand)
				{
					SqlParameter prm = new SqlParameter(name, SqlDbType.DateTime);
					if (Output)
						prm.Direction = ParameterDirection.Output;
					else
						prm.Value = date;
					command.Parameters.Add(prm);
				}
			}
		}

		private static void AddBinaryParameter(IDbCommand command, string name, byte[] data, bool Output)
		{
			if (command is System.Data.OleDb.OleDbCommand)
			{
				System.Data.OleDb.OleDbParameter
					prm = new System.Data.OleDb.OleDbParameter(name, OleDbType.Binary);
				if (Output)
					prm.Direction = ParameterDirection.Output;
				else
					prm.Value = data;
				command.Parameters.Add(prm);
			}
			else
			{
				if (command is SqlCommand)
				{
					SqlParameter prm = new SqlParameter(name, SqlDbType.Binary);
					if (Output)
						prm.Direction = ParameterDirection.Output;
					else
						prm.Value = data;
					command.Parameters.Add(prm);
				}
			}
		}

		private static void AddIntParameter(IDbCommand command, string name, int _value, bool Output)
		{
			if (command is System.Data.OleDb.OleDbCommand)
			{
				System.Data.OleDb.OleDbParameter
					prm = new System.Data.OleDb.OleDbParameter(name, OleDbType.Integer);
				if (Output)
					prm.Direction = ParameterDirection.Output;
				else
					prm.Value = _value;
				command.Parameters.Add(prm);
			}
			else
			{
				if (command is SqlCommand)
				{
					SqlParameter
						prm = new SqlParameter(name, SqlDbType.Int);    
					prm.Value = _value;
					if (Output)
						prm.Direction = ParameterDirection.Output;
					else
						prm.Value = _value;
					command.Parameters.Add(prm);
				}
			}
		}
		#endregion
		#region Setting autoincrement on insert

		private static void HandleUpdate(object sender, RowUpdatedEventArgs e, IDatabaseConnector connector)
		{
			if (e.StatementType == StatementType.Insert)
			{
				DataColumn ai_column = null;
				foreach (DataColumn dc in e.Row.Table.Columns)
				{
					if (dc.AutoIncrement)
					{
						ai_column = dc;
						break;
					}
				}
				if (ai_column != null)
				{
					IDbCommand command = e.Command.Connection.CreateCommand();
					e.Row[ai_column.ColumnName] = connector.GetIdentity(command);
					command.Dispose();
				}
			}
		}

		private static void OnRowUpdated(object sender, OleDbRowUpdatedEventArgs e, IDatabaseConnector connector)
		{
			HandleUpdate(sender,e,connector);
		}
		private static  void OnRowUpdated(object sender, SqlRowUpdatedEventArgs e, IDatabaseConnector connector)
		{
			HandleUpdate(sender,e,connector);
		}

		public static void SetAutoIncrementsFieldOnInsert(DbDataAdapter da)
		{
		}
		
		#endregion
		#region Data adapter creation

		private static DbDataAdapter GetDataAdapter(IDatabaseConnector connector,
					IDbCommand selectcmd, bool makeModifyCommands, bool missingSchemaAction)
		{
			DbDataAdapter adapter = connector.GetDataAdapter(selectcmd, makeModifyCommands, missingSchemaAction);

			// The command builder derives insert, update and delete statements from the select
			// command, so the select should return the table's key columns when makeModifyCommands
			// is true.
			DbCommandBuilder cb = connector.GetCommandBuilder(adapter);
			if (makeModifyCommands)
			{
				adapter.InsertCommand = cb.GetInsertCommand();
				adapter.UpdateCommand = cb.GetUpdateCommand();
				adapter.DeleteCommand = cb.GetDeleteCommand();
			}
			return adapter;
		}

		public static DbDataAdapter FillDataSet(IDatabaseConnector connector, DataSet dataset,
					string sql, string srcTable, bool _readonly, bool _fillschema)
		{
			DbDataAdapter res = null;
			IDbCommand  command = null;

			IDbConnection connection = connector.GetConnection();

			try
			{
				command = connection.CreateCommand();
				command.CommandText = sql;
				
				// A writable fill asks for modify commands so the returned adapter can later push
				// DataSet changes back with Update.
				res = GetDataAdapter(connector, command, !_readonly, _fillschema);
				res.Fill(dataset, srcTable);
			}
			finally
			{
				// Writable adapters and their command are left alive for the caller to use and
				// dispose. Read-only ones are disposed here, so callers should rely only on the
				// filled dataset.
				if (_readonly)
				{
					if (command != null)command.Dispose();
					if (res != null)  res.Dispose();
				}
			}
			return res;
		}

		public static DbDataAdapter FillDataSet(IDatabaseConnector connector, DataSet dataset,
					string sql, string srcTable, bool _readonly)
		{
			return FillDataSet(connector, dataset, sql, srcTable, _readonly, false);
		}
		#endregion
		#region Execute SQL
		/// <summary>
		/// Returns the count reported by ExecuteNonQuery; exceptions from the statement propagate
		/// after the command is disposed.
		/// </summary>
		public static int ExecuteNonQuery(IDbConnection connection, string sql)
		{
			IDbCommand  command = connection.CreateCommand();
			int         ret = -1;

			try
			{
				command.CommandText = sql;
				ret = command.ExecuteNonQuery();
			}
			finally
			{
				if (command != null) command.Dispose();
			}
			return ret;
		}

		public static object ExecuteNonQueryAndGetIdentity(IDatabaseConnector connector, string sql)
		{
			IDbCommand  command = connector.GetConnection().CreateCommand();
			object      ret = null;

			try
			{
				command.CommandText = sql;
				command.ExecuteNonQuery();
				// The identity is read through the same command after the insert, so the connector
				// can query it on the same connection.
				ret = connector.GetIdentity(command);
			}
			finally
			{
				if (command != null) command.Dispose();
			}
			return ret;
		}

		/// <summary>
		/// ADO.NET ExecuteScalar gives the first column of the first row, or null when no rows come
		/// back.
		/// </summary>
		public static object ExecuteScalar(IDbConnection connection, string sql)
		{
			IDbCommand  command = null;
			object      result = null;

			try
			{
				command = connection.CreateCommand();
				command.CommandText = sql;
				result = command.ExecuteScalar();
			}
			finally
			{
				if (command != null) command.Dispose();
			}
			return result;
		}

		public static object SelectSingleValue(IDbConnection connection, string sql)
		{
			IDataReader reader = null;
			IDbCommand  command = null;
			object      ret = null;

			try
			{
				command = connection.CreateCommand();
				command.CommandText = sql;
				reader = command.ExecuteReader();
				// With no rows ret stays null; a NULL in the first column comes back as
				// DBNull.Value, not null.
				if (reader.Read())
				{
					ret = reader.GetValue(0);
				}
				reader.Close();
			}
			finally
			{
				if (reader != null) reader.Dispose();
				if (command != null) command.Dispose();
			}
			return ret;
		}
		#endregion
		#region Add rows with specified autoincrement column
		
		/// <summary>
		/// Builds a row from objA. When the first primary key column auto-increments, objA at that
		/// column's index is overwritten with the value NewRow already generated, so the table's
		/// counter wins over the caller's placeholder; e.g. objA {0, "Ward"} with next auto value
		/// 12 becomes {12, "Ward"}. objA is changed in place and must have one entry per column.
		/// </summary>
		public static DataRow MakeDataRow(DataTable tblTable, object[] objA)
		{
			DataRow tmpRow = tblTable.NewRow();

			if (tblTable.PrimaryKey != null && tblTable.PrimaryKey.Length > 0)
			{
				DataColumn idCol = tblTable.PrimaryKey[0];

				if (idCol.AutoIncrement)
				{
					int idIndex = tblTable.Columns.IndexOf(idCol.ColumnName);
					
					objA[idIndex] = tmpRow.ItemArray[idIndex];
				}
			}
			tmpRow.ItemArray = objA;

			return tmpRow;
		}
		#endregion
		#region Static Utilitys

		/// <summary>
		/// The int and date readers return valueIfNull for a NULL column. Otherwise the column must
		/// already be of the matching type, since GetInt32 and GetDateTime do not convert.
		/// </summary>
		public static int GetInt32(IDataReader reader, string columnName, int valueIfNull)
		{
			int iCol = reader.GetOrdinal(columnName);
			if (reader.IsDBNull(iCol))
			{
				return valueIfNull;
			}
			return reader.GetInt32(iCol);
		}

		public static int GetInt32(IDataReader reader, int columnIndex, int valueIfNull)
		{
			if (reader.IsDBNull(columnIndex))
			{
				return valueIfNull;
			}
			return reader.GetInt32(columnIndex);
		}

		/// <summary>
		/// Any non-NULL value is converted with ToString, so numeric or date columns also come back
		/// as text.
		/// </summary>
		public static string GetString(IDataReader reader, string columnName, string valueIfNull)
		{
			int iCol = reader.GetOrdinal(columnName);
			if (! reader.IsDBNull(iCol))
			{
				return reader.GetValue(iCol).ToString();
			}
			return valueIfNull;
		}

		public static string GetString(IDataReader reader, int columnIndex, string valueIfNull)
		{
			if (reader.IsDBNull(columnIndex))
			{
				return valueIfNull;
			}
			return reader.GetValue(columnIndex).ToString();
		}

		/// <summary>
		/// A NULL column yields null.
		/// </summary>
		public static string GetString(IDataReader reader, string columnName)
		{
			return GetString(reader, columnName, null);
		}

		public static DateTime GetDateTime(IDataReader reader, string columnName, DateTime valueIfNull)
		{
			int iCol = reader.GetOrdinal(columnName);
			if (reader.IsDBNull(iCol))
			{
				return valueIfNull;
			}
			return reader.GetDateTime(iCol);
		}

		public static DateTime GetDateTime(IDataReader reader, int columnIndex, DateTime valueIfNull)
		{
			if (reader.IsDBNull(columnIndex))
			{
				return valueIfNull;
			}
			return reader.GetDateTime(columnIndex);
		}

		public static byte[] GetByteArray(IDataReader reader, string columName)
		{
			return GetByteArray(reader, reader.GetOrdinal(columName));
		}

		public static System.IO.MemoryStream GetByteArrayStream(IDataReader reader, string columName)
		{
			return GetByteArrayStream(reader, reader.GetOrdinal(columName));
		}

		/// <summary>
		/// Copies the column in 4 KB chunks, advancing the read offset CI by each chunk until
		/// GetBytes returns 0; e.g. a 10000-byte value reads 4096, 4096 and 1808 bytes. The
		/// returned stream's position is left at the end, so a reader must seek back to 0 first.
		/// </summary>
		public static System.IO.MemoryStream GetByteArrayStream(IDataReader reader, int columnIndex)
		{
			byte[] buffer = new byte[4 * 1024 ]; // 4K buffer
			System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer.Length);

			int cbRead;
			long CI = 0;
			while(((cbRead = (int)reader.GetBytes(columnIndex, CI, buffer, 0, buffer.Length))) > 0)
			{
				stream.Write(buffer, 0, cbRead);
				CI += cbRead;
			}

			return stream;
		}

		public static byte[] GetByteArray(IDataReader reader, int columnIndex)
		{
			// A NULL column gives null instead of an empty array.
			if (reader.IsDBNull(columnIndex))
			{
				return null;
			}
			System.IO.MemoryStream stream = GetByteArrayStream(reader, columnIndex);
			byte[] res = null;
			if (stream != null)
			{
				// ToArray copies the whole content regardless of the stream position.
				res = stream.ToArray();
				stream.Close();
			}
			return res;
		}
		#endregion
	}
}

/*
 * Maps the generic connector interface onto SQL Server. Dates go into SQL as quoted day/month/year
 * text and come back through an exact parse in the application's current culture. The identity of
 * an inserted row is read by reusing a command the caller supplies. The class keeps no state
 * between calls; commands and connections come from callers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using TorreNia.LanveMex.common.ApplicationsBase;

namespace TorreNia.LanveMex.database.connections.sqlserver
{
	internal class SqlServerConnector : IDatabaseConnector
	{
		public SqlServerConnector()
		{
		}




		#region IDatabaseConnector Members

		public void Connect(IDatabaseConnectionParameters parameters)
		{
			
		}

		public IDbConnection GetConnection()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AddDateTimeParameter()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AddBinaryParameter()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public DateTime GetDateTimeFromSQLString(string sql)
		{
			// The text must match day, month and four-digit year exactly, or FormatException is
			// thrown. The slash stands for the culture's date separator, so the expected separator
			// follows Application.CurrentCulture.
			return DateTime.ParseExact(sql, "dd/MM/yyyy",Application.CurrentCulture);
		}

		public string GetDateAsSQLString(DateTime dt)
		{
			// The quotes let the result be pasted into SQL text as a literal. The time of day is
			// dropped, and the separator comes from the current culture, as in the parse methods.
			return "'"+dt.ToString("dd/MM/yyyy")+"'";
			
		}

		public object GetIdentity(IDbCommand command)
		{
			// This overwrites whatever text the command held. The caller gets the untyped scalar
			// and must convert it.
			command.CommandText="select SCOPE_IDENTITY()";
			return command.ExecuteScalar();
		}

		public DateTime GetDateFromSQLString(string sql)
		{
			string format = "dd/MM/yyyy";
			CultureInfo provider=Application.CurrentCulture;
			return DateTime.ParseExact(sql, format,provider);
		}

		public void AddBinaryParameter(IDbCommand command, string name, byte[] data, bool Output)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AddIntParameter(IDbCommand command, string name, int _value, bool Output)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AddDateTimeParameter(IDbCommand command, string name, DateTime date, bool Output)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AddStringParameter(IDbCommand command, string name, string text, bool Output)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public System.Data.Common.DbDataAdapter GetDataAdapter(IDbCommand selectcmd, 
			bool makeModifyCommands, bool missingSchemaAction)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public string GetTypeNameForSQL(DbDataType type)
		{
			return "NVarChar";
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region IDatabaseConnector Members


		public System.Data.Common.DbCommandBuilder GetCommandBuilder(System.Data.Common.DbDataAdapter adapter)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IDatabaseMaintainer GetMaintainer()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}

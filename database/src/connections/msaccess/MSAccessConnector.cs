/*
 * Connects to an Access file over OLE DB and converts dates between DateTime and SQL text. Connect
 * must run first: it builds the connect string from the file name in the parameters and opens the
 * connection, and GetConnection refuses to hand out a connection before that. GetIdentity reuses a
 * caller's command to read the last generated identity.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Globalization;

using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.database.connections.msaccess
{
	class MSAccessConnector : IDatabaseConnector
	{
		OleDbConnection m_connection;

		public MSAccessConnector()
		{
		}

		public void Connect( IDatabaseConnectionParameters parameters )
		{
			// The parameters must be MSAccessConnectionParameters; any other type throws
			// InvalidCastException.
			MSAccessConnectionParameters connection_properties =
				(MSAccessConnectionParameters)parameters;
			MSAccessConnectStringBuilder csb = new MSAccessConnectStringBuilder
				(connection_properties.DatabaseFileName);
			// The connection is opened at once, so a file that cannot be opened fails here rather
			// than at first use.
			m_connection = new OleDbConnection( csb.GetConnectString() );
			m_connection.Open();
		}//Connect


		public IDbConnection GetConnection()
		{
			// The field stays null until Connect has run, which is how the call order is enforced.
			if( m_connection == null )
				throw new InvalidOperationException( StringsVerifier.ExceptionComment( "Connect() must be called before GetConnection()" ) );
			return m_connection;
		}

		public void AddDateTimeParameter()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AddBinaryParameter()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public DateTime GetDateTimeFromSQLString( string sql )
		{
			// Expects a two-digit day, two-digit month and four-digit year separated by hyphens;
			// anything else throws FormatException.
			string format = "dd-MM-yyyy";
			CultureInfo culture = System.Windows.Forms.Application.CurrentCulture;

			return DateTime.ParseExact( sql, format, culture );
		}

		public string GetDateAsSQLString( DateTime dt )
		{
			// Writes the same day-month-year pattern the readers expect, wrapped in single quotes
			// for SQL text; the time part is dropped.
			string date = '\'' + dt.ToString("dd-MM-yyyy") + '\'';
			return date;
		}

		public object GetIdentity( IDbCommand command )
		{
			// Overwrites the command's existing text, so the caller's earlier statement is lost;
			// the scalar is returned unconverted.
			command.CommandText = "select @@identity";
			object identity =  command.ExecuteScalar();
			return identity;
		}

		public DateTime GetDateFromSQLString( string sql )
		{
			string format = "dd-MM-yyyy";
			CultureInfo culture = System.Windows.Forms.Application.CurrentCulture;
			// Parses the same way as GetDateTimeFromSQLString; both expect the text without the
			// quotes that GetDateAsSQLString adds.
			DateTime date = DateTime.ParseExact( sql, format, culture );

			return date; 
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

		public System.Data.Common.DbDataAdapter GetDataAdapter(IDbCommand selectcmd, bool makeModifyCommands, bool missingSchemaAction)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public string GetTypeNameForSQL(DbDataType type)
		{
			// Every type maps to TEXT.
			return "TEXT";//for MS Access
		}

		public void Dispose()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public System.Data.Common.DbCommandBuilder GetCommandBuilder(System.Data.Common.DbDataAdapter adapter)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IDatabaseMaintainer GetMaintainer()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}

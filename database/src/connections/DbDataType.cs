/*
 * Contracts for database back ends. A plugin names its format, parses connection parameters from a
 * string, and hands out a connector and a creator. A connector takes parameters through Connect
 * and supplies the connection, data adapters, command builders, identity lookup, SQL date text
 * conversion and typed parameter helpers. A maintainer compacts, repairs and backs up a database,
 * and a creator builds a new database and returns a connector for it.
 */
using System;
using System.Data;
using System.Data.Common;

namespace TorreNia.LanveMex.database.connections
{
	public enum DbDataType
	{
		/// <summary>
		/// The only member; GetTypeNameForSQL takes a value of this enum and returns the matching
		/// SQL type name as a string.
		/// </summary>
		NVarChar = 0
	}

	public interface IDatabaseConnectionParameters : TorreNia.LanveMex.common.settings.ISettings, ICloneable
	{
		string					GetSettingsAsString();
	}

	/// <summary>
	/// ISettings and ICloneable are already inherited through IDatabaseConnectionParameters, and C#
	/// accepts naming them again with no effect.
	/// </summary>
	public interface IDatabaseCreationParameters : IDatabaseConnectionParameters, TorreNia.LanveMex.common.settings.ISettings, ICloneable
	{
		string						AdminPassword		{ get; set; }
		bool						UseSecurity			{ get; set; }
		bool						FillDataBaseDictionaries { get; set; }
		bool						AddReadWritePermissionsForEveryone { get; set; }
	}

	public interface IDatabaseConnector : IDisposable
	{
		IDatabaseMaintainer			GetMaintainer();
		void                        Connect( IDatabaseConnectionParameters parameters );
		IDbConnection               GetConnection();

		/// <summary>
		/// These convert between DateTime and SQL date text; DbGridDateFilterForm passes its filter
		/// dates through GetDateFromSQLString and GetDateAsSQLString.
		/// </summary>
		DateTime                    GetDateTimeFromSQLString( string sql );
		DateTime                    GetDateFromSQLString( string sql );
		string                      GetDateAsSQLString( DateTime dt );

		object                      GetIdentity( IDbCommand command );
		DbCommandBuilder            GetCommandBuilder( DbDataAdapter adapter );
		DbDataAdapter               GetDataAdapter( IDbCommand selectcmd, bool makeModifyCommands, bool missingSchemaAction );

		string						GetTypeNameForSQL( DbDataType type );
		/// <summary>
		/// There is one helper per value type, and each adds a named parameter to the given
		/// command.
		/// </summary>
		void						AddBinaryParameter( IDbCommand command, string name, byte[] data, bool Output );
		void						AddIntParameter( IDbCommand command, string name, int _value, bool Output );
		void						AddDateTimeParameter( IDbCommand command, string name, DateTime date, bool Output );
		void						AddStringParameter( IDbCommand command, string name, string text, bool Output );
	}

	public interface IDatabaseMaintainer
	{
		IDatabaseMaintenanceParameters			CreateParameters();
		void									CompactAndRepairDatabase( IDatabaseMaintenanceParameters parameters );
		void									BackupDatabaseToFile( string BackupFileName );
	}

	public interface IDatabaseCreator
	{
		IDatabaseConnector						CreateDatabase( IDatabaseCreationParameters parameters );
	}

	public interface IDbSupportPlugin
	{
		string							GetDbFormat();
		string							GetDbFormatDescription();
		IDatabaseConnectionParameters	ParametersFromString( string parameters );
		IDatabaseConnector				GetDbConnector();
		IDatabaseCreator				GetDbCreator();
	}
}

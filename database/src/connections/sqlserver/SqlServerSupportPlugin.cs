using System;

namespace TorreNia.LanveMex.database.connections.sqlserver
{
	/// <summary>
	/// SqlServer support plugin.
	/// </summary>
	[SupportedDatabaseType(DatabaseFormat.SQLServer2000)] 
	internal class SqlServerSupportPlugin : TorreNia.LanveMex.database.connections.IDbSupportPlugin
	{
		#region IDbSupportPlugin Members

		/// <summary>
		/// Return the database format in which the support is realized.
		/// </summary>
		/// <returns>identifier of database format</returns>
		public string GetDbFormat() {return System.Enum.GetName(typeof(DatabaseFormat),DatabaseFormat.SQLServer2000);}
		/// <summary>
		/// Return user-readable database format identifier (e.g. could be used in spinbox controls).
		/// </summary>
		/// <returns>user readable string that identify database format</returns>
		public string GetDbFormatDescription(){return strings.Sql2000FriendlyDescription;}
		/// <summary>
		/// Parses connection parameters from string.
		/// </summary>
		/// <param name="parameters">conection parameters formatted as string</param>
		/// <returns>usable connection parameters</returns>
		public IDatabaseConnectionParameters ParametersFromString(string parameters) {throw new Exception("The method or operation is not implemented.");}
		/// <summary>
		/// Database connector object (that is used for all database read&amp;write operations)
		/// </summary>
		public IDatabaseConnector GetDbConnector() { throw new Exception("The method or operation is not implemented."); }
		/// <summary>
		/// Returns database creator object that could create databases and tables.
		/// </summary>
		public IDatabaseCreator GetDbCreator(){throw new Exception("The method or operation is not implemented.");}

		#endregion
	}
}

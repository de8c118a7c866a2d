using System;
using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database.connections
{
	/// <summary>
	/// Exception class that shows database object already exists.
	/// </summary>
	public class DatabaseAlreadyExistsException: Exception
	{
		/// <summary>
		/// Create new object. (database name must not be void).
		/// </summary>
		/// <param name="dbname">name of database object (table, database, etc.)</param>
		public DatabaseAlreadyExistsException(string dbname):
			base(string.Format(strings.ObjectAlreadyExistsTemplate, dbname))
		{
		}
	}
}

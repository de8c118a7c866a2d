/*
 * Registers a plugin for the MSAccess_1 format that returns a new Access connector or creator on
 * each call and reports the format name and its resource description. Parsing parameters from a
 * string throws.
 */
using System;

namespace TorreNia.LanveMex.database.connections.msaccess
{
	[SupportedDatabaseType(DatabaseFormat.MSAccess_1)]
	class MSAccessSupportPlugin: IDbSupportPlugin
	{
		#region IDbSupportPlugin members

		public string GetDbFormat()
		{
			return DatabaseFormat.MSAccess_1.ToString();
		}

		public IDatabaseConnector GetDbConnector()
		{
			return new MSAccessConnector();
		}

		public IDatabaseCreator GetDbCreator()
		{
			return new MSAccessDbCreator();
		}

		public string GetDbFormatDescription()
		{
			return strings.Access2000FriendlyDescription;
		}

		public IDatabaseConnectionParameters ParametersFromString(string parameters)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}

/*
 * Registers VistaDB support under its format tag and hands out a new connector, creator or
 * parameter object on each request, with parameters built from the caller's string.
 */
namespace TorreNia.LanveMex.database.connections.vistadb
{
	[SupportedDatabaseType(DatabaseFormat.FormatVistaDB)]
	internal class VistaDbSupportPlugin : IDbSupportPlugin
	{
		#region IDbSupportPlugin Members

		public string GetDbFormat()
		{
			return DatabaseFormat.FormatVistaDB.ToString();

		}

		public string GetDbFormatDescription()
		{
			return strings.VistaDb3FriendlyDescription;

		}

		public IDatabaseConnector GetDbConnector()
		{
			return new VistaDbConnector();
		}

		public IDatabaseCreator GetDbCreator()
		{
			return new VistaDbCreator();
		}
		public IDatabaseConnectionParameters ParametersFromString(string parameters)
		{
			return new VistaDbConnectionParameters(parameters);
		}

		
		#endregion
	}
}

/*
 * Creates a new Access database file through an ADOX catalog and returns a connector already
 * connected to it with the same parameters.
 */
using adox28;

namespace TorreNia.LanveMex.database.connections.msaccess
{
	/// <summary>
	/// An implementation of database creation for the database connector for MS Access.
	/// </summary>
	internal class MSAccessDbCreator : TorreNia.LanveMex.database.connections.IDatabaseCreator
	{
		MSAccessConnectionParameters m_Parameters;

		public MSAccessDbCreator()
		{
		}

		#region IDatabaseCreator Members

		public IDatabaseConnector CreateDatabase(IDatabaseCreationParameters parameters)
		{
			// The cast throws an InvalidCastException for parameters of any other type; the file
			// name read from them builds the connection string used for creation.
			m_Parameters = (MSAccessConnectionParameters)parameters;

			MSAccessConnectStringBuilder connect = new MSAccessConnectStringBuilder(m_Parameters.DatabaseFileName);
			
			adox28.CatalogClass cat = new adox28.CatalogClass();
			cat.Create(connect.GetConnectString());

			MSAccessConnector res = new MSAccessConnector();
			res.Connect(parameters);

			return res;
		}

		#endregion
	}
}

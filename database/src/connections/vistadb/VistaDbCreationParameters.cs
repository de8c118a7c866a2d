/*
 * Adds database-creation options to the VistaDB connection parameters. Filling dictionaries and
 * using security both default to on, while granting read-write permissions to everyone defaults to
 * off. The admin password starts empty and the version to create starts null. Each property only
 * stores and returns its backing field, with no checks.
 */
namespace TorreNia.LanveMex.database.connections.vistadb
{
	public class VistaDbCreationParameters: VistaDbConnectionParameters, IDatabaseCreationParameters
	{
		private bool m_bFillDataBaseDictionaries = true;
		private bool m_UseSecurity = true;
		private bool m_AddReadWritePermissionsForEveryone = false;
		private string m_AdminPassword = string.Empty;
		private string m_VersionToCreate = null;

		#region IDbmsCreator Members
		public bool FillDataBaseDictionaries
		{
			get
			{
				return m_bFillDataBaseDictionaries;
			}
			set
			{
				m_bFillDataBaseDictionaries = value;
			}
		}
		public bool UseSecurity
		{
			get
			{
				return m_UseSecurity;
			}
			set
			{
				m_UseSecurity = value;
			}
		}
		public bool AddReadWritePermissionsForEveryone
		{
			get
			{
				return m_AddReadWritePermissionsForEveryone;
			}
			set
			{
				m_AddReadWritePermissionsForEveryone = value;
			}
		}
		public string AdminPassword
		{
			get
			{
				return m_AdminPassword;
			}
			set
			{
				m_AdminPassword = value;
			}
		}
		public string VersionToCreate
		{
			get
			{
				return m_VersionToCreate;
			}
			set
			{
				m_VersionToCreate = value;
			}
		}

		#endregion

	}
}

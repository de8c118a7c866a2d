using System;

using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.connections.common;

namespace TorreNia.LanveMex.database
{
	/// <summary>
	/// One database of the program: creates or opens it through the format plug-in, checks its
	/// schema version, and hands out the data interface and the form manager (of the type given
	/// to the constructor).
	/// </summary>
	public class DbManager : IDisposable
	{
		private Type m_FormManagerType;
		private IDatabaseConnector m_Connector;
		private DbDataProvider m_DataProvider;
		private IDbFormManager m_FormManager;
		private string m_MachineID;

		public DbManager(Type formManagerType)
		{
			m_FormManagerType = formManagerType;
		}

		private static IDbSupportPlugin GetPlugin(DatabaseFormat format)
		{
			IDbSupportPlugin plugin = DbConnectionFactory.GetSupportPlugin(format);
			if (plugin == null)
				throw new NotSupportedException("Database format " + format + " is not supported");
			return plugin;
		}

		/// <summary>
		/// Makes a new database file with the current schema; the file is closed afterwards.
		/// Throws DatabaseAlreadyExistsException when the file is there already.
		/// </summary>
		public void CreateDatabase(DatabaseFormat format, IDatabaseCreationParameters parameters)
		{
			IDatabaseConnector connector = GetPlugin(format).GetDbCreator().CreateDatabase(parameters);
			try
			{
				TorreNia.LanveMex.database.CreateDatabase.Create(connector, parameters);
			}
			finally
			{
				connector.Dispose();
			}
			FileDatabaseParameters file = parameters as FileDatabaseParameters;
			if (parameters.AddReadWritePermissionsForEveryone && file != null)
				FileHelpers.AddFullControlPermissionsForEveryone(file.DatabaseFileName);
		}

		/// <summary>
		/// Connects (IncorrectDbmsPasswordException on a wrong password), then checks the schema
		/// version. On IncorrectDBVersionException the manager stays open, so the caller can back
		/// the file up and update it, or go on with a newer file.
		/// </summary>
		public void OpenDatabase(DatabaseFormat format, IDatabaseConnectionParameters parameters, string machineId)
		{
			IDatabaseConnector connector = GetPlugin(format).GetDbConnector();
			connector.Connect(parameters);
			m_Connector = connector;
			m_MachineID = machineId;
			m_DataProvider = new DbDataProvider(connector, machineId);
			if (m_FormManagerType != null)
			{
				m_FormManager = (IDbFormManager)Activator.CreateInstance(m_FormManagerType);
				m_FormManager.Init(connector);
			}

			int version = TorreNia.LanveMex.database.CreateDatabase.GetVersion(connector.GetConnection());
			if (version < TorreNia.LanveMex.database.CreateDatabase.CurrentVersion)
				throw new IncorrectDBVersionException(IncorrectDBVersionException.VersionsRelation.VERSION_IN_DB_OLDER_THAN_SOFTWARE,
					"Database version " + version + " is older than " + TorreNia.LanveMex.database.CreateDatabase.CurrentVersion);
			if (version > TorreNia.LanveMex.database.CreateDatabase.CurrentVersion)
				throw new IncorrectDBVersionException(IncorrectDBVersionException.VersionsRelation.DataNewerThanEngine,
					"Database version " + version + " is newer than " + TorreNia.LanveMex.database.CreateDatabase.CurrentVersion);
		}

		public void UpdateDatabaseToCurrentVersion(IDatabaseConnector connector)
		{
			TorreNia.LanveMex.database.CreateDatabase.Update(connector);
		}

		public bool IsConnected
		{
			get { return m_Connector != null; }
		}

		public string MachineID
		{
			get { return m_MachineID; }
		}

		public IDbDataProvider GetDataInterface()
		{
			return m_DataProvider;
		}

		public IDatabaseConnector GetConnector()
		{
			return m_Connector;
		}

		public IDbFormManager GetFormManager()
		{
			return m_FormManager;
		}

		/// <summary>
		/// Closes the database; a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (m_FormManager != null)
				m_FormManager.Dispose();
			if (m_DataProvider != null)
				m_DataProvider.Dispose();
			if (m_Connector != null)
				m_Connector.Dispose();
			m_FormManager = null;
			m_DataProvider = null;
			m_Connector = null;
		}
	}
}

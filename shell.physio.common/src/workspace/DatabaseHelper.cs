#if INCLUDE_BIONEURO_CODE

using System;
using System.Runtime.CompilerServices;
using System.IO;
using log4net;

using TorreNia.LanveMex.shell.physio.common.workspace;

using cfg = TorreNia.LanveMex.common.config;
using data = TorreNia.LanveMex.common.data;
using dbm = TorreNia.LanveMex.database;
using dev = TorreNia.LanveMex.device.logical;
using devcap = TorreNia.LanveMex.device.hardware.capability;
using devhard = TorreNia.LanveMex.device.hardware;
using gui = TorreNia.LanveMex.common.gui;
using methods = TorreNia.LanveMex.methods;
using monitor = TorreNia.LanveMex.monitor;
using mess = TorreNia.LanveMex.common.gui.messagebox;
using ns = TorreNia.LanveMex.common.network;
using pds = TorreNia.LanveMex.pds;
using res = TorreNia.LanveMex.shell.physio.common.workspace;
using set = TorreNia.LanveMex.shell.physio.common.settings;
using sec = TorreNia.LanveMex.security;
using string_tools = TorreNia.LanveMex.common.verification;
using utils = TorreNia.LanveMex.common.utils;


namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	public class DatabaseMayNotBeChangedException : Exception
	{
		public DatabaseMayNotBeChangedException(string message) : base(message)
		{
		}
	}

	public class DatabaseNotSelectedException : Exception
	{
	}

	public abstract class DatabaseHelper : IDbResultsCacheUpdater
	{
		#region Public delegates

		public delegate void BeforeChangeDatabaseDelegate(DatabaseHelper sender);
		public delegate void DatabaseOpenedDelegate(DatabaseHelper sender);
		public delegate void DatabaseClosingDelegate(DatabaseHelper sender);

		#endregion

		#region Results cache

		public void UpdateTestResultsCache(int inspection_test_id, IOutputDataCache iOutputData)
		{
			if ((null != CurrentDbManager) && CurrentDbManager.IsConnected)
			{
				// write cache first!
				byte[] cached_pdsObject = WriteResultsCache(iOutputData);

				// write back to database
				CurrentDbManager.GetDataInterface().SaveProcessedTestData(inspection_test_id, cached_pdsObject);
			}
		}

		/// <summary>
		/// Считывает последний сохраненный кэш результатов тестов
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public static IOutputDataCache ReadResultsCache(Stream stream)
		{
			if ((null != stream) && stream.Length > 0)
			{
				pds::IContainer pdsContainer = PresentationHelper.GetPdsContainerForStream(stream);

				IOutputDataCache iOutputDataCache = (IOutputDataCache)pdsContainer.GetFirstObject(typeof(IOutputDataCache), false);

				return iOutputDataCache;
			}
			return null;
		}

		internal static byte[] WriteResultsCache(IOutputDataCache iOutputDataCache)
		{
			if (iOutputDataCache != null)
			{
				pds::IContainer pdsContainer = pds::PdsFactory.GetContainer();
				pdsContainer.AddObject(iOutputDataCache);

				MemoryStream memStream = new MemoryStream(100000);
				pdsContainer.Write(memStream);
				byte[] cached_pdsObject = memStream.ToArray();

				return cached_pdsObject;
			}
			return null;
		}

		#endregion

		#region Events that indicate the database controller state changes

		public event BeforeChangeDatabaseDelegate BeforeChangeDatabase;
		public event DatabaseOpenedDelegate DatabaseOpened;
		public event DatabaseClosingDelegate DatabaseClosing;

		#endregion

		#region Events call

		protected void OnBeforeChangeDatabase()
		{
			if (BeforeChangeDatabase != null) BeforeChangeDatabase(this);
		}

		protected void OnDatabaseOpened()
		{
			if (DatabaseOpened != null) DatabaseOpened(this);
		}

		protected void OnDatabaseClosing()
		{
			if (DatabaseClosing != null) DatabaseClosing(this);
		}

		#endregion

		#region Fields

		protected dbm::DbManager m_CurrentDbManager;
		protected sec::IAccountManager m_CurrentSecurityAccountManager;

		#endregion

		#region Properties

		public dbm::DbManager CurrentDbManager
		{
			get
			{
				return m_CurrentDbManager;
			}
		}

		public virtual sec::AccessController CurrentAccessController
		{
			get
			{
				return m_CurrentSecurityAccountManager.AccessController;
			}
		}

		public virtual sec::IAccountManager CurrentSecurityAccountManager
		{
			get
			{
				return m_CurrentSecurityAccountManager;
			}
		}

		protected static set::Settings CurrentSettings
		{
			get
			{
				return set::Settings.WorkInstance;
			}
		}

		private log4net.ILog m_Log = LogManager.GetLogger(typeof(DatabaseHelper));

		#endregion
		
		protected DatabaseHelper()
		{
		}

		#region IDisposable implementation

		#region IDisposable Members

		public virtual void Dispose()
		{
			dbm::DbManager dbManager = CurrentDbManager;
			sec::IAccountManager sam = CurrentSecurityAccountManager;

			this.OnDatabaseClosing();

			if (dbManager != null)
			{
				dbManager.Dispose();
			}
		}

		#endregion

		#endregion

		#region Database opening

		public abstract void OpenCurrentDatabaseNoWarnings();

		public abstract void OpenCurrentDatabase();

		#endregion

	} //class
}
#endif

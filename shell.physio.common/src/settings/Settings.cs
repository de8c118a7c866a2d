/*
 * Holds the workspace settings as five sub-settings objects: shell, database, update, device and
 * security. WorkInstance loads them once from the shared configurator and falls back to defaults
 * if loading throws. The settings form edits a copy, and on OK the copy's values go into the work
 * instance and are saved. CopyFrom and Update pass the call to each sub-settings object in turn.
 */
namespace TorreNia.LanveMex.shell.physio.common.settings
{
	using System.IO;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using TorreNia.LanveMex.common.gui.messagebox;
	using TorreNia.LanveMex.common.Logging;
	using TorreNia.LanveMex.common.utils;
	using TorreNia.LanveMex.common.config;
	using log4net;
	using TorreNia.LanveMex.shell.physio.common.methods;

	#region Class Settings
	public class Settings
	{
		private const string strAppSettingsGUID = "Settings";

		#region Fields

		private static Settings instance;

		#endregion

		#region Properties

		/// <summary>
		/// On first access the instance is loaded, and any exception leads to a fresh default
		/// instance. UpdateSettings then passes the instance to itself, so CopyFrom returns at once
		/// and only Update runs.
		/// </summary>
		public static Settings WorkInstance
		{
			get
			{
				if( instance == null )
				{
					string fileName = FileName;
					try
					{
						ILog logger = LogManager.GetLogger(typeof(Settings));
						logger.Info(strings.LoadingWorkspaceSettings);

						// Load from file
						instance = Settings.Load();
									
					}
					catch
					{
						instance = NewInstance;
					}

					UpdateSettings( instance );
				}
				return instance;
			}
		}
		/// <summary>
		/// Uses WorkInstance, so a call made before any other access loads the settings first.
		/// </summary>
		public static void SaveWorkInstance()
		{
			ILog logger = LogManager.GetLogger(typeof(Settings));
			logger.Info(strings.SavingWorkspaceSettings);
			Settings.WorkInstance.Save();
		}

		#endregion

		#region Public Methods

		public static Settings Copy( Settings anInstance )
		{
			Settings si = new Settings( anInstance );

			return si;
		}

		/// <summary>
		/// The form gets a copy, so Cancel leaves the work instance untouched. On OK the values are
		/// copied into the work instance, and the edited copy, which now has the same values, is
		/// saved.
		/// </summary>
		public static void RunSettingsForm(Form parent_form, settings_category visible_categories)
		{
			ShellSettingsForm form = new ShellSettingsForm();

			form.MainSettings = new Settings(Settings.WorkInstance);
			form.VisibleCategories = visible_categories;
			
			if ( DialogResult.OK == form.ShowDialog( parent_form ) )
			{
				UpdateSettings( form.MainSettings );
				form.MainSettings.Save();
			}
		}

		#endregion

		#region Internal (for the tests)


		/// <summary>
		/// Gets the name of the settings file that is used when Settings.WorkInstance is requested
		/// </summary>
		internal static string FileName
		{
			get
			{
				return Path.Combine( ConfigManager.GetBaseSettingsFolderForCurrentProduct(), ConfigManager.GetMainSettingsFileName() );
			}
		}

		/// <summary>
		/// Works on the static instance, so WorkInstance must have been created first, or the
		/// CopyFrom call throws a NullReferenceException.
		/// </summary>
		internal static void UpdateSettings(Settings new_instance)
		{
			instance.CopyFrom( new_instance );
			instance.Update();
		}
		internal static Settings NewInstance
		{
			get
			{
				Settings SettingsInstance = new Settings();

				return SettingsInstance;
			}
		}
		#endregion

		#region Settings instances

		/// <summary>
		/// Explicit XML element names apply to these three fields, while the device and security
		/// fields keep their field names.
		/// </summary>
		[XmlElement("ShellSettings")]
		public ShellSettings shell_settings = new ShellSettings();

		[XmlElement("DatabaseSettings")]
		public DatabaseSettings db_settings = new DatabaseSettings();

		[XmlElement("UpdateSettings")]
		public UpdateSettings update_settings = new UpdateSettings();

		public DeviceSettings device_settings = new DeviceSettings();
		public SecuritySettings security_settings = new SecuritySettings();

		#endregion

		#region Constructors

		public Settings()
		{
		}

		#endregion

		#region Copy
		protected Settings( Settings src )
		{
			CopyFrom( src );
		}
		/// <summary>
		/// Copying from itself does nothing. Otherwise each sub-settings object copies from its
		/// counterpart, so existing sub-objects are reused rather than replaced.
		/// </summary>
		protected void CopyFrom( Settings src )
		{
			if ( this == src )
				return;

			db_settings.CopyFrom( src.db_settings );
			shell_settings.CopyFrom( src.shell_settings );
			device_settings.CopyFrom( src.device_settings );
			security_settings.CopyFrom( src.security_settings );
			update_settings.CopyFrom( src.update_settings );
		}
		#endregion

		#region Update
		protected void Update()
		{
			db_settings.Update();
			shell_settings.Update();
			device_settings.Update();
			security_settings.Update();
			update_settings.Update();
		}
		#endregion

		#region DBSettings
		[XmlIgnore]
		public DatabaseSettings DBSettings
		{
			get{ return db_settings; }
		}
		#endregion

	
		#region Save
		public void Save()
		{
			// Locking on the instance keeps concurrent calls to this overload on the same object
			// one at a time. The overload that takes a Configurator takes no lock.
			lock (this)
			{
				Save(ConfiguratorFactory.SharedConfigurator);
			}
		}

		public void Save(Configurator config)
		{
			INode settingsNode = config.GetNodeForType(typeof(Settings));
			settingsNode.SaveObject("settings", this);
		}
		#endregion

		#region Load
		public static Settings Load()
		{
			return Load(ConfiguratorFactory.SharedConfigurator);
		}

		/// <summary>
		/// Reads the node kept for the Settings type under the key "settings", and passes a fresh
		/// default instance to LoadObject.
		/// </summary>
		public static Settings Load(Configurator config)
		{
			INode node = config.GetNodeForType(typeof(Settings));
			return (Settings)node.LoadObject("settings", Settings.NewInstance);
		}
		#endregion
	}
	#endregion

}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using log4net;

namespace TorreNia.LanveMex.common.config
{
	/// <summary>
	/// Folders, names and culture of the product. Settings live under the user's application-data
	/// folder (under Mono: XDG_CONFIG_HOME, else HOME/.config); every folder is created on request.
	/// </summary>
	public static class ConfigManager
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ConfigManager));

		private const string CompanyName = "TorreNia";
		private const string ProductName = "LanveMex";
		private const string MainSettingsFileName = "settings.xml";
		// the language of the neutral resources built into the assemblies
		private const string NeutralResourcesCultureName = "en-US";
		// where shell.physio.common Settings keeps the interface language the user picked (ShellSettings.ShellUICultureName)
		private const string UserCultureXPath = "//ShellSettings/ShellUICultureName";

		private static string m_BaseSettingsFolder;
		private static CultureInfo m_Culture;
		private static float m_DefaultProgramFontSize = 8.25f;

		public static string DefaultMessageBoxCaption
		{
			get { return ProductName; }
		}

		public static float DefaultProgramFontSize
		{
			get { return m_DefaultProgramFontSize; }
			set { m_DefaultProgramFontSize = value; }
		}

		public static string GetCompanyName()
		{
			return CompanyName;
		}

		/// <summary>
		/// Found on the first call and kept for the whole process, like the configurator that
		/// holds the settings file in it.
		/// </summary>
		public static string GetBaseSettingsFolderForCurrentProduct()
		{
			if (m_BaseSettingsFolder == null)
			{
				string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				m_BaseSettingsFolder = Path.Combine(Path.Combine(appData, CompanyName), ProductName);
			}
			return MakeFolder(m_BaseSettingsFolder);
		}

		public static string GetMethodSettingsFolder()
		{
			return MakeFolder(Path.Combine(GetBaseSettingsFolderForCurrentProduct(), "MethodSettings"));
		}

		public static string GetMethodSetsFolder()
		{
			return MakeFolder(Path.Combine(GetBaseSettingsFolderForCurrentProduct(), "MethodSets"));
		}

		/// <summary>
		/// The folder of the running program (its assemblies, plug-ins and help files).
		/// </summary>
		public static string GetInstallationFolder()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}

		public static string GetMainSettingsFileName()
		{
			return MainSettingsFileName;
		}

		/// <summary>
		/// The running program's name without extension, e.g. "lanvemex.personal".
		/// </summary>
		public static string GetExecutableName()
		{
			Assembly entry = Assembly.GetEntryAssembly();
			if (entry != null)
			{
				return entry.GetName().Name;
			}
			return Process.GetCurrentProcess().ProcessName;
		}

		public static string GetMachineID()
		{
			return Environment.MachineName;
		}

		/// <summary>
		/// The interface culture the user picked in the settings, read once from the main settings
		/// file (a change takes effect at the next start). Without a choice it is the system's one.
		/// </summary>
		public static CultureInfo Culture
		{
			get
			{
				if (m_Culture == null)
				{
					m_Culture = ReadUserSelectedCulture();
				}
				return m_Culture;
			}
		}

		/// <summary>
		/// The neutral resources' culture plus every culture whose folder in the installation folder
		/// holds this library's satellite resource assembly.
		/// </summary>
		public static string[] SupportedCultures
		{
			get
			{
				List<string> names = new List<string>();
				names.Add(NeutralResourcesCultureName);
				string satellite = typeof(ConfigManager).Assembly.GetName().Name + ".resources.dll";
				foreach (DirectoryInfo dir in new DirectoryInfo(GetInstallationFolder()).GetDirectories())
				{
					if (!File.Exists(Path.Combine(dir.FullName, satellite)))
					{
						continue;
					}
					try
					{
						string name = CultureInfo.GetCultureInfo(dir.Name).Name;
						if (!names.Contains(name))
						{
							names.Add(name);
						}
					}
					catch (ArgumentException)
					{
						// not a culture folder
					}
				}
				return names.ToArray();
			}
		}

		public static void SetUserSelectedCultureForCurrentThread()
		{
			Thread.CurrentThread.CurrentUICulture = Culture;
		}

		private static CultureInfo ReadUserSelectedCulture()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			string file = Path.Combine(GetBaseSettingsFolderForCurrentProduct(), GetMainSettingsFileName());
			try
			{
				if (File.Exists(file))
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(file);
					XmlNode node = doc.SelectSingleNode(UserCultureXPath);
					if (node != null && node.InnerText.Length > 0)
					{
						culture = CultureInfo.GetCultureInfo(node.InnerText);
					}
				}
			}
			catch (Exception x)
			{
				log.Warn(x);
			}
			return culture;
		}

		private static string MakeFolder(string folder)
		{
			Directory.CreateDirectory(folder);
			return folder;
		}
	}
}

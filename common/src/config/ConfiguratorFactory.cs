using System.IO;

namespace TorreNia.LanveMex.common.config
{
	/// <summary>
	/// Owns the process-wide configurator on the main settings file in the settings folder.
	/// </summary>
	public static class ConfiguratorFactory
	{
		private static readonly object m_Lock = new object();
		private static Configurator m_SharedConfigurator;

		public static Configurator SharedConfigurator
		{
			get
			{
				lock (m_Lock)
				{
					if (m_SharedConfigurator == null)
					{
						string fileName = Path.Combine(ConfigManager.GetBaseSettingsFolderForCurrentProduct(), ConfigManager.GetMainSettingsFileName());
						m_SharedConfigurator = new Configurator(new ConfiguratorStorageXmlFile(fileName, true));
					}
					return m_SharedConfigurator;
				}
			}
		}
	}
}

using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.device.hardware.fs
{
	/// <summary>
	/// The device emulator switch and folder of the settings dialog, kept in the shared settings. While the switch
	/// is on, DeviceManager also looks for device enumerators in that folder.
	/// </summary>
	public static class DeviceSettingsSupport
	{
		private static INode GetNode()
		{
			return ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(DeviceSettingsSupport));
		}

		public static string GetDeviceDirectory()
		{
			return GetNode().GetValue("DeviceDirectory", string.Empty);
		}

		public static void SetDeviceDirectory(string directory)
		{
			INode node = GetNode();
			node.SetValue("DeviceDirectory", directory);
			node.Save();
		}

		public static bool getEnabled()
		{
			return GetNode().GetValue("Enabled", false);
		}

		public static void setEnabled(bool enabled)
		{
			INode node = GetNode();
			node.SetValue("Enabled", enabled);
			node.Save();
		}
	}
}

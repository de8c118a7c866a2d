/*
 * Holds device settings: an emulator on/off flag and emulator directory, both read from
 * DeviceSettingsSupport and excluded from XML, plus a channel selection dialog flag. CopyFrom
 * copies all three fields, and Update writes the two emulator values back to
 * DeviceSettingsSupport.
 */
using System;
using System.Xml.Serialization;

using TorreNia.LanveMex.common.serialization.interfaces;

namespace TorreNia.LanveMex.shell.physio.common.settings
{
	/// <summary>
    /// Class collapsing devicesettings information for multiple devices.
	/// </summary>
	public class DeviceSettings
	    : ISettings
	{
	    /// <summary>
	    /// Field initializers run on every construction, so each new instance starts from the
	    /// current DeviceSettingsSupport values.
	    /// </summary>
	    [XmlIgnore]
	    public bool m_bEnableEmulator = IsDeviceEmulatorEnabled();
	    [XmlIgnore]
	    public String m_strEmulatorPath = GetDeviceEnumeratorDirectory();
		public bool m_bShowChannelSelectionDialog;


		public DeviceSettings()
		{
		    
		}

		public DeviceSettings(DeviceSettings src)
		{
			CopyFrom(src);
		}

		public void CopyFrom(DeviceSettings src)
		{
			// Copying onto itself would change nothing, so it returns early.
			if(src == this)
			{
				return;
			}
	        this.m_bEnableEmulator = src.m_bEnableEmulator;
	        this.m_strEmulatorPath = src.m_strEmulatorPath;
			this.m_bShowChannelSelectionDialog = src.m_bShowChannelSelectionDialog;
		}

		static string GetDeviceEnumeratorDirectory()
		{
		    return TorreNia.LanveMex.device.hardware.fs.DeviceSettingsSupport.GetDeviceDirectory();
		}
		
		static bool IsDeviceEmulatorEnabled()
		{
		    return TorreNia.LanveMex.device.hardware.fs.DeviceSettingsSupport.getEnabled();
		}

        /// <summary>
        /// Edits to the emulator fields have no effect on DeviceSettingsSupport until this is
        /// called.
        /// </summary>
        public void Update()
        {           
			TorreNia.LanveMex.device.hardware.fs.DeviceSettingsSupport.SetDeviceDirectory( m_strEmulatorPath );
			TorreNia.LanveMex.device.hardware.fs.DeviceSettingsSupport.setEnabled( m_bEnableEmulator );
		}
	}
}

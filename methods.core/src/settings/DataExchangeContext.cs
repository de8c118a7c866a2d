using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex
{
	/// <summary>
	/// The exchange of a test settings page's device and extra-load part.
	/// </summary>
	public partial class DataExchangeContext
	{
		/// <summary>
		/// Saving refuses settings that lack a required signal.
		/// </summary>
		public void Exchange(DeviceAndLoadButtons buttons, ITestSettings settings)
		{
			if (!m_bSaveAndValidate)
			{
				buttons.DeviceSettings = settings.DeviceSettings;
				buttons.ExtraLoadSettings = settings.ExtraLoadSettings;
				return;
			}
			IDeviceSettings device = buttons.DeviceSettings;
			foreach (string required in buttons.RequiredDeviceSettings.SignalTypes)
			{
				if (System.Array.IndexOf(device.SignalTypes, required) < 0)
				{
					Fail(buttons, string.Format(resources.RequiredSignalMissingTemplate, TorreNia.LanveMex.methods.core.data.PhysioSignal.FriendlyTypeNameFromSignalTypeName(required)));
				}
			}
			settings.DeviceSettings = device;
			settings.ExtraLoadSettings = buttons.ExtraLoadSettings;
		}
	}
}

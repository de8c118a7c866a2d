using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.physio.cardio.settings
{
	/// <summary>
	/// An edition's support of one settings class: its defaults and its editing page. Found by
	/// SettingsSupportUtil through TestSettingsSupportTargetClassAttribute.
	/// </summary>
	public interface ISettingsSupport
	{
		void Default(ISettings s);

		ISettingsUI CreateUI(UILevel level);
	}
}

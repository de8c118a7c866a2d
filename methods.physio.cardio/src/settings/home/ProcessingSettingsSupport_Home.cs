/*
 * Settings support tied by its attribute to ProcessingSettings for the home variant: Default keeps
 * existing values, and CreateUI returns the basic settings UI of a new home page.
 */
using System.Windows.Forms;

using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.physio.cardio.settings.home
{
	[TestSettingsSupportTargetClassAttribute(TargetType = typeof(ProcessingSettings))]
	public class ProcessingSettingsSupport_Home : ProcessingSettingsSupport_Base
	{
		/// <summary>
		/// Leaves the defaults of ProcessingSettings unchanged.
		/// </summary>
		public override void Default(ISettings s)
		{
			ProcessingSettings TheSettings = s as ProcessingSettings;
		}

		public override ISettingsUI CreateUI(UILevel level)
		{
			ProcessingSettingsPage_Home TempTestSettingsPage = new ProcessingSettingsPage_Home();
			return TempTestSettingsPage.m_BasicSettingsUI;
		}
	}
}

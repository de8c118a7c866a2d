/*
 * Home-variant TestSettings support: base defaults apply first, then the duration limit switches
 * to a count of 100 intervals, and CreateUI returns a new home page's basic settings UI.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;

using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.physio.cardio.settings.home
{
	[TestSettingsSupportTargetClassAttribute(TargetType=typeof(TestSettings))]
	public class TestSettingsSupport_Home : TestSettingsSupport_Base
	{
		public override void Default(ISettings s)
		{
			base.Default(s);

			TestSettings TempTestSettings = s as TestSettings;
			// Settings of any other type keep only the base defaults.
			if (TempTestSettings != null)
			{
				TempTestSettings.m_TestDurationLimitType = TestSettings.TestDurationLimitType.IntervalCountLimit;
				TempTestSettings.m_IntervalCountLimit = 100;
			}
		}

		public override ISettingsUI CreateUI(UILevel uiLevel)
		{
			TestSettingsPage_Home TempTestSettingsPage = new TestSettingsPage_Home();
			return TempTestSettingsPage.m_BasicSettingsUI;
		}
	}
}

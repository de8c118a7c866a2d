using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.physio.cardio.settings.ui;

namespace TorreNia.LanveMex.methods.physio.cardio.settings
{
	/// <summary>
	/// Summary description for TestSettingsSupport_Base.
	/// </summary>
	public abstract class TestSettingsSupport_Base : ISettingsSupport
	{	
		#region Interface implementation

		public virtual void Default(ISettings s)
		{
			TestSettings settings = s as TestSettings;
			// Settings of any other type are left unchanged.
			if (settings != null)
			{
				// do not allow operator to break the test
				settings.m_bAllowManualFinish = false;
				// Time per one Stimul.
				settings.m_StimulTimeLimit = 90d;
				// Intervals per one Stimul.
				settings.m_IntervalCountLimit = settings.m_StoredCustomIntervalCountLimit = 100;
				// TimeLimit or IntervalCountLimit.
                settings.m_TestDurationLimitType = TestSettings.TestDurationLimitType.TimeLimit;

				// Only pulse is the default signal, although the test also accepts ECG.
				settings.m_DeviceSettings.SignalTypes = new string[] { typeof (IPPGChannel).FullName };
			}
		}

		public abstract ISettingsUI CreateUI(UILevel level);
		#endregion
	}
}

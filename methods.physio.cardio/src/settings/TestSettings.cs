/*
 * Test settings for the cardio method. A run can be limited either by time or by a count of
 * intervals, and manual finishing can be allowed. Defaults and the settings UI come from a
 * registered settings-support object when one exists for this type. Otherwise Default falls back
 * to fixed values. CopyFrom, Clone and Equals cover the fields declared here.
 */
using TorreNia.LanveMex.methods.core.settings;
using System.Xml.Serialization;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;

namespace TorreNia.LanveMex.methods.physio.cardio.settings
{
	public class TestSettings : BasicTestSettings
	{
		public enum TestDurationLimitType
		{
			TimeLimit = 0,
			IntervalCountLimit = 1
		}

		[XmlElement("Время_обследования")]
		public double m_StimulTimeLimit;
		[XmlElement("Разрешить_ручное_завершение")]
		public bool m_bAllowManualFinish;
		[XmlElement("Количество_интервалов")]
		public int m_IntervalCountLimit;

		/// <summary>
		/// Copied by CopyFrom and given the same default of 100 as m_IntervalCountLimit, but not
		/// compared by Equals.
		/// </summary>
		[XmlElement("Сохраненное_заказное_количество_интервалов")]
		public int m_StoredCustomIntervalCountLimit;

		/// <summary>
		/// Has no XmlElement attribute, so XML serialization uses the field name itself.
		/// </summary>
		public TestDurationLimitType m_TestDurationLimitType;

		/// <summary>
		/// Preset interval counts of 100, 300 and 1000.
		/// </summary>
		public class StandardIntervalsCount
		{
			public static int Normal
			{
				get
				{
					return 100;
				}
			}

			public static int Long
			{
				get
				{
					return 300;
				}
			}

			public static int ExtraLong
			{
				get
				{
					return 1000;
				}
			}
		}

		/// <summary>
		/// Bounds of 50 to 100000 for a manually entered count. This class only exposes them and
		/// does not clamp m_IntervalCountLimit itself.
		/// </summary>
		public class ManualIntervalCountLimits
		{
			public static int Minimum
			{
				get
				{
					return 50;
				}
			}

			public static int Maximum
			{
				get
				{
					return 100000;
				}
			}
		}

		/// <summary>
		/// Passes the cardio method ID to the base and then applies defaults, so a new instance is
		/// never left with unset limits.
		/// </summary>
		public TestSettings() : base( Method_Utils.GetMethodID() ) 
		{
			Default();
		}

		/// <summary>
		/// The base part is copied first. If source is not a TestSettings, only the base fields
		/// change.
		/// </summary>
		public override void CopyFrom( ISettings source )
		{
			base.CopyFrom( source );

			TestSettings src_test_settings = source as TestSettings;
			if ( src_test_settings != null )
			{
				m_TestDurationLimitType = src_test_settings.m_TestDurationLimitType;
				m_StimulTimeLimit = src_test_settings.m_StimulTimeLimit;
				m_IntervalCountLimit = src_test_settings.m_IntervalCountLimit;
				m_bAllowManualFinish = src_test_settings.m_bAllowManualFinish;				
				m_StoredCustomIntervalCountLimit = src_test_settings.m_StoredCustomIntervalCountLimit;
			}
		}

		/// <summary>
		/// The constructor runs Default first, and CopyFrom then overwrites those values with this
		/// instance's values.
		/// </summary>
		public override object Clone()
		{
			TestSettings retVal = new TestSettings();
			retVal.CopyFrom( this );
			return retVal;
		}

		/// <summary>
		/// With no registered support, the defaults are manual finish off, limit value 90.0, both
		/// interval counts at 100, a time-based limit, and a single PPG channel signal type.
		/// </summary>
		public override void Default()
		{
			var ss = SettingsSupportUtil.GetTestSettingsSupport(typeof(TestSettings));
			if (ss != null)
			{
				ss.Default(this);
			}
			else
			{
				m_bAllowManualFinish = false;
				m_StimulTimeLimit = 90.0;
				m_IntervalCountLimit = m_StoredCustomIntervalCountLimit = 100;
				m_TestDurationLimitType = TestDurationLimitType.TimeLimit;
				m_DeviceSettings.SignalTypes = new string[] { typeof( IPPGChannel ).FullName };
			}
		}

		/// <summary>
		/// Returns null when no settings support is registered, so callers get no UI in that case.
		/// </summary>
		public override ISettingsUI CreateUI(UILevel uiLevel)
		{
			var ss = SettingsSupportUtil.GetTestSettingsSupport(typeof(TestSettings));
			if (ss != null)
			{
				return ss.CreateUI(uiLevel);
			}
			return null;
		}

		/// <summary>
		/// Only the limit type, the time limit and the interval count are compared. Manual finish,
		/// the stored custom count and base fields do not affect equality.
		/// </summary>
		public override bool Equals( object obj )
		{
			TestSettings settings = obj as TestSettings;

			if ( settings == null )
				return false;

			if ( settings.m_TestDurationLimitType != this.m_TestDurationLimitType 
				|| settings.m_StimulTimeLimit != this.m_StimulTimeLimit 
				|| settings.m_IntervalCountLimit != this.m_IntervalCountLimit )
				return false;
				
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}

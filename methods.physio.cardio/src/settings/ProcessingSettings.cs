using System.Xml.Serialization;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;
using TorreNia.LanveMex.methods.physio.cardio.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.settings
{
	/// <summary>
	/// The user's own norm: the heart rate at rest, in beats per minute, that centres the rows of the
	/// state matrix.
	/// </summary>
	public class PersonalNorm
	{
		public double NormalHeartRate;

		public PersonalNorm()
		{
			NormalHeartRate = DefaultStateMatrix.GetHeartRateMidPointForSettings();
		}
	}

	/// <summary>
	/// Cardio processing settings. The public field personalNorm is the stored form; PersonalNorm is
	/// the same object.
	/// </summary>
	public class ProcessingSettings : BasicProcessingSettings
	{
		public PersonalNorm personalNorm = new PersonalNorm();

		[XmlIgnore]
		public PersonalNorm PersonalNorm
		{
			get { return personalNorm; }
		}

		public ProcessingSettings() : base( Method_Utils.GetMethodID() )
		{
			Default();
		}

		public override void Default()
		{
			personalNorm = new PersonalNorm();
		}

		public override void CopyFrom( ISettings source )
		{
			base.CopyFrom( source );

			ProcessingSettings src = source as ProcessingSettings;
			if ( src != null )
			{
				personalNorm.NormalHeartRate = src.personalNorm.NormalHeartRate;
			}
		}

		public override object Clone()
		{
			ProcessingSettings retVal = new ProcessingSettings();
			retVal.CopyFrom( this );
			return retVal;
		}

		public override ISettingsUI CreateUI( UILevel uiLevel )
		{
			ISettingsSupport ss = SettingsSupportUtil.GetTestSettingsSupport( typeof( ProcessingSettings ) );
			if ( ss != null )
			{
				return ss.CreateUI( uiLevel );
			}
			return null;
		}

		/// <summary>
		/// Equal when the resting heart rates are equal, so cached results stay valid until the norm
		/// changes.
		/// </summary>
		public override bool Equals( object obj )
		{
			ProcessingSettings settings = obj as ProcessingSettings;
			return settings != null && settings.personalNorm.NormalHeartRate == personalNorm.NormalHeartRate;
		}

		public override int GetHashCode()
		{
			return personalNorm.NormalHeartRate.GetHashCode();
		}
	}
}

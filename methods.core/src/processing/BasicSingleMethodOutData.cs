using TorreNia.LanveMex.common.export;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.core.processing
{
	/// <summary>
	/// What BasicDataProcessor makes of one test: the test info, the settings the test ran with, the settings it
	/// was processed with and the patients' signals. Method results derive from it; the object is kept in the
	/// results cache and given to scripts as "iData".
	/// </summary>
	public class BasicSingleMethodOutData : IOutputData, ISingleMethodOutputData
	{
		[Exportable]
		public TestInfo Inspection;
		public ISettings TestSettings;
		public PatientPhysioSignals[] signals = new PatientPhysioSignals[0];
		private ISettings m_ProcessingSettings;
		private ISingleMethodOutputData m_SingleMethodData;
		private ISingleMethodOutputData[] m_AllTestsData;

		public TestInfo TestInfo
		{
			get { return Inspection; }
		}

		public ISettings ProcessingSettings
		{
			get { return m_ProcessingSettings; }
			set { m_ProcessingSettings = value; }
		}

		/// <summary>
		/// This object itself unless another one was set.
		/// </summary>
		public ISingleMethodOutputData SingleMethodData
		{
			get { return m_SingleMethodData ?? this; }
			set { m_SingleMethodData = value; }
		}

		/// <summary>
		/// Only this test unless others were set.
		/// </summary>
		public ISingleMethodOutputData[] AllTestsData
		{
			get { return m_AllTestsData ?? new ISingleMethodOutputData[] { this }; }
			set { m_AllTestsData = value; }
		}
	}
}

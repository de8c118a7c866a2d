namespace TorreNia.LanveMex.methods.core.data
{
	/// <summary>
	/// The recorded signals of one patient, as the processor hands them to presentations and scripts.
	/// </summary>
	public class PatientPhysioSignals : IPatientPhysioSignals
	{
		private ISignal[] m_Signals = new ISignal[0];
		private long m_PatientId;

		public PatientPhysioSignals()
		{
		}

		public PatientPhysioSignals( ISignal[] signals, long patient_id )
		{
			m_Signals = signals;
			m_PatientId = patient_id;
		}

		public ISignal[] signals
		{
			get { return m_Signals; }
		}

		public long patient_id
		{
			get { return m_PatientId; }
		}
	}
}

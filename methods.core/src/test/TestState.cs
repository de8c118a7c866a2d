namespace TorreNia.LanveMex.methods.core.test
{
	/// <summary>
	/// Progress of a running test (0..1) and, when the test can tell, the time it still needs in seconds.
	/// </summary>
	public class TestState : ITestState
	{
		public float m_progress;
		public bool EstimatedRemainingTimeValid;
		public double EstimatedRemainingTime;

		public float Progress
		{
			get { return m_progress; }
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	/// <summary>
	/// Everything an interrupted test needs to go on later: the atoms done and still to do and its settings.
	/// It is kept with the patient team, so it holds data only.
	/// </summary>
	public class InterruptedTestState : IInterruptedTestState
	{
		public IAtom[] AtomsDoneList = new IAtom[0];
		public IAtom[] AtomsSourceList = new IAtom[0];
		public settings.ISettings TestSettings;
		public float m_Progress;

		public float Progress
		{
			get { return m_Progress; }
		}
	}

	/// <summary>
	/// Wraps an error raised in the patient's window; the test rethrows the inner exception.
	/// </summary>
	public class PatientGuiException : System.Exception
	{
		public PatientGuiException( string message, System.Exception inner ) : base( message, inner ) { }
	}
}

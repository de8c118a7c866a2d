namespace TorreNia.LanveMex.methods.core.test
{
	/// <summary>
	/// What the patient is shown in one test step.
	/// </summary>
	public interface IStimulus
	{
	}

	/// <summary>
	/// What one test step got from the patient.
	/// </summary>
	public interface IReaction
	{
	}

	public class Atom : IAtom
	{
		private IStimulus m_Stimulus;
		private IReaction m_Reaction;

		public Atom()
		{
		}

		public Atom( IStimulus stimulus, IReaction reaction )
		{
			m_Stimulus = stimulus;
			m_Reaction = reaction;
		}

		public IStimulus stimulus
		{
			get { return m_Stimulus; }
			set { m_Stimulus = value; }
		}

		public IReaction reaction
		{
			get { return m_Reaction; }
			set { m_Reaction = value; }
		}
	}

	/// <summary>
	/// A stimulus that is bracketed in the physio recording: PhSyncBegin and PhSyncEnd are the ids of the
	/// synchronisation marks the dispatcher gave at its start and end (-1 until set).
	/// </summary>
	public class Stimulus : IStimulus
	{
		public long PhSyncBegin = -1;
		public long PhSyncEnd = -1;

		public Stimulus()
		{
		}

		public Stimulus( Stimulus src )
		{
			PhSyncBegin = src.PhSyncBegin;
			PhSyncEnd = src.PhSyncEnd;
		}

		public override string ToString()
		{
			return string.Format( "Stimulus [{0}..{1}]", PhSyncBegin, PhSyncEnd );
		}
	}

	public class Reaction : IReaction
	{
		public Reaction()
		{
		}

		public Reaction( Reaction src )
		{
		}
	}
}

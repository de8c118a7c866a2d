namespace TorreNia.LanveMex.methods.core.processing.processors
{
	using TorreNia.LanveMex.methods.core.test;

	/// <summary>
	/// A numeric weight of one reaction factor.
	/// </summary>
	public class Weight
	{
		public double value = 1;

		public Weight() { }

		public Weight( Weight src )
		{
			value = src.value;
		}
	}

	/// <summary>
	/// The weights of the factors a reaction is made of.
	/// </summary>
	public abstract class FactorWeights
	{
		protected abstract Weight[] GetWeightsArray();

		public double Sum
		{
			get
			{
				double sum = 0;
				foreach ( Weight w in GetWeightsArray() )
					sum += w.value;
				return sum;
			}
		}
	}

	/// <summary>
	/// A physiological reaction to one stimulus, reduced to one value.
	/// </summary>
	public abstract class PhysioReaction
	{
		public abstract double GetReactionValue();
	}

	/// <summary>
	/// Computes the physiological reactions of a test's atoms with its factor weights.
	/// </summary>
	public abstract class PhysioProcessor
	{
		protected FactorWeights m_weights;

		public FactorWeights Weights
		{
			get { return m_weights; }
			set { m_weights = value; }
		}

		public abstract PhysioReaction GetReaction( IAtom atom );
	}

	/// <summary>
	/// The skin galvanic reaction to one stimulus: its six factors (normalised over all reactions by SgrProcessor),
	/// weighted by SgrWeights.
	/// </summary>
	public class SgrReaction : PhysioReaction
	{
		public double A, D, GS, L, S, V;
		private SgrWeights m_Weights;

		public SgrReaction( SgrWeights weights )
		{
			m_Weights = weights ?? new SgrWeights();
		}

		public override double GetReactionValue()
		{
			double sum = m_Weights.Sum;
			return ( A * m_Weights.A_W + D * m_Weights.D_W + GS * m_Weights.SG_W + L * m_Weights.L_W + S * m_Weights.S_W + V * m_Weights.V_W ) / ( sum == 0 ? 1 : sum );
		}
	}
}

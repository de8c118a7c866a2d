/*
 * Combines several physio reactions into one weighted value; the weights array needs an entry for
 * every reaction.
 */
namespace TorreNia.LanveMex.methods.core.processing.processors
{
	public class ComplexReaction : PhysioReaction
	{
		private double[] m_weights = new double[0];
		private PhysioReaction[] m_reactions = new PhysioReaction[0];

		//----------------------

		public ComplexReaction(PhysioReaction[] reactions, double[] weights)
		{
			m_reactions = reactions;
			m_weights = weights;
		}

		public override double GetReactionValue()
		{
			if (m_reactions.Length == 0)
				return 0;

			double sum = 0;
			for (int i = 0; i < m_weights.Length; i++)
				sum += m_weights[i];

			double ret_val = 0;
			for (int i = 0; i < m_reactions.Length; i++)
			{
				// Divides the caller's array in place. For example, weights 1 and 3 with values 10
				// and 20 become 0.25 and 0.75, giving 2.5 + 15 = 17.5.
				m_weights[i] /= sum;
				ret_val += m_reactions[i].GetReactionValue() * m_weights[i];
			}

			return ret_val;
		}
	}
}

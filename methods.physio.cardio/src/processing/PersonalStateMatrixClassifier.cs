namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
	/// <summary>
	/// The state matrix centred on the user's heart rate at rest: the row boundaries (mean interval,
	/// ms) are scaled by default midpoint / resting rate, so a resting rate of 60 bpm moves the centre
	/// row from 673..850 ms to 886..1119 ms. The columns stay as they are.
	/// </summary>
	public class PersonalStateMatrixClassifier : DefaultStateMatrix
	{
		private double m_Scale = 1.0;

		public PersonalStateMatrixClassifier()
		{
		}

		public PersonalStateMatrixClassifier(int heart_rate_at_rest_bpm)
		{
			if (heart_rate_at_rest_bpm > 0)
			{
				m_Scale = (double)GetHeartRateMidPointForSettings() / heart_rate_at_rest_bpm;
			}
		}

		public override double[] GetRowClassBoundary()
		{
			double[] rows = base.GetRowClassBoundary();
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] *= m_Scale;
			}
			return rows;
		}
	}
}

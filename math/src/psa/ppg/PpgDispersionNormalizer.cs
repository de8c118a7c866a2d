using System;

namespace TorreNia.LanveMex.math.psa.ppg
{
	/// <summary>
	/// Display filter for a pulse wave: takes off the running mean (baseline, 1.5 s) and divides by
	/// the running standard deviation (3 s), so every wave is shown with one spread, a quarter of
	/// the half range of bitsPerSample, around zero. The state carries over between blocks.
	/// </summary>
	public class PpgDispersionNormalizer
	{
		private const double BASELINE_S = 1.5;
		private const double SPREAD_S = 3.0;

		private readonly double m_BaselineAlpha;
		private readonly double m_SpreadAlpha;
		private readonly double m_Target;
		private readonly double m_Limit;
		private bool m_bStarted;
		private double m_Baseline;
		private double m_Variance;

		public PpgDispersionNormalizer(double samplingRate, int bitsPerSample)
		{
			m_BaselineAlpha = 1.0 - Math.Exp(-1.0 / (BASELINE_S * samplingRate));
			m_SpreadAlpha = 1.0 - Math.Exp(-1.0 / (SPREAD_S * samplingRate));
			m_Limit = Math.Pow(2, bitsPerSample - 1) - 1;
			m_Target = (m_Limit + 1) / 4.0;
		}

		public void NormalizeDataInPlace(int[] data)
		{
			for (int i = 0; i < data.Length; i++)
			{
				if (!m_bStarted)
				{
					m_Baseline = data[i];
					m_bStarted = true;
				}
				m_Baseline += m_BaselineAlpha * (data[i] - m_Baseline);
				double y = data[i] - m_Baseline;
				m_Variance += m_SpreadAlpha * (y * y - m_Variance);
				double v = m_Variance > 0 ? y / Math.Sqrt(m_Variance) * m_Target : 0;
				data[i] = (int)Math.Round(Math.Max(-m_Limit, Math.Min(m_Limit, v)));
			}
		}
	}
}

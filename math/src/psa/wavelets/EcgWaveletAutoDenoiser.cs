using System;

namespace TorreNia.LanveMex.math.psa.wavelets
{
	/// <summary>
	/// In-place ECG denoising with an undecimated (a trous, B3-spline) wavelet transform of four
	/// levels: the noise level comes from the median absolute finest detail (sigma = MAD / 0.6745),
	/// each level's details are shrunk (non-negative garrote: v - t*t/v above t, else 0) at its share
	/// t of the universal threshold sigma * sqrt(2 ln N), which keeps the R peaks, and the signal is
	/// rebuilt as the sum of the levels. The last samples of earlier blocks are kept as left context
	/// so that block edges join; the right edge is mirrored.
	/// </summary>
	public class EcgWaveletAutoDenoiser
	{
		private const int LEVELS = 4;
		private const int HISTORY = 256;
		private static readonly double[] H = { 1 / 16.0, 4 / 16.0, 6 / 16.0, 4 / 16.0, 1 / 16.0 };
		// standard deviation of each level for unit white noise
		private static readonly double[] NOISE = { 0.8908, 0.2007, 0.0856, 0.0413 };

		private double[] m_History = new double[0];

		public void FilterDestructive(int[] data)
		{
			if (data.Length == 0)
			{
				return;
			}
			int h = m_History.Length, n = h + data.Length;
			double[] c = new double[n];
			Array.Copy(m_History, c, h);
			for (int i = 0; i < data.Length; i++)
			{
				c[h + i] = data[i];
			}
			m_History = new double[Math.Min(HISTORY, n)];
			Array.Copy(c, n - m_History.Length, m_History, 0, m_History.Length);

			double[][] w = new double[LEVELS][];
			for (int j = 0; j < LEVELS; j++)
			{
				double[] next = new double[n];
				int step = 1 << j;
				for (int i = 0; i < n; i++)
				{
					for (int k = -2; k <= 2; k++)
					{
						next[i] += H[k + 2] * c[Mirror(i + k * step, n)];
					}
				}
				w[j] = new double[n];
				for (int i = 0; i < n; i++)
				{
					w[j][i] = c[i] - next[i];
				}
				c = next;
			}

			double[] abs = new double[n];
			for (int i = 0; i < n; i++)
			{
				abs[i] = Math.Abs(w[0][i]);
			}
			Array.Sort(abs);
			double sigma = abs[n / 2] / 0.6745 / NOISE[0];
			double universal = sigma * Math.Sqrt(2 * Math.Log(Math.Max(n, 2)));

			for (int i = 0; i < data.Length; i++)
			{
				double x = c[h + i];
				for (int j = 0; j < LEVELS; j++)
				{
					double v = w[j][h + i], t = universal * NOISE[j];
					x += Math.Abs(v) > t ? v - t * t / v : 0;
				}
				data[i] = (int)Math.Round(x);
			}
		}

		private static int Mirror(int i, int n)
		{
			if (n == 1)
			{
				return 0;
			}
			while (i < 0 || i >= n)
			{
				i = i < 0 ? -i : 2 * (n - 1) - i;
			}
			return i;
		}
	}
}

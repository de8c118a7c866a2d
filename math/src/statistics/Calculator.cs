using System;

namespace TorreNia.LanveMex.math.statistics
{
	public static class Calculator
	{
		/// <summary>
		/// Fills count, mean, SD (n - 1), variance, coefficient of variation, min, max, range,
		/// skewness and excess kurtosis. An empty series gives Count 0 and zeros.
		/// </summary>
		public static void CalcStatistics(double[] data, StatData s)
		{
			int n = data.Length;
			s.Count = n;
			s.m = s.sigma = s.dispersion = s.variation = s.varRange = s.min = s.max = s.asymmetry = s.kurtosis = 0;
			if (n == 0)
			{
				return;
			}

			double sum = 0, min = data[0], max = data[0];
			foreach (double x in data)
			{
				sum += x;
				min = Math.Min(min, x);
				max = Math.Max(max, x);
			}
			double mean = sum / n;

			double m2 = 0, m3 = 0, m4 = 0;
			foreach (double x in data)
			{
				double d = x - mean;
				m2 += d * d;
				m3 += d * d * d;
				m4 += d * d * d * d;
			}

			s.m = mean;
			s.min = min;
			s.max = max;
			s.varRange = max - min;
			s.dispersion = n > 1 ? m2 / (n - 1) : 0;
			s.sigma = Math.Sqrt(s.dispersion);
			s.variation = mean != 0 ? s.sigma / mean * 100.0 : 0;
			m2 /= n;
			if (m2 > 0)
			{
				s.asymmetry = m3 / n / Math.Pow(m2, 1.5);
				s.kurtosis = m4 / n / (m2 * m2) - 3.0;
			}
		}

		/// <summary>
		/// Histogram of the values in [min, max] with channels of channelWidth into s.distribution;
		/// the mode is the centre of the fullest channel.
		/// </summary>
		public static void MakeDistribution(double[] data, StatData s, double min, double max, double channelWidth)
		{
			Distribution d = NewDistribution(min, max, channelWidth);
			foreach (double x in data)
			{
				if (x >= min && x <= max)
				{
					d.channels[(int)Math.Floor((x - min) / channelWidth)] += 1.0 / data.Length;
				}
			}
			SetMode(d);
			s.distribution = d;
		}

		/// <summary>
		/// Gaussian kernel density estimate (Silverman bandwidth, at least one step) sampled at the
		/// channel centres, as the share of values per channel of width step, into s.probability_density.
		/// </summary>
		public static void MakeProbabilityDensity(double[] data, StatData s, double min, double max, double step)
		{
			Distribution d = NewDistribution(min, max, step);
			int n = data.Length;
			if (n > 0)
			{
				StatData st = new StatData();
				CalcStatistics(data, st);
				double h = Math.Max(step, 1.06 * st.sigma * Math.Pow(n, -0.2));
				double k = step / (n * h * Math.Sqrt(2 * Math.PI));
				for (int i = 0; i < d.channels.Length; i++)
				{
					double c = min + step * (i + 0.5), sum = 0;
					foreach (double x in data)
					{
						double u = (c - x) / h;
						sum += Math.Exp(-0.5 * u * u);
					}
					d.channels[i] = sum * k;
				}
			}
			SetMode(d);
			s.probability_density = d;
		}

		private static Distribution NewDistribution(double min, double max, double width)
		{
			Distribution d = new Distribution();
			d.min = min;
			d.channel_width = width;
			d.channel_count = (int)Math.Ceiling((max - min) / width);
			d.channels = new double[d.channel_count + 1];
			return d;
		}

		private static void SetMode(Distribution d)
		{
			int k = 0;
			for (int i = 1; i < d.channels.Length; i++)
			{
				if (d.channels[i] > d.channels[k])
				{
					k = i;
				}
			}
			d.mode = d.min + d.channel_width * (k + 0.5);
			d.mode_amplitude = d.channels[k];
		}
	}
}

using System;

namespace TorreNia.LanveMex.math.psa.sgr
{
	public static class SgrProcessor
	{
		/// <summary>
		/// Measures the response in a segment cut from stimulus to stimulus end. The starting level
		/// is the mean of the first 0.1 s; the response runs in the direction of the largest
		/// deviation from it. An empty segment gives zeros.
		/// </summary>
		public static SgrDescriptor ProcessSignal(float[] data, float samplingRate)
		{
			SgrDescriptor d = new SgrDescriptor();
			int n = data.Length;
			if (n == 0)
			{
				return d;
			}

			int head = Math.Min(n, Math.Max(1, (int)(0.1 * samplingRate)));
			double level = 0;
			for (int i = 0; i < head; i++)
			{
				level += data[i];
			}
			level /= head;

			int peak = 0;
			for (int i = 1; i < n; i++)
			{
				if (Math.Abs(data[i] - level) > Math.Abs(data[peak] - level))
				{
					peak = i;
				}
			}
			double sign = data[peak] >= level ? 1 : -1;
			double a = sign * (data[peak] - level);

			int onset = 0;
			while (onset < peak && sign * (data[onset] - level) < 0.1 * a)
			{
				onset++;
			}
			int end = peak;
			while (end < n - 1 && sign * (data[end] - level) >= 0.5 * a)
			{
				end++;
			}

			double area = 0;
			for (int i = 0; i < n; i++)
			{
				area += Math.Max(0, sign * (data[i] - level));
			}

			d.A = a;
			d.GS = level;
			d.L = onset / samplingRate;
			d.D = (end - onset) / samplingRate;
			d.S = area / samplingRate;
			d.V = a / (Math.Max(1, peak - onset) / samplingRate);
			return d;
		}
	}
}

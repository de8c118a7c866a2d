/*
 * Checks PpgPulseDetectorByDerivative on a synthetic pulse wave with known beat times, and on a
 * flat signal. MakePpg builds the wave sample by sample at RATE. Detect feeds it to the detector
 * in random blocks, collects the sample positions reported through HeartContractionDetected, and
 * disposes the detector at the end.
 */
using System;
using System.Collections.Generic;
using TorreNia.LanveMex.math.psa.ppg;
using Xunit;

namespace TorreNia.LanveMex.tests.math
{
	public class PulseDetectorTests
	{
		internal const double RATE = 200; // the RB-18 pulse channel

		// A pulse wave: each beat rises over 120 ms, decays, and has a small dicrotic wave; plus a
		// slow baseline drift and noise, quantized to 12 bits.
		internal static int[] MakePpg(double[] beats, double seconds, int seed)
		{
			Random rnd = new Random(seed);
			int[] x = new int[(int)(seconds * RATE)];
			for (int i = 0; i < x.Length; i++)
			{
				double t = i / RATE, v = 1500 + 100 * Math.Sin(2 * Math.PI * 0.1 * t);
				foreach (double b in beats)
				{
					double u = t - b;
					if (u < 0) continue;
					// The rise 400 * (1 - cos) climbs from 0 to 800 in 120 ms and then decays with
					// a 0.25 s time constant; every earlier beat keeps adding its tail, so the
					// beats overlap.
					v += u < 0.12 ? 400 * (1 - Math.Cos(Math.PI * u / 0.12)) : 800 * Math.Exp(-(u - 0.12) / 0.25);
					v += 120 * Math.Exp(-Math.Pow((u - 0.37) / 0.04, 2) / 2);
				}
				// The sum of three uniform values minus 1.5, times 2, gives noise between -3 and
				// 3.
				x[i] = (int)Math.Round(v + 2 * (rnd.NextDouble() + rnd.NextDouble() + rnd.NextDouble() - 1.5));
			}
			return x;
		}

		private static List<double> Detect(int[] signal)
		{
			List<double> marks = new List<double>();
			PpgPulseDetectorByDerivative det = new PpgPulseDetectorByDerivative(RATE, 12, false);
			det.HeartContractionDetected += delegate(double sample_count, long timestamp) { marks.Add(sample_count); };
			Random rnd = new Random(1);
			for (int pos = 0; pos < signal.Length; )
			{
				// Block lengths of 1 to 59 come from a fixed seed; the pos passed with each block
				// is the index of its first sample in the whole signal.
				int len = Math.Min(signal.Length - pos, rnd.Next(1, 60));
				int[] block = new int[len];
				Array.Copy(signal, pos, block, 0, len);
				det.AddData(block, pos);
				pos += len;
			}
			det.Dispose();
			return marks;
		}

		[Fact]
		public void BeatsFollowKnownIntervalsAndFlatSignalGivesNone()
		{
			double[] rr = { 800, 850, 760, 900, 1000, 700, 820, 880, 790, 950, 720, 810 };
			double[] beats = new double[rr.Length + 1];
			beats[0] = 0.5;
			for (int i = 0; i < rr.Length; i++) beats[i + 1] = beats[i] + rr[i] / 1000;

			// The extra 0.6 s after the last beat lets its rise finish, so that beat can be marked
			// as well.
			List<double> marks = Detect(MakePpg(beats, beats[rr.Length] + 0.6, 7));

			Assert.Equal(beats.Length, marks.Count);
			for (int i = 0; i < rr.Length; i++)
			{
				// Each interval between marks may differ by one sample, 5 ms at 200 Hz, from the
				// interval used to build the wave.
				Assert.InRange((marks[i + 1] - marks[i]) / RATE * 1000 - rr[i], -1000 / RATE, 1000 / RATE);
			}
			// the mark sits on the steepest rise, 60 ms after the foot of the wave
			Assert.InRange(marks[0] / RATE - beats[0], 0.04, 0.08);

			int[] flat = new int[5000];
			for (int i = 0; i < flat.Length; i++) flat[i] = 2048;
			// 5000 samples, 25 s at 200 Hz, all at one constant value have no rise, so they must
			// give no mark.
			Assert.Empty(Detect(flat));
		}
	}
}

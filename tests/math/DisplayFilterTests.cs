/*
 * Tests two display filters that work block by block: PpgDispersionNormalizer on pulse waves of
 * very different offset and spread, and EcgWaveletAutoDenoiser on a noisy ECG-like wave. InBlocks
 * cuts a signal into random block lengths and hands each block to the filter to change in place. A
 * filter that keeps state across blocks must therefore give the same result however the signal is
 * cut. MeanSd and Gauss supply the statistics and the noise that the assertions need.
 */
using System;
using TorreNia.LanveMex.math.psa.ppg;
using TorreNia.LanveMex.math.psa.wavelets;
using Xunit;

namespace TorreNia.LanveMex.tests.math
{
	public class DisplayFilterTests
	{
		private static double Gauss(Random rnd)
		{
			// Box-Muller: 1 - NextDouble lies in (0, 1], so the logarithm never sees zero, and the
			// result is standard normal noise.
			return Math.Sqrt(-2 * Math.Log(1 - rnd.NextDouble())) * Math.Cos(2 * Math.PI * rnd.NextDouble());
		}

		// Feeds the signal in blocks of 1..150 samples and returns the concatenated output.
		private static int[] InBlocks(int[] x, Action<int[]> filter)
		{
			// A fixed seed repeats the same block boundaries on every run.
			Random rnd = new Random(3);
			int[] y = new int[x.Length];
			for (int pos = 0; pos < x.Length; )
			{
				int len = Math.Min(x.Length - pos, rnd.Next(1, 150));
				int[] block = new int[len];
				Array.Copy(x, pos, block, 0, len);
				filter(block);
				Assert.Equal(len, block.Length);
				Array.Copy(block, 0, y, pos, len);
				pos += len;
			}
			return y;
		}

		private static void MeanSd(int[] x, int from, out double mean, out double sd)
		{
			mean = 0; sd = 0;
			for (int i = from; i < x.Length; i++) mean += x[i];
			// Population mean and standard deviation over x from index from to the end; from must
			// leave at least one sample.
			mean /= x.Length - from;
			for (int i = from; i < x.Length; i++) sd += (x[i] - mean) * (x[i] - mean);
			sd = Math.Sqrt(sd / (x.Length - from));
		}

		[Fact]
		public void NormalizerRemovesBaselineAndEqualisesSpread()
		{
			double[] beats = new double[30];
			for (int i = 0; i < beats.Length; i++) beats[i] = 0.3 + 0.85 * i;
			int[] wave = PulseDetectorTests.MakePpg(beats, 26, 5);
			int[] small = new int[wave.Length], big = new int[wave.Length];
			for (int i = 0; i < wave.Length; i++)
			{
				// small has its swing divided by 8 and big has it doubled, a ratio of 16 in
				// spread, each around a different offset.
				small[i] = (wave[i] - 1500) / 8 + 300;
				big[i] = (wave[i] - 1500) * 2 + 3000;
			}

			double[] sd = new double[2];
			int[][] inputs = { small, big };
			for (int k = 0; k < 2; k++)
			{
				PpgDispersionNormalizer n = new PpgDispersionNormalizer(PulseDetectorTests.RATE, 12);
				double mean;
				// The first 2000 samples, 10 s at 200 Hz, are skipped, so only the normalizer's
				// settled output is measured.
				MeanSd(InBlocks(inputs[k], n.NormalizeDataInPlace), 2000, out mean, out sd[k]);
				Assert.InRange(mean, -0.1 * sd[k], 0.1 * sd[k]);
			}
			Assert.InRange(sd[1] / sd[0], 0.9, 1.1);
			Assert.InRange(sd[0], 200, 1024);
		}

		[Fact]
		public void WaveletDenoiserLowersNoiseAndKeepsRPeaks()
		{
			const double rate = 250;
			Random rnd = new Random(11);
			int n = (int)(rate * 12);
			double[] clean = new double[n];
			int[] noisy = new int[n];
			for (int i = 0; i < n; i++)
			{
				double t = (i / rate) % 0.8;
				// Each 0.8 s beat has a tall narrow peak of 1000 at 0.3 s, a small one at 0.15 s
				// and a wider one at 0.55 s; noise with a standard deviation of 40 is added on
				// top.
				clean[i] = 1000 * Math.Exp(-Math.Pow((t - 0.3) / 0.01, 2) / 2)
					+ 120 * Math.Exp(-Math.Pow((t - 0.15) / 0.025, 2) / 2)
					+ 250 * Math.Exp(-Math.Pow((t - 0.55) / 0.04, 2) / 2);
				noisy[i] = (int)Math.Round(clean[i] + 40 * Gauss(rnd));
			}

			int[] filtered = InBlocks(noisy, new EcgWaveletAutoDenoiser().FilterDestructive);

			double before = 0, after = 0;
			for (int i = 0; i < n; i++)
			{
				before += Math.Pow(noisy[i] - clean[i], 2);
				after += Math.Pow(filtered[i] - clean[i], 2);
			}
			Assert.True(after < 0.35 * before, "noise energy " + after / before);

			// r runs over the tall peaks at 0.3, 1.1, and so on up to 11.5 s; for example, r = 1.1
			// checks sample 275.
			for (double r = 0.3; r < 12; r += 0.8)
			{
				int peak = (int)Math.Round(r * rate);
				Assert.InRange(filtered[peak], 850, 1100);
			}
		}
	}
}

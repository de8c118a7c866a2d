/*
 * Checks Calculator against values worked by hand on eight intervals, then on an empty series;
 * CalcStatistics fills StatData, and the two histogram calls add a distribution and a probability
 * density to the same object.
 */
using System;
using TorreNia.LanveMex.math.statistics;
using Xunit;

namespace TorreNia.LanveMex.tests.math
{
	public class CalculatorTests
	{
		[Fact]
		public void StatisticsDistributionAndDensityOfKnownSeries()
		{
			double[] rr = { 800, 820, 810, 790, 830, 870, 805, 815 };
			StatData s = new StatData();
			Calculator.CalcStatistics(rr, s);
			Calculator.MakeDistribution(rr, s, 0, 2500, 50);
			Calculator.MakeProbabilityDensity(rr, s, 400, 2000, 4);

			Assert.Equal(8, s.Count);
			Assert.Equal(817.5, s.m, 6);
			// The eight values sum to 6540, giving a mean of 817.5; their squared deviations sum
			// to 4200, and 600 is 4200/7, so the dispersion divides by n - 1.
			Assert.Equal(600, s.dispersion, 6);
			Assert.Equal(Math.Sqrt(600), s.sigma, 6);
			Assert.Equal(790, s.min);
			Assert.Equal(870, s.max);
			Assert.Equal(80, s.varRange);
			Assert.Equal(s.sigma / 817.5 * 100, s.variation, 6);
			// Only 870 lies far from the mean, and it lies above it, so the skew is positive.
			Assert.True(s.asymmetry > 0);

			// 50 ms channels from 0: [800, 850) holds 6 of 8
			Distribution d = s.distribution;
			Assert.Equal(50, d.channel_count);
			Assert.Equal(0.75, d.channels[16], 6);
			Assert.Equal(0.125, d.channels[15], 6);
			// 825 is the middle of channel 16, [800, 850), the fullest channel.
			Assert.Equal(825, d.mode);
			Assert.Equal(0.75, d.mode_amplitude, 6);

			Distribution p = s.probability_density;
			// (2000 - 400) / 4 gives 400 channels, and a value's channel index is (value - 400) /
			// 4; for example, 817 falls in channel 104.
			Assert.Equal(400, p.channel_count);
			double sum = 0;
			foreach (double c in p.channels) sum += c;
			Assert.Equal(1.0, sum, 3);
			Assert.InRange(p.mode, 800, 830);
			Assert.Equal(p.mode_amplitude, p.channels[(int)((p.mode - 400) / 4)]);

			StatData e = new StatData();
			// With an empty series, the results must come out as zeros rather than as a division
			// by the zero count.
			Calculator.CalcStatistics(new double[0], e);
			Calculator.MakeDistribution(new double[0], e, 0, 2500, 50);
			Calculator.MakeProbabilityDensity(new double[0], e, 400, 2000, 4);
			Assert.Equal(0, e.Count);
			Assert.Equal(0, e.m);
			Assert.Equal(0, e.distribution.mode_amplitude);
			Assert.Equal(0, e.probability_density.mode_amplitude);
		}
	}
}

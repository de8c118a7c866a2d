namespace TorreNia.LanveMex.math.statistics
{
	/// <summary>
	/// Descriptive statistics of one series (for RR intervals: ms), filled by Calculator.
	/// </summary>
	public class StatData
	{
		public int Count;
		/// <summary>Mean.</summary>
		public double m;
		/// <summary>Standard deviation.</summary>
		public double sigma;
		/// <summary>Variance (sigma squared).</summary>
		public double dispersion;
		/// <summary>Coefficient of variation, % (sigma / m * 100).</summary>
		public double variation;
		/// <summary>max - min.</summary>
		public double varRange;
		public double min;
		public double max;
		/// <summary>Skewness.</summary>
		public double asymmetry;
		/// <summary>Excess kurtosis.</summary>
		public double kurtosis;
		public Distribution distribution;
		public Distribution probability_density;
	}
}

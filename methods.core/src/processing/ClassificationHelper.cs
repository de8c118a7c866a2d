using System;

namespace TorreNia.LanveMex.methods.core.processing
{
	/// <summary>
	/// Sorts a value into classes given by ascending boundaries: class i holds the values from
	/// boundaries[i] up to (not including) boundaries[i + 1]; values outside fall into the first or last class.
	/// </summary>
	public static class ClassificationHelper
	{
		public static int GetClass(double value, double[] boundaries)
		{
			int last = boundaries.Length - 2;
			for (int i = last; i > 0; i--)
			{
				if (value >= boundaries[i])
					return i;
			}
			return 0;
		}
	}
}

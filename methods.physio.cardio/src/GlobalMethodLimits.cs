using System;

namespace TorreNia.LanveMex.methods.physio.cardio
{
	/// <summary>
	/// Limits shared by the live test and the processing: the plausible range of one cardio interval,
	/// the largest plausible change between successive intervals, and the youngest patient whose
	/// results the adult norms of the state matrix describe.
	/// </summary>
	public static class GlobalMethodLimits
	{
		/// <summary>30 beats per minute.</summary>
		public static double MaxCardioCycleInMilliseconds
		{
			get { return 2000.0; }
		}

		/// <summary>200 beats per minute.</summary>
		public static double MinCardioCycleInMilliseconds
		{
			get { return 300.0; }
		}

		/// <summary>A fraction of the reference interval (0.3 = 30%).</summary>
		public static double MaxRelativeDifferenceOfSuccessiveIntervals
		{
			get { return 0.3; }
		}

		public static int MinPatientAgeInFullYears
		{
			get { return 18; }
		}

		/// <summary>
		/// |cur - prev| / prev, e.g. 800 and 1000 give 0.25.
		/// </summary>
		public static double GetRelativeDifferenceOfIntervals(double prev, double cur)
		{
			return Math.Abs(cur - prev) / prev;
		}
	}
}

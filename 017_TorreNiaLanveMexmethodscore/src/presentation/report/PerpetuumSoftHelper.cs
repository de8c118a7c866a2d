using System.Globalization;

namespace TorreNia.LanveMex.methods.core.presentation.report
{
	/// <summary>
	/// Prepares the report library before a report is made: the culture its texts, numbers and dates are made in.
	/// </summary>
	public static class PerpetuumSoftHelper
	{
		private static CultureInfo s_Culture = CultureInfo.CurrentUICulture;

		public static CultureInfo Culture
		{
			get { return s_Culture; }
		}

		public static void PrepareReportGenerator( CultureInfo culture )
		{
			s_Culture = culture ?? CultureInfo.CurrentUICulture;
		}
	}
}

using System.Globalization;

namespace TorreNia.LanveMex.methods.core.presentation.report
{
	/// <summary>
	/// Prepares the report library before a report is made; the report library used here needs nothing set.
	/// </summary>
	public static class PerpetuumSoftHelper
	{
		public static void PrepareReportGenerator( CultureInfo culture )
		{
		}
	}
}

using PerpetuumSoft.Reporting.DOM;

using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	internal class BarChartWrapper : ChartWrapper, IBarChart
	{
		private IBarChart m_BarChart;
		public BarChartWrapper(ReportControlComponentWrapper control) : base(control)
		{
		    // The control object itself must implement IBarChart or this cast throws; the other
		    // constructor uses its DrawControl instead.
		    m_BarChart = (IBarChart)(object)control;
		}
		
		public BarChartWrapper(ReportControlComponentWrapper control,
		                       float x, float y, float width, float height,
		                       PerpetuumSoft.Reporting.DOM.Document doc)
			: base(control, x, y, width, height, doc)
		{
		    // With as, a DrawControl that is not an IBarChart leaves m_BarChart null and BarWidth
		    // then throws.
		    m_BarChart = control.DrawControl as IBarChart;
		}
		
		public int BarWidth
		{
			get { return m_BarChart.BarWidth; }
			set { m_BarChart.BarWidth = value; }
		}
	}
}

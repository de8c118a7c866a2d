/*
 * Exposes a report chart's bar width through IBarChart by forwarding to the wrapped control's
 * DrawControl. All other chart behavior is inherited from ChartWrapper.
 */
using PerpetuumSoft.Reporting.DOM;

using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	internal class BarChartWrapper : ChartWrapper, IBarChart
	{
		/// <summary>
		/// The DrawControl must implement IBarChart. Otherwise this field is null and BarWidth
		/// throws NullReferenceException.
		/// </summary>
		private IBarChart m_BarChart;
		public BarChartWrapper(ReportControlComponentWrapper control) : base(control)
		{
		    // The bar chart is taken from the control's DrawControl, as in the other
		    // constructor.
		    m_BarChart = control.DrawControl as IBarChart;
		}
		
		public BarChartWrapper(ReportControlComponentWrapper control,
		                       float x, float y, float width, float height,
		                       PerpetuumSoft.Reporting.DOM.Document doc)
			: base(control, x, y, width, height, doc)
		{
		    m_BarChart = control.DrawControl as IBarChart;
		}
		
		/// <summary>
		/// Reads and writes the draw control directly, with no local copy.
		/// </summary>
		public int BarWidth
		{
			get { return m_BarChart.BarWidth; }
			set { m_BarChart.BarWidth = value; }
		}
	}
}

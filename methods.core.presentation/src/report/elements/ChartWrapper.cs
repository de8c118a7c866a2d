/*
 * Exposes a report chart element through IChart by handing each call and property to the chart
 * control that the element draws. Both constructors take that control from the component's
 * DrawControl. Placement, size and title go through DrawControlWrapper. Data series, grids,
 * interaction, axes, legends and labels go straight to the control.
 */
using System.Drawing;
using PerpetuumSoft.Reporting.DOM;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	/// <summary>
	/// Report chart: forwards IChart to the chart control drawn inside the element.
	/// </summary>
	public class ChartWrapper : DrawControlWrapper, IChart
	{
		protected IChart m_Chart;

		public ChartWrapper(ReportControlComponentWrapper control)
			: base(control)
		{
			// m_Chart is the drawn control itself, so series and settings added through this
			// wrapper show in what the element paints.
			m_Chart = control.DrawControl as IChart;
		}

		public ChartWrapper(ReportControlComponentWrapper control, float x, float y, float width, float height, Document doc)
			: base(control, x, y, width, height, doc)
		{
			// The base also places the element in doc at x, y with the given width and height.
			m_Chart = control.DrawControl as IChart;
		}

		public IChartDataSeries AddChart(double[] x, double[] y, Color color)
		{
			// The series object comes from the control and is returned unwrapped.
			return m_Chart.AddChart(x, y, color);
		}

		public IChartDataSeries AddSecondChart(double[] x, double[] y, Color color)
		{
			return m_Chart.AddSecondChart(x, y, color);
		}

		public IChartDataSeries AddChartFX(FX f, double from, double to, double step, Color color)
		{
			return m_Chart.AddChartFX(f, from, to, step, color);
		}

		public IChartDataSeries AddSecondChartFX(FX f, double from, double to, double step, Color color)
		{
			return m_Chart.AddSecondChartFX(f, from, to, step, color);
		}

		public bool MajorGrid
		{
			get { return m_Chart.MajorGrid; }
			set { m_Chart.MajorGrid = value; }
		}

		public bool MinorGrid
		{
			get { return m_Chart.MinorGrid; }
			set { m_Chart.MinorGrid = value; }
		}

		public bool AllowInteraction
		{
			get { return m_Chart.AllowInteraction; }
			set { m_Chart.AllowInteraction = value; }
		}

		/// <summary>
		/// Axes and legends are the control's own objects, so changes made through them act on the
		/// drawn chart directly.
		/// </summary>
		public IAxes Axes
		{
			get { return m_Chart.Axes; }
		}

		public ILegends Legends
		{
			get { return m_Chart.Legends; }
		}

		public IChartLabel AddLabel(double DataX, double DataY, string text)
		{
			return m_Chart.AddLabel(DataX, DataY, text);
		}
	}
}

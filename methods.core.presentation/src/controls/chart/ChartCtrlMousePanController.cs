using System;
using C1.Win.C1Chart;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart
{
    /// <summary>
    /// Drag pans the chart: the data under the cursor follows it, so a drag across the whole plot
    /// width moves the X range by one span. On a logarithmic axis the shift is in exponents.
    /// </summary>
    class ChartCtrlMousePanController : ChartCtrlMouseController
    {
        private double min_x, max_x, min_y, max_y;

        static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ChartCtrlMousePanController));

        protected override void BeginAction(System.Windows.Forms.MouseEventArgs e)
        {
            Axis ax = m_chart.ChartArea.AxisX;
            Axis ay = m_chart.ChartArea.AxisY;
            ax.AutoMin = ax.AutoMax = ax.AutoOrigin = false;
            ay.AutoMin = ay.AutoMax = ay.AutoOrigin = false;

            min_x = AxisValueToFactor(ax, ax.Min);
            max_x = AxisValueToFactor(ax, ax.Max);
            min_y = AxisValueToFactor(ay, ay.Min);
            max_y = AxisValueToFactor(ay, ay.Max);
        }

        protected override void ContinueAction(System.Windows.Forms.MouseEventArgs e, System.Drawing.Point CurrentMouseLocation, System.Drawing.Point InitialMouseLocation)
        {
            System.Drawing.Size plot = m_chart.ChartArea.PlotArea.Size;
            if (plot.Width <= 0 || plot.Height <= 0)
                return;
            // Screen Y grows downward while the axis grows upward, so the signs differ.
            double shift_x = -(CurrentMouseLocation.X - InitialMouseLocation.X) * (max_x - min_x) / plot.Width;
            double shift_y = (CurrentMouseLocation.Y - InitialMouseLocation.Y) * (max_y - min_y) / plot.Height;

            PanAxis(m_chart.ChartArea.AxisX, min_x + shift_x, max_x + shift_x);
            PanAxis(m_chart.ChartArea.AxisY, min_y + shift_y, max_y + shift_y);
        }

        static void PanAxis(Axis axis, double min_factor, double max_factor)
        {
            axis.Min = FactorToAxisValue(axis, min_factor);
            axis.Max = FactorToAxisValue(axis, max_factor);
        }

        protected override void EndAction(System.Windows.Forms.MouseEventArgs e)
        {
            log.Debug("Pan finished.");
        }
    }
}

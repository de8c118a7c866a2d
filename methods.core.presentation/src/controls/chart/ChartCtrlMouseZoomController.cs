/*
 * Zooms both chart axes by mouse drag, about the view's center as captured when the drag starts.
 * BeginAction turns off automatic axis scaling. It records each axis' center and span in the scale
 * returned by AxisValueToFactor, and it sets span limits from the plotted data. Each
 * ContinueAction rescales from those starting values using the total offset from the drag start,
 * so successive moves do not compound. Dragging left or down widens the span, which zooms out.
 * Dragging right or up narrows it.
 */
using System;

using C1.Win.C1Chart;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart
{
    class ChartCtrlMouseZoomController : ChartCtrlMouseController
    {
        /// <summary>
        /// Each axis' center and span at drag start, in the factor scale. Every zoom step starts
        /// from these values.
        /// </summary>
        private double center_x;
        private double center_y;
        private double span_x;
        private double span_y;

        /// <summary>
        /// Span limits. BeginAction replaces them through GetMinMaxSpan.
        /// </summary>
        private double min_span_x = default_min_span;
        private double max_span_x = default_max_span;
        private double min_span_y = default_min_span;
        private double max_span_y = default_max_span;

        static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ChartCtrlMouseZoomController));

        /// <summary>
        /// Span growth per full plot width dragged when zooming out. Zooming in uses the
        /// reciprocal.
        /// </summary>
        static double general_factor = 1.5;
        static double default_min_span = 1e-08;
        static double default_max_span = 1e+10;

        protected override void BeginAction(System.Windows.Forms.MouseEventArgs e)
        {
            // Automatic limits are switched off so the chart keeps the Min and Max written while
            // zooming.
            m_chart.ChartArea.AxisX.AutoMin = false;
            m_chart.ChartArea.AxisX.AutoMax = false;
            m_chart.ChartArea.AxisX.AutoOrigin = false;

            m_chart.ChartArea.AxisY.AutoMin = false;
            m_chart.ChartArea.AxisY.AutoMax = false;
            m_chart.ChartArea.AxisY.AutoOrigin = false;

            double LeftAxisXValue = AxisValueToFactor(m_chart.ChartArea.AxisX, m_chart.ChartArea.AxisX.Min);
            double RightAxisXValue = AxisValueToFactor(m_chart.ChartArea.AxisX, m_chart.ChartArea.AxisX.Max);
            double LeftAxisYValue = AxisValueToFactor(m_chart.ChartArea.AxisY, m_chart.ChartArea.AxisY.Min);
            double RightAxisYValue = AxisValueToFactor(m_chart.ChartArea.AxisY, m_chart.ChartArea.AxisY.Max);

            GetMinMaxSpan(m_chart, ref this.min_span_x, ref this.max_span_x, ref this.min_span_y, ref this.max_span_y);

            this.center_x = 0.5 * (RightAxisXValue + LeftAxisXValue);
            this.center_y = 0.5 * (RightAxisYValue + LeftAxisYValue);

            this.span_x = RightAxisXValue - LeftAxisXValue;
            this.span_y = RightAxisYValue - LeftAxisYValue;
        }

        /// <summary>
        /// Sets the upper limit for each axis to ten times the widest data range over all series in
        /// both groups. For example, X data from 2 to 7 gives 50. The lower limit is always
        /// default_min_span.
        /// </summary>
        static void GetMinMaxSpan(C1Chart chart, ref double min_span_x, ref double max_span_x, ref double min_span_y, ref double max_span_y)
        {
            double max_data_span_x = 0;
            double max_data_span_y = 0;
            double span_x, span_y;
            ChartGroup[] groups = { chart.ChartGroups.Group0,
                                      chart.ChartGroups.Group1 };
            foreach (ChartGroup cg in groups)
            {
                foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                {
                    span_x = (cds.MaxX - cds.MinX) * 10;
                    span_y = (cds.MaxY - cds.MinY) * 10;
                    // The == 0 test makes the first series seen always set the starting maximum.
                    if (span_x > max_data_span_x || max_data_span_x == 0)
                    {
                        max_data_span_x = span_x;
                    }
                    if (span_y > max_data_span_y || max_data_span_y == 0)
                    {
                        max_data_span_y = span_y;
                    }
                }
            }
            min_span_x = default_min_span;
            max_span_x = max_data_span_x;
            min_span_y = default_min_span;
            max_span_y = max_data_span_y;
        }

        protected override void ContinueAction(System.Windows.Forms.MouseEventArgs e, System.Drawing.Point CurrentMouseLocation, System.Drawing.Point InitialMouseLocation)
        {
            // Offsets are measured from the drag start, not from the previous mouse event.
            double mouse_offset_x = CurrentMouseLocation.X - InitialMouseLocation.X;
            double axis_screen_x = m_chart.ChartArea.PlotArea.Size.Width;
            ZoomAxis(m_chart.ChartArea.AxisX, axis_screen_x, mouse_offset_x, this.center_x, this.span_x, min_span_x, max_span_x);

            double mouse_offset_y = CurrentMouseLocation.Y - InitialMouseLocation.Y;
            double axis_screen_y = m_chart.ChartArea.PlotArea.Size.Height;
            // The Y offset is negated because screen Y grows downward, so dragging up zooms in
            // just as dragging right does.
            ZoomAxis(m_chart.ChartArea.AxisY, axis_screen_y, -mouse_offset_y, this.center_y, this.span_y, min_span_y, max_span_y);
        }

        static void ZoomAxis(Axis axis, double axis_screen_size, double mouse_screen_offset, double initial_center, double initial_span,

                                  double min_span, double max_span)
        {
            // Example on a 400 px plot. A 100 px drag left gives factor 1.5 and relative_size
            // 0.375, so the span grows to 1.375 times. A 100 px drag right gives factor -2/3 and
            // relative_size about -0.167, so the span shrinks to about 0.833 times. A zero offset
            // leaves the span unchanged.
            double factor = (mouse_screen_offset < 0) ? general_factor : -1 / general_factor;
            double relative_size = factor * Math.Abs(mouse_screen_offset) / axis_screen_size;
            double CurrentSpan = initial_span * (1 + relative_size);
            // Clamps to the GetMinMaxSpan limits. The minimum is applied last, so it wins if the
            // maximum lies below it.
            CurrentSpan = Math.Max(Math.Min(CurrentSpan, max_span), min_span);

            double AxisMax = axis.Max;
            double AxisMin = axis.Min;

            // The new limits are symmetric about the starting center, so the view zooms about its
            // middle, not about the cursor.
            double LeftFactor = initial_center - 0.5 * CurrentSpan;
            double RightFactor = initial_center + 0.5 * CurrentSpan;

            if (factor > 0)
            {
                log.DebugFormat(TorreNia.LanveMex.common.verification.StringsVerifier.LoggedDebugString("Zooming out {0} axis: factor = {1}"), axis.Name, relative_size);
            }
            else
            {
                log.DebugFormat(TorreNia.LanveMex.common.verification.StringsVerifier.LoggedDebugString("Zooming in {0} axis: factor = {1}"), axis.Name, relative_size);
            }

            // Converts back from the factor scale before writing the axis limits.
            axis.Min = FactorToAxisValue(axis, LeftFactor);
            axis.Max = FactorToAxisValue(axis, RightFactor);
        }

        protected override void EndAction(System.Windows.Forms.MouseEventArgs e)
        {
            log.Debug("Zoom finished.");
        }
    }
}

/*
 * Base part of a C1Chart mouse controller. Init stores the chart, gives it focus, and then calls
 * BeginAction and ContinueAction with the same mouse event. The action hooks do nothing here and
 * are meant to be overridden by subclasses.
 */
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1Chart;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart
{
    partial class ChartCtrlMouseController
    {
        /// <summary>
        /// Set by Init, and read by the subclass hooks, so those hooks rely on Init having run
        /// first.
        /// </summary>
        protected C1Chart m_chart; // The C1Chart that is being controlled

        public void Init(C1Chart chart, object arg_this, MouseEventArgs e) // Link this controller with the C1Chart
        {
            m_chart = chart;
            // Move focus to the chart
            m_chart.Focus();

            // BeginAction runs before ContinueAction so that subclasses can record their starting
            // state first.
            BeginAction(e);
            ContinueAction(e);
        }

        protected virtual void BeginAction(MouseEventArgs e)
        {
        }
        protected virtual void ContinueAction(MouseEventArgs e)
        {
        }

        protected virtual void ContinueAction(MouseEventArgs e, Point CurrentMouseLocation, Point InitialMouseLocation)
        {
        }

        protected virtual void EndAction(MouseEventArgs e)
        {
        }
    }
}

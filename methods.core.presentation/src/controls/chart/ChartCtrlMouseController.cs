/*
 * Base class for drag-style mouse actions on a chart, with subclasses supplying BeginAction,
 * ContinueAction and EndAction. Attach subscribes to the chart's mouse down, move and up events
 * for one chosen button. A press qualifies when it uses that button, has no Shift, Control or Alt
 * held, and falls inside the plot rectangle; it records the start point and sets the active flag.
 * While active, each move passes the current and start points to ContinueAction, and releasing the
 * button calls EndAction and clears the flag.
 */
using System;
using C1.Win.C1Chart;
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart
{
	internal abstract class ChartCtrlMouseController
	{
		#region MouseHandling

		protected C1Chart m_chart;
	    private MouseButtons m_button;
		private bool m_active;
		private Point m_InitialLocation;
		/// <summary>
		/// The delegates are kept in fields so that Detach can unsubscribe the exact instances
		/// Attach subscribed.
		/// </summary>
		private MouseEventHandler m_mouseDownHandler;
		private MouseEventHandler m_mouseMoveHandler;
		private MouseEventHandler m_mouseUpHandler;

		protected abstract void BeginAction(MouseEventArgs e);
		protected abstract void ContinueAction(MouseEventArgs e, Point CurrentMouseLocation, Point InitialMouseLocation);
		protected abstract void EndAction(MouseEventArgs e);


		/// <summary>
		/// Inverse of AxisValueToFactor: on a logarithmic axis it raises the base to val, so base
		/// 10 and val 2 give 100. Linear axes pass val through unchanged.
		/// </summary>
		protected static double FactorToAxisValue(Axis axis, double val)
		{
			if (axis.IsLogarithmic)
			{
				double lval = Math.Pow(axis.LogarithmicBase, val);
				return lval;
			}
			else
				return val;
		}

		/// <summary>
		/// Maps axis units to a linear factor space, so 1000 on a base-10 axis gives 3. A value of
		/// zero or below on a log axis yields negative infinity or NaN from Math.Log.
		/// </summary>
		protected static double AxisValueToFactor(Axis axis, double val)
		{
			if (axis.IsLogarithmic)
			{
				double lval = Math.Log(val, axis.LogarithmicBase);
				return lval;
			}
			else
				return val;
		}


		public void Attach(C1Chart chart, MouseButtons button)
		{
			m_mouseDownHandler = new MouseEventHandler(chart_MouseDown);
			m_mouseMoveHandler = new MouseEventHandler(chart_MouseMove);
			m_mouseUpHandler = new MouseEventHandler(chart_MouseUp);

			m_button = button;
			m_chart = chart;

			m_chart.MouseDown += m_mouseDownHandler;
			m_chart.MouseMove += m_mouseMoveHandler;
			m_chart.MouseUp += m_mouseUpHandler;
		}

		/// <summary>
		/// Requires a prior Attach, because m_chart is dereferenced here and then set to null.
		/// </summary>
		public void Detach()
		{
			m_chart.MouseDown -= m_mouseDownHandler;
			m_chart.MouseMove -= m_mouseMoveHandler;
			m_chart.MouseUp -= m_mouseUpHandler;

			m_chart = null;
		}

		private void chart_MouseDown(object sender, MouseEventArgs e)
		{
			//check mouse
			if (e.Button != m_button)
				return;

			//check keys
			if ((Control.ModifierKeys & (Keys.Shift | Keys.Control | Keys.Alt)) != 0)
				return;

			//check boundary
			Rectangle rect = new Rectangle(m_chart.ChartArea.PlotArea.Location,
			m_chart.ChartArea.Size);
			// The rectangle is placed at the plot area's location but sized as the whole chart
			// area; presses outside it start no action.
			if (!rect.Contains(e.Location))
				return;

			// The start point is stored before BeginAction, so every ContinueAction call gets the
			// press location as its origin.
			m_InitialLocation = e.Location;
			m_active = true;
			BeginAction(e);
		}

		private void chart_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_active)
				ContinueAction(e, e.Location, m_InitialLocation);
		}

		private void chart_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != m_button)
				return;
			EndAction(e);
			m_active = false;
		}

		#endregion
	}
}

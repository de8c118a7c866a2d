/*
 * Draws a heart and lights it red for 150 ms after each Display() call. Each call restarts the
 * timer, so beats closer than 150 ms keep it lit. The heart fits a square 90% of the smaller
 * client side, and nothing is drawn when that square is 2 pixels or less.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.physio.cardio.test
{
	/// <summary>
	/// A heart that flashes red for a moment on each Display() (one call a beat) and is grey otherwise.
	/// </summary>
	public class PulseIndicator : Control
	{
		private Timer m_Timer = new Timer();
		private bool m_bLit;

		public PulseIndicator()
		{
			SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true );
			m_Timer.Interval = 150;
			m_Timer.Tick += delegate
			{
				m_Timer.Stop();
				m_bLit = false;
				Invalidate();
			};
		}

		public void Display()
		{
			m_bLit = true;
			Invalidate();
			// Stopping before starting restarts the 150 ms countdown from this beat instead of
			// letting an earlier beat's countdown clear the light.
			m_Timer.Stop();
			m_Timer.Start();
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );
			float s = Math.Min( ClientSize.Width, ClientSize.Height ) * 0.9f;
			if ( s <= 2 )
			{
				return;
			}
			// r is a quarter of the square side s. The two circles of diameter 2r fill the top
			// half side by side, and the triangle runs from 1.4r below the top down to the bottom
			// centre.
			float x = ( ClientSize.Width - s ) / 2, y = ( ClientSize.Height - s ) / 2, r = s / 4;
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			using ( Brush brush = new SolidBrush( m_bLit ? Color.Red : Color.Gainsboro ) )
			{
				e.Graphics.FillEllipse( brush, x, y, 2 * r, 2 * r );
				e.Graphics.FillEllipse( brush, x + 2 * r, y, 2 * r, 2 * r );
				e.Graphics.FillPolygon( brush, new PointF[] { new PointF( x + 0.1f * r, y + 1.4f * r ), new PointF( x + 3.9f * r, y + 1.4f * r ), new PointF( x + 2 * r, y + s ) } );
			}
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				m_Timer.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}

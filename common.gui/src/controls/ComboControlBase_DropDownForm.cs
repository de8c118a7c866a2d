/*
 * Borderless form, kept out of the taskbar, that opens directly below a host control and holds a
 * single drop-down control inside a bordered panel with a resize grip in its bottom-right corner.
 * While hidden it follows the host's width. Dragging the grip resizes it through setSize, which
 * keeps it at least as wide as the host and at least eight font lines high. Close requests are
 * cancelled and Alt+F4 is ignored, so the user cannot close it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.gui.controls
{
	/// <summary>
	/// Summary description for ComboControlBase_DropDownForm.
	/// </summary>
	internal class ComboControlBase_DropDownForm : System.Windows.Forms.Form
	{

		private class LabelEx: Label
		{
			public LabelEx():base()
			{
				this.SetStyle(ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.DoubleBuffer, true);
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				// Paints only the size-grip glyph over the client area, not label text.
				System.Windows.Forms.ControlPaint.DrawSizeGrip(e.Graphics, Color.Black, this.ClientRectangle);
			}
		}

		Control m_DropDownControl;
		Control m_combo;
		
		Panel pnlHolder;
		LabelEx lblSizingGrip;
		/// <summary>
		/// Distance from the cursor to the form's bottom-right corner at mouse-down, added back
		/// while dragging so the edge does not jump to the cursor.
		/// </summary>
		Point DragOffset;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="combo">the control that will activate the drop down form</param>
		public ComboControlBase_DropDownForm(Control combo)
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;
			this.BackColor = SystemColors.Control;

			m_combo = combo;
			m_combo.HandleCreated += new EventHandler(m_combo_HandleCreated);
			m_combo.SizeChanged += new EventHandler(m_combo_SizeChanged);
			
			pnlHolder = new Panel();
			pnlHolder.BorderStyle = BorderStyle.FixedSingle ;
			pnlHolder.Dock = DockStyle.Fill;

			lblSizingGrip = new LabelEx();
			lblSizingGrip.Size = new Size( 9, 9 );
			// Placed from the panel's client size at construction; the bottom-right anchor keeps
			// it in the corner once the panel fills the form.
			lblSizingGrip.Location = new Point( pnlHolder.ClientSize.Width - lblSizingGrip.Width + 1, pnlHolder.ClientSize.Height - lblSizingGrip.Height + 1 );
			lblSizingGrip.BackColor = Color.Transparent;
			lblSizingGrip.Cursor = Cursors.SizeNWSE;
			lblSizingGrip.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			lblSizingGrip.MouseMove += new MouseEventHandler( SizingGripMouseMove );
			lblSizingGrip.MouseDown += new MouseEventHandler( SizingGripMouseDown );

			pnlHolder.Controls.Add( lblSizingGrip );
			Controls.Add( pnlHolder );
		}

		private void m_combo_HandleCreated(object sender, EventArgs e)
		{
			Control ctrl = (Control)sender;
			setSize(ctrl.Width, 50);
		}

		private void setSize(int tvWidth, int tvHeight)
		{
			// Needs DropDownControl assigned first. Example: font height 13 and host width 120
			// with a request of 80 by 50 give 120 by 104.
			int h = System.Math.Abs(DropDownControl.Font.Height);
			int w = System.Math.Max(tvWidth, m_combo.Width);
			int height = System.Math.Max(tvHeight, h*8);
			this.Size = new Size(w,height);
		}

		private void m_combo_SizeChanged(object sender, EventArgs e)
		{
			Control ctrl = (Control)sender;

			// Only while hidden: width follows the host, minimum height is 40, and the current
			// height is kept once a drop-down control exists, otherwise 50.
			if(sender!=null && !this.Visible)
			{
				this.MinimumSize = new Size(ctrl.Width, 40);

				int h = 50;
				if(this.DropDownControl!=null)
				{
					h = this.Height;
				}
				this.Size = new Size(ctrl.Width, h);
			}
		}

		public Control DropDownControl
		{
			get
			{
				return m_DropDownControl;
			}

			set
			{
				// A second assignment throws.
				if ( m_DropDownControl != null )
					throw new Exception( "Drop down control already installed!" );

				m_DropDownControl = value;

				m_DropDownControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				m_DropDownControl.Location = new Point(0,0);
				// Sized up to the grip's top-left so it does not cover the grip, then stretched by
				// its anchors.
				m_DropDownControl.Size = new Size(lblSizingGrip.Left, lblSizingGrip.Top);

				this.BackColor = m_DropDownControl.BackColor;
				
				pnlHolder.Controls.Add( m_DropDownControl );
			}
		}

		protected override void OnClosing( CancelEventArgs e )
		{
			e.Cancel = true;
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			if( e.Alt && Keys.F4 == e.KeyCode )
			{
				e.Handled = true;
				return;
			}

			base.OnKeyDown( e );
		}

		private void SizingGripMouseMove( object sender, MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Left )
			{
				// Example: form at x 100, cursor at 380, offset 5 gives width 285.
				int w = Cursor.Position.X - this.Location.X + DragOffset.X;
				int h = Cursor.Position.Y - this.Location.Y + DragOffset.Y;
				setSize(w,h);
			}
		}

		private void SizingGripMouseDown( object sender, MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Left )
			{
				int propX, propY;

				Point curPos = Cursor.Position;

				propX = System.Math.Abs(curPos.X - this.RectangleToScreen(this.ClientRectangle).Right);
				propY = System.Math.Abs(Cursor.Position.Y - this.RectangleToScreen(this.ClientRectangle).Bottom);
				
				DragOffset = new Point( propX, propY );
			}
		}

		internal void DoDropDown()
		{
			// Skipped when already shown, so repeated calls do not move an open drop-down; the
			// location is the host's screen position shifted down by its height.
			if (!this.Visible) {
				Rectangle rect = this.m_combo.RectangleToScreen(this.m_combo.ClientRectangle);
				this.Location = new Point(rect.X, rect.Y + this.m_combo.Height);
				this.Show();
				this.BringToFront();
			}
		}
	}
}

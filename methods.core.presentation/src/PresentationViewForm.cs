/*
 * Lays out a vertical stack of presentation controls inside a form and keeps vertical scrolling in
 * step with the content. A zero-sized marker control added in the constructor is placed below the
 * last real control plus the bottom margin, so its position stands for the content bottom.
 * AddControl stacks controls top to bottom and EndAdd finalizes the layout once. Load and resize
 * handlers rerun RecalcControlsLayout, which asks ILayoutItem controls for new heights at the
 * current width and shifts the controls below them. A single control that is not an ILayoutItem is
 * handled separately: it is stretched to the client area and scrolling is switched off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TorreNia.LanveMex.methods.core.presentation.script.controls;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	public class PresentationViewForm : PresentationViewFormBase
	{
      /// <summary>
      /// Standard Win32 message ids; WndProc reacts to the mouse-activation message.
      /// </summary>
      private const int WM_MOUSEACTIVATE = 0x0021;
      private const int WM_CHILDACTIVATE = 0x0022;
		private log4net.ILog m_log = log4net.LogManager.GetLogger(typeof(PresentationViewForm));

		public PresentationViewForm()
		{
         // Zero-sized marker that stays in Controls. PresentationControlsCount subtracts one for
         // it, and its Y position records where the content ends.
         m_InvisibleControl = new Control(string.Empty, 0, 0, 0, 0);
         m_InvisibleControl.Visible = true;
         this.Controls.Add(m_InvisibleControl);

			this.AutoScroll = false;
         this.Load += new System.EventHandler(this.PresentationViewForm_Load);
         // Both size events are hooked. When both fire for one resize, the second sees an
         // unchanged width and only refreshes scroll bar visibility.
         this.ClientSizeChanged += new EventHandler(PresentationViewForm_ClientSizeChanged);
         this.SizeChanged += new EventHandler(PresentationViewForm_SizeChanged);
		}

      #region Outer Methods
      private int PresentationControlsPadding{get{ return def_control_padding;}}
      private int TopMargin{get{ return def_top_margin;}}
      private int BottomMargin{get{ return def_bottom_margin;}}
      private int LeftMargin{get{ return def_left_margin;}}
      private int RightMargin{get{ return def_right_margin;}}

      public void ShowView()
      {
         this.Show();
      }

      public void ExpandViewSizeToParentSize(double size_factor)
      {
         // The negated comparisons also reject NaN. Example: factor 0.8 with a 1000x500 parent
         // client area gives an offset factor of 0.1, location (100, 50) and size (800, 400),
         // which centers the form. Parent must be set, or reading its ClientSize throws
         // NullReferenceException.
         if (!(size_factor > 0) || !(size_factor <= 1))
         {
            throw new ArgumentException("must be in the interval of (0; 1]", "factor");
         }
         Size parentSize = this.Parent.ClientSize;
         int parentWidth = parentSize.Width;
         int parentHeight = parentSize.Height;
         double newLocFactor = ((1.0 - size_factor) / 2);

         this.Location = new System.Drawing.Point((int)(((double)parentWidth) * newLocFactor), (int)(((double)parentHeight) * newLocFactor));
         this.Size = new Size((int)(((double)parentWidth) * size_factor), (int)(((double)parentHeight) * size_factor));
      }
      #endregion
      #region Event Handlers
      private void PresentationViewForm_Load(object sender, EventArgs e)
      {
         // The marker is placed before the relayout so that RecalcControlsLayout shifts it with
         // the controls above it.
         this.RelocateLowerMarginControlIfNeeded();
         this.RecalcControlsLayout();
         // A lone plain control fills the client area minus the margins and keeps the location
         // that AddControl gave it.
         if (this.PresentationControlsCount == 1 && !(this.FirstPresentationControl is ILayoutItem))
         {
            this.FirstPresentationControl.Size = ClientSizeWithoutMargins;
         }
         else
         {
            if (this.Parent != null)
            {
               // The outer height minus the client height covers the title bar and borders.
               // Example: a marker at Y 300 with caption_h 30 gives 334, which is kept unless the
               // parent's client height is smaller.
               int caption_h = (this.Size.Height - this.ClientRectangle.Height);
               this.Height = Math.Min(
                  this.Parent.ClientRectangle.Height,
                  m_InvisibleControl.Location.Y + caption_h + 4);
            }
         }
      }

      private void PresentationViewForm_ClientSizeChanged(object sender, EventArgs e)
      {
         if (this.PresentationControlsCount == 1 && !(this.FirstPresentationControl is ILayoutItem))
         {
            this.FirstPresentationControl.Size = ClientSizeWithoutMargins;
            // Moving the marker to the origin keeps it from extending the content, and scrolling
            // is switched off because the stretched control fits.
            this.m_InvisibleControl.Location = new Point(0, 0);
            this.VerticalScroll.Visible = false;
            this.VerticalScroll.Enabled = false;
         }
         else
         {
            ProcessClientSizeChangeForLayoutItems();
         }
      }

      private void PresentationViewForm_SizeChanged(object sender, EventArgs e)
      {
         ProcessClientSizeChangeForLayoutItems();
      }

      private void ProcessClientSizeChangeForLayoutItems()
      {
         // ILayoutItem heights depend on width, so only a width change reruns the layout. A
         // height-only change just re-checks the scroll bar against the marker's bottom. OldWidth
         // starts at 0, so the first nonzero width counts as a change.
         bool recalc_needed = false;
         //only when width changes, layout changes
         if (this.OldWidth != this.ClientSize.Width)
         {
            this.OldWidth = this.ClientSize.Width;
            recalc_needed = true;
         }
         if (recalc_needed)
         {
            this.RecalcControlsLayout();
         }
         else
         {
            this.UpdateScrollBars(this.m_InvisibleControl.Bottom);
         }
      }
      #endregion
      
      private Size ClientSizeWithoutMargins
      {
         get
         {
            int w = this.ClientSize.Width - LeftMargin - RightMargin;
            int h = this.ClientSize.Height - TopMargin - BottomMargin;
            // Both dimensions are clamped at zero. Example: a 100x10 client area gives width 84
            // and height max(0, -6) = 0.
            return new Size(Math.Max(0, w), Math.Max(0, h));
         }
      }
      #region RecalcLayouts
      private int CompareControlsByLocationY(Control c1, Control c2)
      {
         return c1.Location.Y.CompareTo(c2.Location.Y);
      }
      private void RecalcControlsLayout()
      {
         int delta_y = 0;
         int h = 0;
         int old_h = 0;
         int w = this.ClientSizeWithoutMargins.Width;
         int last_control_bottom = 0;
         List<Control> controls = new List<Control>();
         foreach (Control ctrl in this.Controls)
         {
            controls.Add(ctrl);
         }
         // Sorting by Y processes each control after every control above it, so the accumulated
         // delta_y is applied to it before its own height changes.
         controls.Sort(CompareControlsByLocationY);
         foreach (Control ctrl in controls)
         {
            // The marker is in Controls too and is shifted like any other control. Example: a top
            // layout item that grows from 100 to 150 makes delta_y 50, so a control at Y 120 moves
            // to 170.
            ctrl.Location = new Point(ctrl.Location.X, ctrl.Location.Y + delta_y);
            ILayoutItem items = ctrl as ILayoutItem;
            if (items != null)
            {
               old_h = ctrl.Height;
               // Items receive the content width and return the height they need, cast to int.
               h = (Int32)items.UpdateAndRecalcLayout(w);
               delta_y += h - old_h;
               ctrl.Size = new Size(ctrl.Width, h);
            }
            // After the loop this holds the bottom of the last control in sorted order.
            last_control_bottom = ctrl.Bottom;
         }
         this.UpdateScrollBars(last_control_bottom);
      }
      private bool UpdateScrollBars(int last_control_bottom)
      {
         // The scroll bar is shown only when the content extends past the client height; the
         // method returns the resulting visibility.
         if (this.ClientRectangle.Height < last_control_bottom)
         {
            this.VerticalScroll.Visible = true;
         }
         else
         {
            this.VerticalScroll.Visible = false;
         }
         return this.VerticalScroll.Visible;
      }
      #endregion
      protected override void WndProc(ref System.Windows.Forms.Message m)
      {
         // The base handler runs first. Only a Tag that holds a PresentationTreeNode triggers the
         // node notification and MouseActivated; any other Tag adds nothing.
         base.WndProc(ref m);
         switch (m.Msg)
         {
            case WM_MOUSEACTIVATE:
               PresentationTreeNode tag = this.Tag as PresentationTreeNode;
               if (tag != null)
               {
                  tag.ViewActivatedByMouse();
                  if (MouseActivatedHandler != null)
                  {
                     MouseActivatedHandler(this, new EventArgs());

                  }
               }
               break;
         }
      }
      #region MouseActivated event
      private System.EventHandler MouseActivatedHandler;
      public event System.EventHandler MouseActivated
      {
         // The accessors lock on the instance, so concurrent subscribe and unsubscribe calls
         // serialize. WndProc reads the delegate field without that lock.
         [MethodImpl(MethodImplOptions.Synchronized)]
         add
         {
            MouseActivatedHandler += value;
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            MouseActivatedHandler -= value;
         }
      }
      #endregion
      
      #region Inner Methods
      private void RelocateLowerMarginControl()
      {
         // The marker goes to X 0, BottomMargin below the lowest bottom edge of the other
         // controls. Example: bottoms of 120 and 250 give marker Y 258; with no other controls,
         // maxBottom stays 0 and the marker lands at 8.
         if (Controls.Count > 0)
         {
            int maxBottom = 0;
            foreach (Control c in Controls)
            {
               if (!c.Equals(m_InvisibleControl))
               {
                  if (c.Bounds.Bottom > maxBottom)
                     maxBottom = c.Bounds.Bottom;
               }
            }
            m_InvisibleControl.Location = new System.Drawing.Point(0, maxBottom + BottomMargin);
         }
      }

      public void EndAdd()
      {
         if (m_EndAdd)
         {
            return;//avoid double end adding
         }
         m_EndAdd = true;

         this.RelocateLowerMarginControlIfNeeded();

         // For a lone plain control, the client height shrinks to its bottom edge plus one pixel
         // and both scroll bars are switched off.
         if (this.PresentationControlsCount == 1 && !(this.FirstPresentationControl is ILayoutItem))
         {
            this.ClientSize = new Size(this.ClientSize.Width, this.FirstPresentationControl.Bottom + 1);
            this.AutoScroll = false;
            this.VerticalScroll.Visible = false;
            this.VerticalScroll.Enabled = false;
            this.HorizontalScroll.Visible = false;
            this.HorizontalScroll.Enabled = false;
         }
         // This runs in both cases, so scroll bar visibility is still re-evaluated for a lone
         // control.
         this.RecalcControlsLayout();
      }

      private void RelocateLowerMarginControlIfNeeded()
      {
         // && binds tighter than ||, so relocation happens for two or more controls or for a
         // single ILayoutItem. A lone plain control is stretched instead, and the marker stays
         // where it was.
         if (this.PresentationControlsCount > 1 || this.PresentationControlsCount == 1 && this.FirstPresentationControl is ILayoutItem)
         {
            RelocateLowerMarginControl();
         }
      }

      private Control FirstPresentationControl
      {
         get
         {
            // Returns the first non-marker entry in collection order, or null when only the marker
            // is present.
            if (Controls.Count > 0)
            {
               foreach (Control c in Controls)
               {
                  if (c != this.m_InvisibleControl)
                  {
                     return c;
                  }
               }
            }
            return null;
         }
      }

      private int GetNewControlVerticalPosition(int height)
      {         
         // The height argument does not affect the result; new controls always go at the current
         // stacked total.
         return this.TotalHeight;
      }

      private int TotalHeight
      {
         get
         {
            // Sums heights plus padding without reading actual positions. Example: controls 100
            // and 50 high give 8 + 110 + 60 = 178.
            int total_h = TopMargin;
            foreach (Control c in Controls)
            {
               if (c != m_InvisibleControl)
               {
                  total_h += c.Height + PresentationControlsPadding;
               }
            }
            return total_h;
         }
      }

      public void AddControl(Control ctrl)
      {
         // The position is computed before Add, so the new control is not yet counted in
         // TotalHeight.
         ctrl.Location = new Point(LeftMargin, this.GetNewControlVerticalPosition(ctrl.Height));
         ctrl.Width = ClientSizeWithoutMargins.Width;
         // Left and right anchoring lets the control follow later width changes of the form.
         ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         this.Controls.Add(ctrl);
      }

      public int PresentationAreaWidth
      {
         get
         {
            // Unlike ClientSizeWithoutMargins, this value is not clamped and can be negative on a
            // narrow form.
            return ClientSize.Width - LeftMargin - RightMargin;
         }
      }
      public int PresentationControlsCount
      {
         get
         {
            // Returns 0 only before the constructor assigns the marker. After that, one is
            // subtracted for the marker, which assumes it is still in Controls.
            if (m_InvisibleControl == null)
            {
               return 0;
            }
            return Controls.Count - 1;
         }
      }

      #endregion

      #region fields
      private static readonly int def_control_padding = 10;
      private static readonly int def_top_margin = 8;
      private static readonly int def_right_margin = 8;
      private static readonly int def_left_margin = 8;
      private static readonly int def_bottom_margin = 8;
      /// <summary>
      /// Last client width that the layout was computed for.
      /// </summary>
      private double OldWidth = 0;
      /// <summary>
      /// Set once by EndAdd and never reset.
      /// </summary>
      private bool m_EndAdd = false;
      private System.Windows.Forms.Control m_InvisibleControl = null;
      #endregion
   }
}

/*
 * A combo-style control that paints a textbox-like frame and holds a borderless text box plus a
 * drop-down button. A subclass supplies the content through DropDownControl, and a drop-down form
 * hosts it. Clicking the button toggles that form, raising OnDropDown before it is shown. When the
 * hosted control loses focus, the form hides unless the cursor is over the button. Child layout is
 * recomputed on handle creation, on every Layout event and on system colour changes, using padding
 * from the visual style content margins or a 2-pixel fallback. The cached renderers are static and
 * shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using TorreNia.LanveMex.common.gui.forms.dialogs;
using TorreNia.LanveMex.common.gui.utils;
using System.Security;

namespace TorreNia.LanveMex.common.gui.controls
{
    public abstract class ComboControlBase : Control
    {
        #region VisualStyles
        /// <summary>
        /// Shared by every instance; InitVisualStyleRenderers sets it so the renderers are built
        /// once, and clears it when visual styles stop being supported.
        /// </summary>
        private static Boolean VisualStyleRenderersInitialized = false;
        private static VisualStyleRenderer background_disabled;
        private static VisualStyleRenderer background_normal;
        private static VisualStyleRenderer background_focused;
        #endregion VisualStyles

        /// <summary>
        /// Sits at the right edge, and its Click toggles the drop-down form.
        /// </summary>
        private ComboControlBase_DropDownButton btnSelect;
        /// <summary>
        /// Created with this control passed in; it owns the control assigned through
        /// DropDownControl.
        /// </summary>
        private ComboControlBase_DropDownForm frmTreeView;

        private TextBoxEx tbSelectedValue;

        public ComboControlBase()
        {
            //
            // Init event handlers
            //
            HandleCreated += delegate(object sender, EventArgs e)
                {
                    // Width, Height and padding are final only once the handle exists, so the
                    // children are placed again at that point.
                    this.UpdateLayout();
                };
            Layout += new LayoutEventHandler(ComboBoxTree_Layout);

            //
            // Init controls
            //

            //make sure the control is going to be painted all in one swoop
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // Without ResizeRedraw, a resize would repaint only the newly exposed strip and leave
            // the old border lines inside the control.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);


            //
            // TextBoxSelectedValue
            //
            tbSelectedValue = new TextBoxEx();
            // OnPaint draws the border around the whole control, so the inner text box must not
            // draw its own.
            tbSelectedValue.BorderStyle = BorderStyle.None;
            // Caps the text box at the size of the primary screen's working area.
            tbSelectedValue.MaximumSize = new Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Height);

            //
            // buttonSelect
            //
            btnSelect = new ComboControlBase_DropDownButton();
            btnSelect.Click += new EventHandler(ToggleDropDownControl);
            btnSelect.FlatStyle = FlatStyle.Flat;

            //
            // Controls
            //
            Controls.AddRange(new Control[] { btnSelect, tbSelectedValue });

            //
            // ComboBoxTree
            //
            frmTreeView = new ComboControlBase_DropDownForm(this);

            // A theme or colour change can alter the content margins that GetPadding returns, so
            // the layout is redone.
            this.SystemColorsChanged += new EventHandler(delegate
            {
                UpdateLayout();
            });
        }

        protected Control DropDownControl
        {
            get
            {
                return frmTreeView.DropDownControl;
            }
            set
            {
                // A LostFocus handler is added on every assignment, so assigning the same control
                // twice attaches two handlers. A null value is stored first and then throws when
                // the handler is attached.
                frmTreeView.DropDownControl = value;
                value.LostFocus += new EventHandler(TreeViewLostFocus);
            }
        }

        //
        // Drawing
        //

        private static void InitVisualStyleRenderers()
        {
            //VisualStyleRenderers
            if (VisualStyleRenderer.IsSupported)
            {
                // Renderers are created only on the first call while styles are supported. The
                // else branch resets the flag so they are rebuilt if styles return later.
                if (!VisualStyleRenderersInitialized)
                {
                    //We only need the three below
                    background_disabled = new VisualStyleRenderer(
                        VisualStyleElement.TextBox.TextEdit.Disabled);
                    background_normal = new VisualStyleRenderer(
                        VisualStyleElement.TextBox.TextEdit.Normal);
                    background_focused = new VisualStyleRenderer(
                        VisualStyleElement.TextBox.TextEdit.Focused);
                    VisualStyleRenderersInitialized = true;
                }
            }
            else        //reset so we can't paint VisualStyles
            {
                background_disabled =
                background_focused =
                background_normal = null;
                VisualStyleRenderersInitialized = false;
            }
        }

        //
        // The way this control works in terms of borders is as follows:
        //
        // - 3 pixels between the selectedvalue textbox and the select button;
        //
        // - if the TextBoxRenderer is supported, a themed textbox border is
        // painted, so the textbox won't paint its own border;
        //
        // - otherwise a sunken 3D border is drawn and the inner area is filled;
        //

        protected override void OnPaint(PaintEventArgs e)
        {
            // Covers the full client area. The border goes on its edges, and UpdateLayout keeps
            // the children inside the padding.
            Rectangle rect = 
                new Rectangle(
                    0, 
                    0, 
                    this.Width, 
                    this.Height);

            //make sure visual style renderers are initialized
            InitVisualStyleRenderers();

            //
            // Inner/outer border
            //
            if (TextBoxRenderer.IsSupported)
            {
                //
                // paint a themed textbox border
                //
                if (!this.Enabled)
                {
                    // Disabled and unfocused both use the Normal state, so focus is the only thing
                    // that changes the themed look.
                    TextBoxRenderer.DrawTextBox(
                        e.Graphics,
                        rect,
                        TextBoxState.Normal);
                }
                else
                    if (Focused)
                    {
                        TextBoxRenderer.DrawTextBox(
                            e.Graphics,
                            rect,
                            TextBoxState.Selected);
                    }
                    else
                    {
                        TextBoxRenderer.DrawTextBox(
                            e.Graphics,
                            rect,
                            TextBoxState.Normal);
                    }
            }
            else
            {
                // 
                // draw the sunken border ourselves
                // 

                ControlPaint.DrawBorder3D(
                    e.Graphics, 
                    rect, 
                    Border3DStyle.Sunken);

                // The fill stays inside the 3D border. For example, 100x21 with a padding of 2
                // fills 96x17 starting at (2,2).
                Padding p = GetPadding();

                Rectangle rect2 =
                    new Rectangle(
                        rect.Left + p.Left,
                        rect.Top + p.Top,
                        rect.Width - p.Left - p.Right,
                        rect.Height - p.Top - p.Bottom);

                // The disabled fill uses the system control colour and the enabled fill the window
                // colour, like a standard text box.
                if (!Enabled)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Control, rect2);
                }
                else
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, rect2);
                }
            }
        }

        protected TextBox TextBoxSelectedValue
        {
            get
            {
                return tbSelectedValue;
            }
        }

        /// <summary>
        /// Handlers of OnDropDown run before DoDropDown, so they can fill or adjust the hosted
        /// control before it appears.
        /// </summary>
        protected void ToggleDropDownControl(Object sender, EventArgs e)
        {
            if (!frmTreeView.Visible)
            {
                if (OnDropDown != null)
                {
                    OnDropDown(this);
                }

                frmTreeView.DoDropDown();
            } 
            else
            {
                frmTreeView.Hide();
            }
        }

        private void TreeViewLostFocus(Object sender, EventArgs e)
        {
            // Clicking the button also takes focus from the hosted control. Hiding here would let
            // the button's click reopen the form, so the hide is left to the toggle in that case.
            if (!btnSelect.RectangleToScreen(btnSelect.ClientRectangle).Contains(Cursor.Position))
            {
                frmTreeView.Hide();
            }
        }

        /// <summary>
        /// Raised only when the form is about to be shown, never on close.
        /// </summary>
        public delegate void DropDown(object sender);
        public event DropDown OnDropDown;

        #region Nested TextBox

        private class TextBoxEx : TextBox
        {

            public TextBoxEx()
            {
            }
        }

        #endregion Nested TextBox

        #region Layout

        private void ComboBoxTree_Layout(object sender, LayoutEventArgs e)
        {
            UpdateLayout();
        }

        private void UpdateLayout()
        {
            // The button takes the full inner height at the right edge, and the text box fills the
            // rest, ending 3 pixels before the button.
            int buttonWidth = btnSelect.GetPreferredWidth();
            int hSpace = 3;
            Padding p = this.GetPadding();

            // The text box keeps an inset of at least 3 pixels even when the padding is smaller,
            // while the button uses the raw padding. For example, Width 120, Height 24, padding 1
            // and button width 17 give a 17x22 button at (102,1) and an 18-high text box at (3,3)
            // with width 120-17-3-1-3=96.
            int left = Math.Max(3, p.Left);
            int top = Math.Max(3, p.Top);
            int bottom = Math.Max(3, p.Bottom);

            tbSelectedValue.Height = Height - top - bottom;

            btnSelect.Size =
                new Size(
                    buttonWidth,
                    this.Height - p.Top - p.Bottom);
            btnSelect.Location =
                new Point(
                    Width - buttonWidth - p.Right,
                    p.Top);

            tbSelectedValue.Location = new Point(left, top);
            tbSelectedValue.Width = this.Size.Width - btnSelect.Width - left - p.Right - hSpace;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Keeps the button in step before the base class raises EnabledChanged to subscribers.
            btnSelect.Enabled = this.Enabled;
            base.OnEnabledChanged(e);
        }

        //
        // If VisualStyles are enabled, the content margins of the
        // TextEdit.Normal element are used as our border (at least
        // 1 pixel on each side); otherwise a fixed 2-pixel border
        // is used as a fallback.
        //

        private Padding GetPadding()
        {
            if (VisualStyleRenderer.IsSupported)
            {
                // Each side is raised to at least 1 pixel, so a theme that reports zero margins
                // still leaves room for the border.
                Padding p = 
                    VisualStyleHelper.GetVisualContentMargins(
                        this, 
                        VisualStyleElement.TextBox.TextEdit.Normal);

                p.Left = Math.Max(1, p.Left);
                p.Top = Math.Max(1, p.Top);
                p.Right = Math.Max(1, p.Right);
                p.Bottom = Math.Max(1, p.Bottom);

                return p;
            }
            else
            {
                // Used when visual styles are unavailable, matching the 2-pixel sunken border that
                // OnPaint draws in that case.
                return new Padding(2);
            }
        }
        #endregion Layout
    }
}

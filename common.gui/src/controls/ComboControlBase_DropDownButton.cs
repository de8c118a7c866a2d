/*
 * Draws a borderless Button as a combo box drop-down arrow that follows hover, press and disabled
 * states. The instance field state holds the current PushButtonState: mouse and enable events
 * update it, and OnPaint reads it. OnPaint looks up a shared VisualStyleRenderer for that state
 * when visual styles are supported. Otherwise it draws the classic ControlPaint combo button,
 * using a ButtonState taken from a second shared table. Both tables live in static dictionaries
 * built by the static constructor. Exceptions thrown while painting are logged at Debug level and
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace TorreNia.LanveMex.common.gui.controls
{
    class ComboControlBase_DropDownButton : Button
    {
        public ComboControlBase_DropDownButton()
        {
            // Sets the starting state through the helper so it respects Enabled.
            this.SetStateIfNotDisabled(PushButtonState.Normal);

            //these settings draw the button without borders.
            this.SetStyle(ControlStyles.UserPaint, true);
            // Together with UserPaint, these two styles make OnPaint draw every pixel in a single
            // buffered pass with no separate background erase.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        static ComboControlBase_DropDownButton()
        {
            // Leaves the renderer table null when visual styles are unsupported when the type
            // loads.
            InitVisualStyleElements();
            // The classic fallback has no hover or default look, so Hot and Default both map to
            // ButtonState.Normal.
            states = new Dictionary<PushButtonState, ButtonState>();
            states.Add(PushButtonState.Default,  ButtonState.Normal);
            states.Add(PushButtonState.Disabled, ButtonState.Inactive);
            states.Add(PushButtonState.Hot,      ButtonState.Normal);
            states.Add(PushButtonState.Normal,   ButtonState.Normal);
            states.Add(PushButtonState.Pressed,  ButtonState.Pushed);
        }

        private static void InitVisualStyleElements()
        {
            // The null check makes repeat calls do nothing once the table exists.
            if (elements == null && VisualStyleRenderer.IsSupported)
            {
                elements = new Dictionary<PushButtonState, VisualStyleRenderer>();
                elements.Add(PushButtonState.Default,  new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Normal  ));
                elements.Add(PushButtonState.Disabled, new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Disabled));
                elements.Add(PushButtonState.Hot,      new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Hot     ));
                elements.Add(PushButtonState.Normal,   new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Normal  ));
                elements.Add(PushButtonState.Pressed,  new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Pressed ));
            }
        }
        
        /// <summary>
        /// Returns a fixed 17 pixels for the host's layout.
        /// </summary>
        public int GetPreferredWidth()
        {
            //Height is not needed because of Dock == DockStyle.Fill.
            return 17;
        }

        /// <summary>
        /// Forced to Disabled whenever Enabled is false; both static tables hold an entry for every
        /// value it can take.
        /// </summary>
        PushButtonState state = PushButtonState.Normal;

        /// <summary>
        /// One renderer per state, shared by all instances.
        /// </summary>
        private static Dictionary<PushButtonState, VisualStyleRenderer> elements;
        private static Dictionary<PushButtonState, ButtonState> states;

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Re-checks Enabled before the lookup, so a disabled button always paints its
                // Disabled look.
                this.SetStateIfNotDisabled(state);
                if (VisualStyleRenderer.IsSupported)
                {
                    // Builds the renderer table here if visual styles became available after the
                    // static constructor ran.
                    InitVisualStyleElements();
                    VisualStyleRenderer renderer = elements[state];
                    renderer.DrawBackground(e.Graphics, new Rectangle(0, 0, Width, Height));
                }
                else
                {
                    // Classic drawing, used when visual styles are unavailable.
                    ControlPaint.DrawComboButton(e.Graphics, 0, 0, Width, Height, states[state]);
                }
            }
            catch (Exception x)
            {
                // Failures are only logged, so a failed draw leaves the area unpainted instead of
                // raising an exception from the paint handler.
                log4net.LogManager.GetLogger(typeof(ComboControlBase_DropDownButton)).Debug(x);
            }
        }

        /// <summary>
        /// Disabled overrides any requested state; for example, a mouse entering a disabled button
        /// leaves it Disabled rather than Hot.
        /// </summary>
        private void SetStateIfNotDisabled(PushButtonState newState)
        {
            if (!Enabled)
            {
                state = PushButtonState.Disabled;
            }
            else
            {
                state = newState;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            SetStateIfNotDisabled(PushButtonState.Hot);
            // Repaints so the hover look shows at once.
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetStateIfNotDisabled(PushButtonState.Normal);
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            SetStateIfNotDisabled(PushButtonState.Pressed);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            SetStateIfNotDisabled(PushButtonState.Normal);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// On re-enable this always returns to Normal, dropping any Hot or Pressed state held
        /// before.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (!Enabled)
            {
                state = PushButtonState.Disabled;
            }
            else
            {
                state = PushButtonState.Normal;
            }
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.gui.utils
{
    /// <summary>
    /// Helpers for sizing, finding and redrawing controls.
    /// </summary>
    public static class ControlHelper
    {
        /// <summary>
        /// A combo box gets a drop-down wide enough for its longest item; another control takes its
        /// preferred size.
        /// </summary>
        public static void SetAutoSize(Control control)
        {
            ComboBox combo = control as ComboBox;
            if (combo == null)
            {
                control.Size = control.GetPreferredSize(Size.Empty);
                return;
            }
            int width = combo.Width;
            foreach (object item in combo.Items)
            {
                width = Math.Max(width, MeasureString(combo, combo.GetItemText(item)) + SystemInformation.VerticalScrollBarWidth);
            }
            combo.DropDownWidth = width;
        }

        /// <summary>
        /// Returns the font, or a smaller one of its family, with which the text fits into width x
        /// height; the size never exceeds maxEmSize.
        /// </summary>
        public static Font UpdateFontSizeIfNeeded(Graphics g, string text, float width, float height, Font font,
            float maxEmSize, StringFormat format)
        {
            float size = maxEmSize;
            while (size > 1f)
            {
                using (Font trial = new Font(font.FontFamily, size, font.Style))
                {
                    if (g.MeasureString(text, trial, (int)width, format).Height <= height)
                    {
                        break;
                    }
                }
                size -= 0.5f;
            }
            if (size == font.Size)
            {
                return font;
            }
            return new Font(font.FontFamily, size, font.Style);
        }

        /// <summary>
        /// First control whose Tag is the given string; with recursive set, child controls are
        /// searched too.
        /// </summary>
        public static Control FindControlByTag(string tag, Control.ControlCollection controls, bool recursive)
        {
            foreach (Control control in controls)
            {
                if (tag.Equals(control.Tag as string))
                {
                    return control;
                }
                if (recursive)
                {
                    Control found = FindControlByTag(tag, control.Controls, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Width in pixels of the text in the control's font.
        /// </summary>
        public static int MeasureString(Control control, string text)
        {
            return TextRenderer.MeasureText(text, control.Font).Width;
        }

        public static TabPage GetParentTabPage(Control control)
        {
            Control parent = control.Parent;
            while (parent != null && !(parent is TabPage))
            {
                parent = parent.Parent;
            }
            return (TabPage)parent;
        }

        public static void UpdateAndImmediatelyRedrawControl(Control control)
        {
            control.Invalidate(true);
            control.Update();
        }
    }
}

/*
 * Shows a radio button for every FontSizeClass value in a flow panel, each button's font sized by
 * FontSizeHelper.GetFontSize, and maps between the checked button and a class through a shared
 * index: SizeClasses[i] belongs to m_Buttons[i].
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.common.gui.fonts;

namespace TorreNia.LanveMex.common.gui.controls
{
    /// <summary>
    /// One radio button per font size class, each written in the size it stands for.
    /// </summary>
    public class FontSizeSelectionControl : UserControl
    {
        /// <summary>
        /// Enum.GetValues returns the values sorted by their underlying number, so index 0, which
        /// is checked at start, is the lowest class.
        /// </summary>
        private static readonly FontSizeClass[] SizeClasses = (FontSizeClass[])Enum.GetValues(typeof(FontSizeClass));
        private RadioButton[] m_Buttons = new RadioButton[SizeClasses.Length];

        public FontSizeSelectionControl()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.Dock = DockStyle.Fill;
            for (int i = 0; i < SizeClasses.Length; i++)
            {
                m_Buttons[i] = new RadioButton();
                m_Buttons[i].AutoSize = true;
                m_Buttons[i].Text = SizeClasses[i].ToString();
                m_Buttons[i].Font = new Font(Font.FontFamily, FontSizeHelper.GetFontSize(SizeClasses[i]));
                panel.Controls.Add(m_Buttons[i]);
            }
            Controls.Add(panel);
            m_Buttons[0].Checked = true;
        }

        public FontSizeClass SelectedFontSizeClass
        {
            get
            {
                for (int i = 0; i < SizeClasses.Length; i++)
                {
                    if (m_Buttons[i].Checked)
                    {
                        return SizeClasses[i];
                    }
                }
                return FontSizeClass.Normal;
            }
            set
            {
                // A value not in the enum gives index -1 and the array access throws
                // IndexOutOfRangeException; checking one button unchecks the others in the panel.
                m_Buttons[Array.IndexOf(SizeClasses, value)].Checked = true;
            }
        }
    }
}

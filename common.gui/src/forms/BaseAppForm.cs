using System;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.common.gui.forms
{
    /// <summary>
    /// Base of the program's forms: a form takes the program font size chosen in the settings
    /// (ConfigManager.DefaultProgramFontSize) when it loads.
    /// </summary>
    public class BaseAppForm : Form
    {
        protected override void OnLoad(EventArgs e)
        {
            float size = ConfigManager.DefaultProgramFontSize;
            if (size > 0 && size != Font.Size)
            {
                Font = new Font(Font.FontFamily, size, Font.Style);
            }
            base.OnLoad(e);
        }
    }
}

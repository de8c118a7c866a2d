namespace TorreNia.LanveMex.methods.core.settings
{
    using System.Windows.Forms;

    /// <summary>
    /// Group box of the settings pages that holds one group of radio buttons.
    /// </summary>
    public class RadioButtonGroupBox : GroupBox
    {
    }
}

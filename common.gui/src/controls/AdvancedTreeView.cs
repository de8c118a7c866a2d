using System.Windows.Forms;
namespace TorreNia.LanveMex.common.gui.controls
{
    /// <summary>
    /// Callback with no arguments, used to signal a node selection.
    /// </summary>
    public delegate void NodeSelectEventHandler();
}

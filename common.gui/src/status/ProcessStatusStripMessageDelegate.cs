/*
 * Delegate type for a handler that takes one StatusStripMessage.
 */
namespace TorreNia.LanveMex.common.gui.status
{
    public delegate void ProcessStatusBarMessageDelegate(StatusStripMessage message);
}

/*
 * Contract for a status indicator that accepts StatusStripMessage objects.
 */
namespace TorreNia.LanveMex.common.gui.status
{
    public interface IAdvancedStatusIndicator
    {
        void AddMessage(StatusStripMessage message);
    }
}

/*
 * Single-method factory contract that returns an IManager.
 */
namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    public interface IManagerFactory
    {
        IManager GetManager();
    }
}

/*
 * Supplies a test's physio GUI as a Windows Forms control.
 */
namespace TorreNia.LanveMex.methods.core.test
{
    using System.Windows.Forms;

    public interface IPhysioGui
    {
        Control Control { get; }
    }
}

/*
 * Portrait or landscape page layout, as used by IReportPage.Orientation.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    public enum PageOrientation {Portrait, Landscape}
}

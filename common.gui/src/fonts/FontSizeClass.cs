/*
 * Four font size classes, from Normal up to Giant.
 */
namespace TorreNia.LanveMex.common.gui.fonts
{
    public enum FontSizeClass
    {
        Normal,
        Medium,
        Large, 
        Giant
    }
}

/*
 * How a picture fits its box: as it is, or stretched.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    public enum PictureSizeMode{ Normal, Stretch }
}

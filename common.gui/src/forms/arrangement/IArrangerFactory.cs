/*
 * Supplies the tile and cascade arrangers as IArranger instances.
 */
namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    public interface IArrangerFactory
    {
        IArranger TileArranger();
        IArranger CascadeArranger();
    }
}

/*
 * Stacks group members in one column, one row per object; for a count of 4 it reports 4 rows, 1
 * column and 1 column in the last row.
 */
namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    /// <summary>
    /// Summary description for GroupHorizontalTileArranger.
    /// </summary>
    public class GroupHorizontalTileArranger : GroupTileArranger
    {
        protected override void GetClientRegion(int count, out int rows, out int columns, out int lastRowColumns)
        {
            rows = count;
            columns = 1;
            lastRowColumns = 1;
        }

        public GroupHorizontalTileArranger()
        {
        }
    }
}

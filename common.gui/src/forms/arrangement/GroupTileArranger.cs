using System;
using System.Collections.Generic;
using System.Drawing;

namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    /// <summary>
    /// Tiles the available objects in rows and columns over the client rectangle; the context (a
    /// group's main form), when given, takes the first tile. The last row may hold fewer objects,
    /// which then share its width.
    /// </summary>
    public class GroupTileArranger : IArranger
    {
        public GroupTileArranger()
        {
        }

        public virtual void Arrange(IArrangable[] objects, Rectangle clientRect, object context)
        {
            List<IArrangable> tiles = new List<IArrangable>(objects.Length + 1);
            if (context != null)
            {
                tiles.Add((IArrangable)context);
            }
            foreach (IArrangable item in objects)
            {
                if (item.IsAvailable())
                {
                    tiles.Add(item);
                }
            }
            if (tiles.Count == 0)
            {
                return;
            }
            int rows, columns, lastRowColumns;
            GetClientRegion(tiles.Count, out rows, out columns, out lastRowColumns);
            int height = clientRect.Height / rows;
            for (int i = 0; i < tiles.Count; i++)
            {
                int row = i / columns;
                int column = i % columns;
                int width = clientRect.Width / (row == rows - 1 ? lastRowColumns : columns);
                tiles[i].Arrange(new Rectangle(clientRect.X + column * width, clientRect.Y + row * height, width, height), this);
            }
        }

        /// <summary>
        /// A near-square grid: 5 objects give 2 rows of 3 columns with 2 in the last row.
        /// </summary>
        protected virtual void GetClientRegion(int count, out int rows, out int columns, out int lastRowColumns)
        {
            columns = (int)Math.Ceiling(Math.Sqrt(count));
            rows = (count + columns - 1) / columns;
            lastRowColumns = count - (rows - 1) * columns;
        }
    }
}

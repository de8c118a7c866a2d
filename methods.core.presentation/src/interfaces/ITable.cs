/*
 * Script contract for a table element. It exposes the grid size, single cells, ranges and merged
 * ranges by two corners, whole rows and columns, how many leading rows and columns are headers
 * with their own font, default row height and column width, a text indexer and fit-to-size
 * helpers. Most members take their script help text from the strings resource by key instead of
 * inline text.
 */
using TorreNia.LanveMex.script;
using System.Drawing;


namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Интерфейс типа таблицы
    public interface ITable: IVisualElement
    {
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"GetsOrSetsNumberOfRowsInTable")]
        int RowCount { get; set; }
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"GetsOrSetsNumberOfColumnsInTable")]
        int ColCount { get; set; }
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"ReturnsCellFromTheTableIndicesAreZeroBased")]
        ICell GetCell(int row, int col);
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"ReturnsCellRangeFromTheTableIndicesAreZeroBased")]
        ICell GetRange(int row1, int col1, int row2, int col2);
        /// <summary>
        /// Takes the same two corners as GetRange and also returns one ICell standing for the whole
        /// block.
        /// </summary>
        ICell GetMerge(int row1, int col1, int row2, int col2);
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"ReturnsRowFromTheTable")]
        IRow GetRow(int row);
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"ReturnsColumnFromTheTable")]
        ICol GetCol(int col);
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"NumberOfColumnHeaderRows")]
        int HeaderRows { get; set; }               // number of column header rows
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"NumberOfRowHeaderColumns")]
        int HeaderCols { get; set; }               // number of row header columns

        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"FontForHeaderCells")]
        Font HeaderFont { get; set; }              // font for header cells
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"FontForConventionalCells")]
        Font CellFont { get; set; }                // font for conventional cells

        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"DefaultRowsHeight")]
        float DefaultRowHeight { get; set; }      // default rows height
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"DefaultColumnsWidth")]
        float DefaultColWidth { get; set; }       // default columns width

        /// <summary>
        /// Reads or writes only a cell's text, in the same row-then-column order as GetCell.
        /// </summary>
        [ScriptComment(@"", @"TorreNia.LanveMex.methods.core.presentation.script.strings", @"ThisIndexerGetsOrSetsTextInTheSpecifiedCell")]
        string this[int row, int col] { get; set; }    // getter/setter for Text in cell[row,col]

        [ScriptComment(@"Автоподбор высоты строк под высоту всей таблицы. Возвращает новую высоту строки. Может увеличить высоту заголовка.")]
        float AutoFitRowsHeight();
        [ScriptComment(@"Автоподбор ширины столбцов под ширину всей таблицы. Возвращает новую ширину столбца.")]
        float AutoFitColsWidth();
        /// <summary>
        /// Unlike the two methods above, which fit rows or columns to the table's current size,
        /// this one fits rows to their contents; only with bResizeTable true is the returned value
        /// the table's new height.
        /// </summary>
        [ScriptComment(@"Автоподбор высоты строк под размер данных. Если bResizeTable = True - возвращает новую высоту таблицы. Может изменить высоту заголовка.")]
        float AutoFitRowsData(bool bResizeTable);

        /// <summary>
        /// Which column or columns take up a width change is set by the TableWidthResizeStyle
        /// value: Head, Tail or Ratio.
        /// </summary>
        [ScriptComment(@"Стиль поведения таблицы при изменении ее размера по горизонтали.")]
        TableWidthResizeStyle WidthResizeStyle { get; set; }
    }    
}

/*
 * A DataGrid text column that selects rows in place of editing cells. Its Edit override never
 * calls the base method, so no text box editor opens; a click instead moves the row selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.gui.controls
{
    public class DataGridNoActiveCellColumn : DataGridTextBoxColumn
    {
        int m_MinimumHeight = 16;

        public DataGridNoActiveCellColumn(int MinimumHeight)
        {
            m_MinimumHeight = MinimumHeight;
        }

        protected override int GetMinimumHeight()
        {
            return m_MinimumHeight;
        }

        int SelectedRow = -1;

        /// <summary>
        /// Unselects the previously remembered row only if it is still within source.Count,
        /// remembers rowNum, then selects it. A row of -1 selects nothing.
        /// </summary>
        protected override void Edit(System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            if (SelectedRow > -1 && SelectedRow < source.Count)
            {                
                DataGridTableStyle.DataGrid.UnSelect(SelectedRow);
            }
            SelectedRow = rowNum;
            if (SelectedRow > -1 && SelectedRow < source.Count)
            {
                DataGridTableStyle.DataGrid.Select(SelectedRow);
            }
        }
    }
}

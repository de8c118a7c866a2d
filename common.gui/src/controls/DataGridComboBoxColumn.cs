using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace TorreNia.LanveMex.common.gui.controls
{
    /// <summary>
    /// Summary description for DataGridComboBoxColumn.
    /// </summary>
    public class DataGridComboBoxColumn : DataGridColumnStyle
    {
        // Hosting objects
        protected bool inEdit;
        protected ComboBox combo;
        /// <summary>
        /// True when ValueMember is a primary key column of the DataTable; GetValueAsText then uses
        /// Rows.Find instead of scanning.
        /// </summary>
        protected bool usePrimaryKey;

        // Margin around the text in a cell
        protected int xMargin = 2;
        protected int yMargin = 1;

        /// <summary>
        /// Grid row highlighted while the column is read-only; -1 means none.
        /// </summary>
        protected int SelectedRow = -1;

        /// <summary>
        /// Creates a column that edits its values with a combo box bound to the given data source
        /// </summary>
        /// <param name="colName"></param>
        public DataGridComboBoxColumn(string colName, object dataSource, string displayMember, string valueMember, DataGrid dataGrid)
        {
            // The combo stays hidden until Edit places it over a cell; it lives in the grid's
            // controls so it draws above the cells.
            combo = new ComboBox();
            combo.Visible = false;
            combo.DataSource = dataSource;
            DataTable dt = dataSource as DataTable;
            // Only a DataTable source is checked for a key; any other source leaves usePrimaryKey
            // false.
            if (dt != null)
            {
                usePrimaryKey = false;
                DataColumn[] cols = dt.PrimaryKey;
                if (cols != null && cols.Length > 0)
                {
                    for (int i = 0; i < cols.Length; ++i)
                    {
                        if (cols[i].ColumnName.Equals(valueMember))
                        {
                            usePrimaryKey = true;
                            break;
                        }
                    }
                }
            }
            combo.DisplayMember = displayMember;
            combo.Enabled = !dataGrid.ReadOnly;
            combo.ValueMember = valueMember;
            // DropDownList limits entries to items of the data source, so only listed values can
            // be committed.
            combo.DropDownStyle = ComboBoxStyle.DropDownList;

            this.MappingName = colName;
            HeaderText = colName;
            ReadOnly = dataGrid.ReadOnly;

            TorreNia.LanveMex.common.gui.utils.ControlHelper.SetAutoSize(combo);

            dataGrid.Controls.Add(combo);
        }
        /// <summary>
        /// Abort party...
        /// </summary>
        /// <param name="rowNum"></param>
        protected override void Abort(int rowNum)
        {
            // Ends the edit without writing anything back.
            inEdit = false;
            combo.Hide();
        }

        /// <summary>
        /// Load a value into the column control
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            // With no edit in progress, nothing is written; the combo is hidden and success
            // reported.
            if (!inEdit)
            {
                combo.Hide();
                return true;
            }
            try
            {
                /// save data to the data source
                object selectedValue = combo.SelectedValue;
                if (NullText.Equals(selectedValue))
                    this.EnterNullValue();
                string val = GetText(this.GetColumnValueAtRow(dataSource, rowNum));
                // Writes only when the text differs, so an unchanged value does not modify the
                // row. The comparison is on ToString text and is case-sensitive; a null on either
                // side always writes.
                if ((selectedValue == null || val == null) || string.Compare(selectedValue.ToString(), val) != 0)
                {
                    SetColumnValueAtRow(dataSource, rowNum, selectedValue);
                }
            }
            catch
            {
                // Any failure during write-back reports false; the finally block still ends the
                // edit and hides the combo.
                return false;
            }
            finally
            {
                inEdit = false;
                combo.Hide();
            }
            return true;
        }
        /// <summary>
        /// Makes the combo box appear where the cell is...
        /// </summary>
        /// <param name="bounds"></param>
        protected void ShowComboBox(Rectangle bounds)
        {
            ///adjust the bounds to leave some space for margins
            bounds.Offset(xMargin, yMargin);
            // A 100x20 cell with margins 2 and 1 gives a combo offset by (2,1) and sized 96x19.
            bounds.Width -= xMargin * 2;
            bounds.Height -= yMargin;

            // and place it in position
            combo.Bounds = bounds;

            // set the combo box as visible
            combo.Visible = true;
        }
        /// <summary>
        /// Make the combo box ready for interaction...
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="bounds"></param>
        /// <param name="readOnly"></param>
        /// <param name="instantText"></param>
        /// <param name="cellIsVisible"></param>
        protected override void Edit(CurrencyManager source,
            int rowNum,
            System.Drawing.Rectangle bounds,
            bool readOnly,
            string instantText,
            bool cellIsVisible)
        {
            // Read-only cells get no combo; instead the grid selection moves from the previous row
            // to this one. Indices outside 0..Count-1 are skipped.
            if (readOnly || this.ReadOnly)
            {
                if (SelectedRow > -1 && SelectedRow < source.Count)
                {
                    this.DataGridTableStyle.DataGrid.UnSelect(SelectedRow);
                }
                SelectedRow = rowNum;
                if (SelectedRow > -1 && SelectedRow < source.Count)
                {
                    this.DataGridTableStyle.DataGrid.Select(SelectedRow);
                }
                return;
            }

            // Cleared before the visibility check, so an off-screen cell leaves the combo empty
            // and hidden.
            this.combo.Text = string.Empty;
            if (!cellIsVisible)
            {
                return;
            }
            ShowComboBox(bounds);
            // get the value from the data source and select it in the no-longer-hidden combo box
            object cellValue = GetColumnValueAtRow(source, rowNum);
            // For DBNull the selection is left as it stands after clearing the text.
            if (cellValue != System.DBNull.Value)
            {
                combo.SelectedValue = cellValue;
            }

            if (instantText != null)
            {
                /// if there is a text to be added to the combo box (for example, if the user 
                /// presses a character to enter inEdit mode, the character arrives instantText)
                /// then select this value, and set the selection start at the end of the text
                try
                {
                    // The typed character is tried as a value; any failure is ignored.
                    combo.SelectedValue = instantText;
                    int L = combo.Text.Length;
                    combo.Select(L, 0);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // if the inEdit session does not start with a character, then select the entire text
                combo.SelectAll();
            }

            // handle the rest of the stuff
            if (readOnly)
                return;

            // Only set here, so Commit writes back only after a visible, editable cell was shown.
            inEdit = true;
        }
        /// <summary>
        /// Get the minimum height of a row
        /// measured in pixels
        /// </summary>
        /// <returns></returns>
        protected override int GetMinimumHeight()
        {
            // Adds yMargin because ShowComboBox takes yMargin off the cell height.
            return combo.PreferredHeight + yMargin; // returns the height of the combobox
        }
        /// <summary>
        /// Get the preferred height of the row
        /// </summary>
        /// <param name="g"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        protected override int GetPreferredHeight(Graphics g, object val)
        {
            return FontHeight + yMargin;
        }
        /// <summary>
        /// Get the preferred size of a cell showing the given value
        /// </summary>
        /// <param name="g"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        protected override System.Drawing.Size GetPreferredSize(Graphics g, object val)
        {
            // Margins are added on both sides in width but only once in height, matching
            // ShowComboBox.
            Size stringSize = Size.Ceiling(g.MeasureString(GetText(val), DataGridTableStyle.DataGrid.Font));
            stringSize.Width += xMargin * 2;
            stringSize.Height += yMargin;
            return stringSize;
        }
        /// <summary>
        /// Paint a cell with left alignment
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        protected override void Paint(Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }
        /// <summary>
        /// Paint a cell with a specified alignment
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="alignToRight"></param>
        protected override void Paint(Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            int rowNum,
            bool alignToRight)
        {
            // This overload always paints with a red background and blue text.
            Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
        }

        /// <summary>
        /// Maps a stored value to its display text by comparing it as a string with ValueMember.
        /// Returns the input unchanged when no row matches or the source is neither a DataTable nor
        /// a DataView. Without a key the search is linear in the row count for every painted cell.
        /// </summary>
        protected virtual string GetValueAsText(object source, string obj)
        {
            DataTable dataTable = source as DataTable;
            if (dataTable != null)
            {
                if (!usePrimaryKey)
                {
                    DataColumnCollection cols = dataTable.Columns;
                    int valueColumn = cols.IndexOf(combo.ValueMember);
                    int displayColumn = cols.IndexOf(combo.DisplayMember);

                    foreach (DataRow row in dataTable.Rows)
                    {
                        if (obj.CompareTo(row[valueColumn].ToString()) == 0)
                        {
                            return row[displayColumn].ToString();
                        }
                    }
                }
                else
                {
                    DataRow row = dataTable.Rows.Find(obj);
                    if (row != null)
                    {
                        return row[combo.DisplayMember].ToString();
                    }
                }
            }
            else
            {
                DataView dataView = source as DataView;
                if (dataView != null)
                {
                    DataColumnCollection cols = dataView.Table.Columns;
                    int valueColumn = cols.IndexOf(combo.ValueMember);
                    int displayColumn = cols.IndexOf(combo.DisplayMember);
                    foreach (DataRowView row in dataView)
                    {
                        if (obj.CompareTo(row[valueColumn].ToString()) == 0)
                        {
                            return row[displayColumn].ToString();
                        }
                    }
                }
            }
            return obj;
        }

        public string GetValueAsText(string obj)
        {
            return GetValueAsText(combo.DataSource, obj);
        }
        /// <summary>
        /// Paint a cell with a text and a specific alignment
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="BackBrush"></param>
        /// <param name="ForeBrush"></param>
        /// <param name="alignToRight"></param>
        protected override void Paint(Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            int rowNum,
            Brush BackBrush,
            Brush ForeBrush,
            bool alignToRight)
        {
            string text = null;
            object val = GetColumnValueAtRow(source, rowNum);
            // DBNull paints as empty text.
            if (val != System.DBNull.Value)
                text = val.ToString();
            if (text != null)
            {
                text = GetValueAsText(text);
            }
            PaintText(g, bounds, source, text != null ? text : string.Empty, alignToRight, BackBrush, ForeBrush);
        }

        public bool GetSelected(CurrencyManager source)
        {
            if (SelectedRow < 0)
            {
                return false;
            }
            // Reports the grid's selection of the remembered row, not the combo's state.
            return this.DataGridTableStyle.DataGrid.IsSelected(SelectedRow);
        }

        /// <summary>
        /// Access to the combo box control hosted by the column
        /// </summary>
        /// <remarks>
        /// Without this accessor, consumer code of this column class cannot 
        /// modify the combo box's properties, such as adding event handlers and so on...
        /// The ComboBox property serves the same purpose as the TextBox property does in the 
        /// System.Windows.Forms.DataGridTextBoxColumn.
        /// </remarks>
        public ComboBox ComboBox
        {
            get { return combo; }
        }
        protected override void SetDataGridInColumn(DataGrid value)
        {
            // Moves the combo to the new grid so it is never in two grids' controls; a null grid
            // only removes it.
            base.SetDataGridInColumn(value);
            if (combo.Parent != null)
                combo.Parent.Controls.Remove(combo);
            if (value != null)
                value.Controls.Add(combo);
        }
        private void PaintText(Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            string text,
            bool alignToRight,
            Brush _backBrush,
            Brush _foreBrush)
        {
            Rectangle rect = bounds; ///this is the ret in which the text is gonna be painted

            RectangleF rectF = (RectangleF)rect;

            StringFormat format = new StringFormat();
            if (alignToRight)
            {
                ///change the text's alignment (right to left)
                format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }

            // Any other alignment keeps the default near alignment.
            switch (this.Alignment)
            {
                case HorizontalAlignment.Left:
                    format.Alignment = StringAlignment.Near;
                    break;
                case HorizontalAlignment.Right:
                    format.Alignment = StringAlignment.Far;
                    break;
                case HorizontalAlignment.Center:
                    format.Alignment = StringAlignment.Center;
                    break;
            }
            /// do not wrap the text, cut it off if it is too long
            format.FormatFlags |= StringFormatFlags.NoWrap;

            g.FillRectangle(_backBrush, rect);
            rect.Offset(0, yMargin);
            rect.Height -= yMargin;
            g.DrawString(text, DataGridTableStyle.DataGrid.Font, _foreBrush, rectF, format);

            format.Dispose();
        }

        protected string GetText(object val)
        {
            // DBNull shows NullText and null shows empty text.
            if (val == System.DBNull.Value)
                return NullText;
            else
                if (val != null)
                    return val.ToString();
            return string.Empty;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using TorreNia.LanveMex.common.gui.controls;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.gui.DbGridFilters;

namespace TorreNia.LanveMex.database.gui
{
	/// <summary>
	/// DataGrid over one table of a DataSet. When its source is set it builds one table style:
	/// the owner first adjusts the columns (SetColumnsPropertiesEvent), then makes each column's
	/// style (MakeDataGridColumnStyleEvent, or MakeDataGridColumnStyle), then restores widths
	/// (OnAddGridColumnStylesCollectionEvent, called with the table name). A double click on a
	/// column header opens that column's filter dialog; the filters of all columns, joined with
	/// AND, become the row filter of CurrentView. Typing in the grid (AutoSearch) moves to the
	/// first row whose cell in the current column starts with the typed text.
	/// </summary>
	public class DbGrid : DataGrid
	{
		public delegate void SetColumnsPropertiesDelegate(DataColumnCollection columns);
		public delegate void OnAddGridColumnStylesCollectionDelegate(GridColumnStylesCollection gcs, DbGrid grid, string bindname);
		public delegate DataGridColumnStyle MakeDataGridColumnStyleDelegate(DataColumn column, DbGrid grid);
		public delegate void OnAfterChangeFilter(DbGrid grid, DataView view);

		public event SetColumnsPropertiesDelegate SetColumnsPropertiesEvent;
		public event OnAddGridColumnStylesCollectionDelegate OnAddGridColumnStylesCollectionEvent;
		public event MakeDataGridColumnStyleDelegate MakeDataGridColumnStyleEvent;
		public event OnAfterChangeFilter AfterChangeFilter;

		private DataView m_CurrentView;
		private IDatabaseConnector m_DatabaseConnector;
		private IDbFormManager m_GuiManager;
		private bool m_AutoSearch;
		private DataGridTableStyle m_TableStyle;
		private DataTable m_StyledTable;
		private Dictionary<string, IDbGridFilter> m_Filters = new Dictionary<string, IDbGridFilter>();
		private string m_SearchText = string.Empty;
		private DateTime m_LastSearchKey = DateTime.MinValue;

		[Browsable(false), DefaultValue(null)]
		public DataView CurrentView
		{
			get { return m_CurrentView; }
			set
			{
				m_CurrentView = value;
				Rebind();
			}
		}

		[Browsable(false), DefaultValue(null)]
		public IDatabaseConnector DatabaseConnector
		{
			get { return m_DatabaseConnector; }
			set { m_DatabaseConnector = value; }
		}

		/// <summary>
		/// Gives the filter dialogs; without it the standard factory is used.
		/// </summary>
		[Browsable(false), DefaultValue(null)]
		public IDbFormManager GuiManager
		{
			get { return m_GuiManager; }
			set { m_GuiManager = value; }
		}

		[DefaultValue(false)]
		public bool AutoSearch
		{
			get { return m_AutoSearch; }
			set { m_AutoSearch = value; }
		}

		public DataGridTableStyle GridTableStyle
		{
			get { return m_TableStyle; }
		}

		public DataGridTableStyle GetDataGridTableStyle()
		{
			return m_TableStyle;
		}

		#region column styles
		private DataTable GetBoundTable()
		{
			object source = DataSource;
			if (source is DataView)
				return ((DataView)source).Table;
			if (source is DataTable)
				return (DataTable)source;
			DataSet dataset = source as DataSet;
			if (dataset != null && DataMember != null && DataMember.Length > 0)
				return dataset.Tables[DataMember];
			return null;
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			BuildTableStyle();
			base.OnDataSourceChanged(e);
			WatchListManager();
		}

		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			WatchListManager();
		}

		private CurrencyManager m_WatchedManager;
		private bool m_Rebinding;

		private void WatchListManager()
		{
			CurrencyManager manager = GetListManager();
			if (manager == m_WatchedManager)
				return;
			if (m_WatchedManager != null)
				m_WatchedManager.ListChanged -= new ListChangedEventHandler(OnListReset);
			m_WatchedManager = manager;
			if (manager != null)
				manager.ListChanged += new ListChangedEventHandler(OnListReset);
		}

		/// <summary>
		/// After a reset of its list (a new row filter) Mono's currency manager tells the grid
		/// nothing; the grid binds again.
		/// </summary>
		private void OnListReset(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.Reset)
				Rebind();
		}

		/// <summary>
		/// Binds the grid again to its source, so it takes the rows the list has now (under Mono a
		/// list refilled or reset while bound leaves the grid its old rows and no current row);
		/// the first row becomes current, as under .NET.
		/// </summary>
		private void Rebind()
		{
			CurrencyManager manager = GetListManager();
			if (manager == null || m_Rebinding)
				return;
			object source = DataSource;
			string member = DataMember;
			m_Rebinding = true;
			try
			{
				SetDataBinding(null, string.Empty);
				if (manager.Position < 0 && manager.Count > 0)
					manager.Position = 0;
				SetDataBinding(source, member);
			}
			finally
			{
				m_Rebinding = false;
			}
		}

		/// <summary>
		/// The grid's currency manager, taken from the binding context (the ListManager getter
		/// of Mono's DataGrid may bind the source again).
		/// </summary>
		private CurrencyManager GetListManager()
		{
			if (DataSource == null || BindingContext == null)
				return null;
			return BindingContext[DataSource, DataMember] as CurrencyManager;
		}

		private void BuildTableStyle()
		{
			DataTable table = GetBoundTable();
			if (table == null || table == m_StyledTable)
				return;
			m_Filters.Clear();
			m_StyledTable = table;
			if (SetColumnsPropertiesEvent != null)
				SetColumnsPropertiesEvent(table.Columns);

			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = table.TableName;
			style.PreferredRowHeight = PreferredRowHeight;
			m_TableStyle = style;
			foreach (DataColumn column in table.Columns)
			{
				if (column.ColumnMapping == MappingType.Hidden)
					continue;
				DataGridColumnStyle cs = (MakeDataGridColumnStyleEvent != null) ? MakeDataGridColumnStyleEvent(column, this) : MakeDataGridColumnStyle(column);
				AddToTableStyle(cs);
			}
			if (OnAddGridColumnStylesCollectionEvent != null)
				OnAddGridColumnStylesCollectionEvent(style.GridColumnStyles, this, table.TableName);
			TableStyles.Clear();
			TableStyles.Add(style);
		}

		/// <summary>
		/// A new style joins the table style being built, so its DataGridTableStyle is set when
		/// the maker returns.
		/// </summary>
		private void AddToTableStyle(DataGridColumnStyle cs)
		{
			if (cs != null && m_TableStyle != null && !m_TableStyle.GridColumnStyles.Contains(cs))
				m_TableStyle.GridColumnStyles.Add(cs);
		}

		/// <summary>
		/// A check box for bool columns, a text box otherwise; header from the column caption,
		/// dates wide enough for date and time.
		/// </summary>
		public DataGridColumnStyle MakeDataGridColumnStyle(DataColumn column)
		{
			DataGridColumnStyle cs;
			if (column.DataType == typeof(bool))
			{
				cs = new DataGridBoolColumn();
			}
			else
			{
				DataGridTextBoxColumn text = new DataGridTextBoxColumn();
				if (column.DataType == typeof(DateTime))
					text.Format = "g";
				cs = text;
			}
			cs.MappingName = column.ColumnName;
			cs.HeaderText = column.Caption;
			cs.ReadOnly = column.ReadOnly;
			cs.NullText = strings_base.NullValueString;
			cs.Width = (column.DataType == typeof(DateTime)) ? TextRenderer.MeasureText(DateTime.Now.ToString("g"), Font).Width + 8 : PreferredColumnWidth;
			AddToTableStyle(cs);
			return cs;
		}

		/// <summary>
		/// A combo box column that shows displayMember of the lookup row whose valueMember equals
		/// the cell value.
		/// </summary>
		public DataGridColumnStyle MakeDataGridComboBoxColumnStyle(DataTable lookup, DataColumn column, string displayMember, string valueMember)
		{
			DataGridComboBoxColumn cs = new DataGridComboBoxColumn(column.ColumnName, lookup, displayMember, valueMember, this);
			cs.HeaderText = column.Caption;
			cs.NullText = strings_base.NullValueString;
			cs.Width = PreferredColumnWidth;
			AddToTableStyle(cs);
			return cs;
		}

		private void ReorderColumns(List<DataGridColumnStyle> order)
		{
			GridColumnStylesCollection styles = m_TableStyle.GridColumnStyles;
			styles.Clear();
			styles.AddRange(order.ToArray());
		}

		private List<DataGridColumnStyle> ColumnList()
		{
			List<DataGridColumnStyle> list = new List<DataGridColumnStyle>();
			foreach (DataGridColumnStyle cs in m_TableStyle.GridColumnStyles)
				list.Add(cs);
			return list;
		}

		/// <summary>
		/// Moves column index to just after column after (-1: to the front).
		/// </summary>
		public void MoveColumnAfter(int index, int after)
		{
			List<DataGridColumnStyle> list = ColumnList();
			DataGridColumnStyle moved = list[index];
			DataGridColumnStyle anchor = after >= 0 ? list[after] : null;
			list.RemoveAt(index);
			list.Insert(anchor != null ? list.IndexOf(anchor) + 1 : 0, moved);
			ReorderColumns(list);
		}

		public void SwapColumns(int first, int second)
		{
			List<DataGridColumnStyle> list = ColumnList();
			DataGridColumnStyle tmp = list[first];
			list[first] = list[second];
			list[second] = tmp;
			ReorderColumns(list);
		}
		#endregion

		/// <summary>
		/// Ends the edit of the current cell, if there is one (a null column means the column of
		/// the current cell), and unless aborting commits the pending edit of the current row.
		/// </summary>
		public new bool EndEdit(DataGridColumnStyle gridColumn, int rowNumber, bool shouldAbort)
		{
			CurrencyManager manager = GetListManager();
			if (manager == null || manager.Position < 0)
				return false;
			if (gridColumn == null && m_TableStyle != null)
			{
				int column = CurrentCell.ColumnNumber;
				if (column >= 0 && column < m_TableStyle.GridColumnStyles.Count)
					gridColumn = m_TableStyle.GridColumnStyles[column];
			}
			bool ended = gridColumn != null && rowNumber >= 0 && rowNumber < manager.Count && base.EndEdit(gridColumn, rowNumber, shouldAbort);
			if (!shouldAbort)
				manager.EndCurrentEdit();
			return ended;
		}

		/// <summary>
		/// The grid may have missed a reset of its list (see Rebind): it takes the rows before it
		/// starts editing the current cell.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			Rebind();
			base.OnEnter(e);
		}

		/// <summary>
		/// Mono's DataGrid ends the edit of the current cell on leaving even when its list has no
		/// rows, and a bool column then asks the bounds of a row that is not there: skipped then.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			CurrencyManager manager = GetListManager();
			if (manager == null || manager.Count > 0)
				base.OnLeave(e);
		}

		#region scrolling
		public void ScrollLeft(int position)
		{
			GridHScrolled(HorizScrollBar, new ScrollEventArgs(ScrollEventType.ThumbPosition, position));
		}

		public void ScrollToRow(int row)
		{
			GridVScrolled(VertScrollBar, new ScrollEventArgs(ScrollEventType.ThumbPosition, row));
		}
		#endregion

		#region filters
		public void ResetRowFilters()
		{
			m_Filters.Clear();
			ApplyFilters();
		}

		/// <summary>
		/// Sets (or with null removes) the filter of one column and applies all filters.
		/// </summary>
		private void SetColumnFilter(string columnName, IDbGridFilter filter)
		{
			if (filter != null)
				m_Filters[columnName] = filter;
			else
				m_Filters.Remove(columnName);
			ApplyFilters();
		}

		private void ApplyFilters()
		{
			if (m_CurrentView == null)
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, IDbGridFilter> filter in m_Filters)
			{
				int length = sb.Length;
				if (length > 0)
					sb.Append(" AND ");
				if (!filter.Value.AddCondition("[" + filter.Key + "]", sb))
					sb.Length = length;
			}
			m_CurrentView.RowFilter = sb.ToString();
			if (AfterChangeFilter != null)
				AfterChangeFilter(this, m_CurrentView);
			Rebind();
		}

		/// <summary>
		/// Shows the filter dialog of a column: OK applies its filter, Reset (Retry) removes it.
		/// </summary>
		private void ShowColumnFilter(int column)
		{
			if (m_TableStyle == null || m_CurrentView == null || column < 0 || column >= m_TableStyle.GridColumnStyles.Count)
				return;
			DataGridColumnStyle cs = m_TableStyle.GridColumnStyles[column];
			DataColumn dc = m_CurrentView.Table.Columns[cs.MappingName];
			IDbGridFilterFormFactory factory = (m_GuiManager != null) ? m_GuiManager.GetDbFilterFormsFactory() : new DbGridFilterFormFactory();
			DbGridFilterBaseForm form = factory.CreateForm(cs, dc, m_DatabaseConnector);
			if (form == null)
				return;
			using (form)
			{
				IDbGridFilter filter;
				m_Filters.TryGetValue(dc.ColumnName, out filter);
				form.SetFilter(filter);
				// read while the dialog's controls still have their handles
				form.FormClosing += delegate
				{
					if (form.DialogResult == DialogResult.OK)
						filter = form.GetFilter();
				};
				DialogResult result = form.ShowDialog(FindForm());
				if (result == DialogResult.OK)
					SetColumnFilter(dc.ColumnName, filter);
				else if (result == DialogResult.Retry)
					SetColumnFilter(dc.ColumnName, null);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && e.Clicks == 2)
			{
				HitTestInfo hit = HitTest(e.X, e.Y);
				if (hit.Type == HitTestType.ColumnHeader)
				{
					ShowColumnFilter(hit.Column);
					return;
				}
			}
			base.OnMouseDown(e);
		}
		#endregion

		#region auto search
		/// <summary>
		/// Keys typed within a second of each other make one search text.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!m_AutoSearch || e.Handled || char.IsControl(e.KeyChar) || m_CurrentView == null || m_TableStyle == null)
				return;
			if ((DateTime.Now - m_LastSearchKey).TotalSeconds > 1)
				m_SearchText = string.Empty;
			m_LastSearchKey = DateTime.Now;
			m_SearchText += e.KeyChar;
			int column = CurrentCell.ColumnNumber;
			if (column < 0 || column >= m_TableStyle.GridColumnStyles.Count)
				return;
			string mapping = m_TableStyle.GridColumnStyles[column].MappingName;
			for (int row = 0; row < m_CurrentView.Count; row++)
			{
				object value = m_CurrentView[row][mapping];
				if (value != null && value.ToString().StartsWith(m_SearchText, StringComparison.CurrentCultureIgnoreCase))
				{
					CurrentRowIndex = row;
					e.Handled = true;
					break;
				}
			}
		}
		#endregion
	}
}

/*
 * Base form that binds DbGrid controls to tables in a shared DataSet and checks rows against
 * non-null column rules. FillDataGrid applies the access mode to the grid's DataView and hooks the
 * column-style, row-change and context-menu handlers. The lookup methods load value/display tables
 * into the same DataSet for combo-box columns. EndGridEditing ties the edit, commit and error
 * checks together and reports whether the grid can be left. Column widths and sort order are saved
 * and restored through configuration nodes keyed by the form type and bind name.
 */
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.gui;
using TorreNia.LanveMex.common.gui.controls;
using TorreNia.LanveMex.database.configurations;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;

namespace TorreNia.LanveMex.database.gui
{
	public class DbGridFormBase : DbForm
	{
		/// <summary>
		/// Holds the grid tables and any lookup tables loaded by GetLookupDataTable; the form
		/// disposes it in Dispose.
		/// </summary>
		protected DataSet m_DataSet;

		/// <summary>
		/// Screen coordinates of the mouse when the context menu last opened; stays (-1,-1) until
		/// the first popup.
		/// </summary>
		private System.Drawing.Point m_ContextMenuClickPosition = new System.Drawing.Point(-1, -1);
		protected System.Windows.Forms.ContextMenu GridDefaultContextMenu;
		private System.Windows.Forms.MenuItem menuItemFieldCopy;
		private System.Windows.Forms.MenuItem menuItemResetAllFilters;

		protected DbGridFormBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both constructors build the context menu; this one also hands the connector, access mode
		/// and access controller to DbForm.
		/// </summary>
		public DbGridFormBase(IDatabaseConnector connector, GuiAccessMode accessMode, IAccessController AccessController)
			: base(connector, accessMode, AccessController)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns null when the manager is not a CurrencyManager, for example a PropertyManager
		/// bound to a single object, or when its list is not a DataView.
		/// </summary>
		protected DataView GetDataView(BindingManagerBase bindManager)
		{
			CurrencyManager curManager = bindManager as CurrencyManager;
			if (curManager == null)
				return null;
			return curManager.List as DataView;
		}

		/// <summary>
		/// The view comes from bindManager, not from the grid, so the caller must pass the manager
		/// for the same DataSet and bindname. Each call adds another subscription to the grid and
		/// table events.
		/// </summary>
		protected virtual void FillDataGrid(DbGrid datagrid, DataSet dataset, string bindname, BindingManagerBase bindManager, GuiAccessMode accessMode)
		{
            datagrid.DataSource = dataset;
			datagrid.DataMember = bindname;

			DataView view = GetDataView(bindManager);
			initGridView(datagrid, view, accessMode);
			datagrid.CurrentView = view;
			datagrid.DatabaseConnector = m_DatabaseConnector;
			datagrid.SetColumnsPropertiesEvent += new DbGrid.SetColumnsPropertiesDelegate(SetColumnsProperties);
			datagrid.OnAddGridColumnStylesCollectionEvent += new DbGrid.OnAddGridColumnStylesCollectionDelegate(OnAddGridColumnStylesCollection);
			
            datagrid.ContextMenu = GridDefaultContextMenu;

			// Row validation is hooked only for modes that can change data.
			if (GuiAccessMode.ReadOnly != accessMode)
			{
				view.Table.RowChanging += new System.Data.DataRowChangeEventHandler(onRowChangedHandler);
			}
		}

		/// <summary>
		/// A null view leaves the grid untouched. Modes other than the three listed keep the view's
		/// own edit, delete and add settings.
		/// </summary>
		protected virtual void initGridView(DbGrid datagrid, DataView view, GuiAccessMode accessMode)
		{
			if (view == null)
				return;

			switch (accessMode)
			{
				default:
					break;
				case GuiAccessMode.ReadOnly:
					datagrid.ReadOnly = true;
					view.AllowEdit = false;
					view.AllowDelete = false;
					view.AllowNew = false;
					break;
				case GuiAccessMode.Edit:
					// In Edit mode, a row that is being deleted has its error marks cleared.
					view.Table.RowDeleting += new System.Data.DataRowChangeEventHandler(OnRowDeleting);
					break;
				// AppendOnly lets the user add rows but not change or remove existing ones.
				case GuiAccessMode.AppendOnly:
					view.AllowEdit = false;
					view.AllowDelete = false;
					view.AllowNew = true;
					break;
			}
		}

		/// <summary>
		/// Records the message only when bShowMessage is false: on the named column, or on the
		/// whole row when col is null. With bShowMessage true it records nothing.
		/// </summary>
		protected virtual void SetRowError(DataRow row, DataColumn col, bool bShowMessage)
		{
            string message = StandardStrings_ValueRequired;
            if (!bShowMessage)
            {
                if (col != null)
                    row.SetColumnError(col, message);
                else
                    row.RowError = message;
            }
		}

		/// <summary>
		/// Acts only on added or modified rows in non-nullable columns. A DBNull, null or
		/// empty-string proposed value goes to CheckColumn, and any other value clears every error
		/// on the row.
		/// </summary>
		protected virtual void OnColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			DataRowState curState = e.Row.RowState;
			if(!e.Column.AllowDBNull)
			{
				if(DataRowState.Added==curState || DataRowState.Modified==curState)
				{
					if((System.DBNull.Value==e.ProposedValue) ||
						(null==e.ProposedValue) ||
						(string.Empty==e.ProposedValue.ToString()))
					{
						if(!CheckColumn(e.Row, e.Column))
						{
							SetRowError(e.Row, e.Column, true);
						}
					}
					else
						e.Row.ClearErrors();
				}
			}
		}

		/// <summary>
		/// Scans the view in its current sorted and filtered order, so recNum is a view position
		/// and not a table index. It returns true once the arguments and view exist, whether or not
		/// a row matched.
		/// </summary>
		protected bool SelectRow(DbGrid datagrid, BindingManagerBase bindManager, object val, string colName)
		{	
			if((null == val) || (null == bindManager) || (null == colName))
				return false;

			DataView view = GetDataView(bindManager);
            if (view == null)
                return false;

			int recNum = 0;
			foreach(DataRowView row in view)
			{
				if(val.Equals(row[colName]))
				{
					datagrid.CurrentRowIndex = recNum;
					datagrid.ScrollToRow(recNum);
					break;
				}
				recNum++;
			}
			return true;
		}

		/// <summary>
		/// Read-only mode hides the edit buttons. Every mode routes navigator actions through
		/// DbNavigatorBeforeAction.
		/// </summary>
		protected virtual DbNavigator SetDbNavigatorProperties(DbNavigator dbNavigator, BindingManagerBase bindManager, GuiAccessMode accessMode)
		{
			dbNavigator.SetBindingManager(bindManager);
			switch (accessMode)
			{
				case GuiAccessMode.ReadOnly:
					dbNavigator.ShowEditButtons = false;
					break;
			}
			dbNavigator.BeforeActionEvent += new DbNavigator.BeforeActionDelegate(DbNavigatorBeforeAction);
			return dbNavigator;
		}

		/// <summary>
		/// Returns false for a Delete action when IsDeleteRecordEnabled rejects the navigator's
		/// binding manager; every other action returns true.
		/// </summary>
		protected virtual bool DbNavigatorBeforeAction(DbNavigator navigator, DbNavigator.Action action)
		{
			if (DbNavigator.Action.Delete == action)
			{
				if (!IsDeleteRecordEnabled(navigator.GetBindingManager()))
					return false;
			}
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_DataSet != null)
					m_DataSet.Dispose();
			}
			base.Dispose(disposing);
		}

        protected virtual void OnRowDeleting(object sender, DataRowChangeEventArgs e)
        {
            e.Row.ClearErrors();
        }

		protected virtual void SetColumnsProperties(DataColumnCollection columns)
		{
		}

		/// <summary>
		/// Two paths. Without a blank entry, the DataSet fill fills the table, and the value column
		/// can become its primary key. With a blank entry, a data reader builds or refills the
		/// table itself.
		/// </summary>
		protected virtual DataTable GetLookupDataTable(string tablename, string sql, string displayMember, string valueMember, bool valueIsPrimaryKey, bool bAddNullValue)
		{
            DataTable	lookupTable = null;
			if (!bAddNullValue)
			{
				DbDataAdapter adapter = DbConnectionFactory.FillDataSet(m_DatabaseConnector, m_DataSet, sql, tablename, true, true);
				adapter.Dispose();
				lookupTable = m_DataSet.Tables[tablename];
				if (valueIsPrimaryKey)
					lookupTable.PrimaryKey = new DataColumn[]{lookupTable.Columns[valueMember]};
				return lookupTable;
			}
			else
			{
				// This path needs m_Connection to be open for ExecuteReader; the connection is not
				// opened here.
				IDbCommand cmd = null;
				IDataReader reader = null;
				try
				{
					cmd = m_Connection.CreateCommand();
					cmd.CommandText = sql;
					reader = cmd.ExecuteReader();
					lookupTable = m_DataSet.Tables[tablename];
					
					// The first load builds the columns from the reader's schema. They allow
					// nulls, are not unique and are read-only, so grid edits cannot change lookup
					// values.
					if(null==lookupTable)
					{
						DataTable schemaTable = reader.GetSchemaTable();
						lookupTable = new DataTable();
						lookupTable.TableName = tablename;
						
						foreach (DataRow schemaRow in schemaTable.Rows)
						{
							DataColumn dataColumn = new DataColumn();
							dataColumn.ColumnName = schemaRow["ColumnName"].ToString();
                            dataColumn.DataType = Type.GetType(schemaRow["DataType"].ToString());
							dataColumn.AllowDBNull = true;
							dataColumn.Unique = false;
							dataColumn.DefaultValue = DBNull.Value;
							dataColumn.ReadOnly = true;
							lookupTable.Columns.Add(dataColumn);
						}
						m_DataSet.Tables.Add(lookupTable);
					}
					else
						lookupTable.Clear();
				
					// The blank row goes in first, so it heads the list: its value is DBNull and
					// its display text is a single space.
					if(bAddNullValue)
					{
						DataRow row = lookupTable.NewRow();
						row[valueMember] = System.DBNull.Value;
						row[displayMember] = " ";
						lookupTable.Rows.Add(row);
					}

					while(reader.Read())
					{
						DataRow row = lookupTable.NewRow();
						// Values are copied by ordinal, so the query's column order must match the
						// table's column order.
						for(int ii=0;ii<reader.FieldCount;ii++)
						{
							row[ii] = reader.GetValue(ii);
						}
						lookupTable.Rows.Add(row);
					}
					// AcceptChanges marks the loaded rows Unchanged so they do not count as
					// pending changes in the DataSet.
					lookupTable.AcceptChanges();
				}
				finally
				{
					if (reader != null)
					{
						reader.Close();
						reader.Dispose();
					}
					
					if(cmd!=null)
						cmd.Dispose();
				}
				return lookupTable;
			}
		}

		/// <summary>
		/// Returns null when there is no DataSet. Without reload, an existing table of that name is
		/// returned as it is, even if it was loaded with other columns.
		/// </summary>
		protected virtual DataTable GetLookupDataTable(string tablename, string displayMember, string valueMember, bool valueIsPrimaryKey, bool reload, bool sort, bool bAddNullValue)
		{
			if (m_DataSet == null)
				return null;

			if (!reload)
			{
				DataTable lookupTable = m_DataSet.Tables[tablename];
				if (lookupTable != null)
					return lookupTable;
			}

			// The names are put into the SQL as given. For example, tablename Units, valueMember
			// Id, displayMember Name and sort true give "SELECT Id,Name FROM Units ORDER BY Name".
			StringBuilder cmdtxt = new StringBuilder(64);
			cmdtxt.Append("SELECT ").Append(valueMember).Append(',').Append(displayMember).Append(" FROM ").Append(tablename);
			if (sort)
				cmdtxt.Append(" ORDER BY ").Append(displayMember);

			return GetLookupDataTable(tablename, cmdtxt.ToString(), displayMember, valueMember, valueIsPrimaryKey, bAddNullValue);
		}

		/// <summary>
		/// Combo-box lookups are loaded without a blank entry, so the null-value path is not used
		/// here.
		/// </summary>
		protected virtual DataGridColumnStyle MakeDataGridComboBoxColumnStyle(DataColumn column, string tablename, string displayMember, string valueMember, bool valueIsPrimaryKey, bool reload, bool sort, DbGrid datagrid)
		{
			DataTable lookupTable = GetLookupDataTable(tablename, displayMember, valueMember, valueIsPrimaryKey, reload, sort, false);
			return datagrid.MakeDataGridComboBoxColumnStyle(lookupTable, column, displayMember, valueMember);
		}

		/// <summary>
		/// Widths are read from the node "&lt;bindname&gt;\Columns" and applied as the grid builds
		/// its column styles.
		/// </summary>
		protected virtual void OnAddGridColumnStylesCollection(GridColumnStylesCollection gcs, DbGrid grid, string bindname)
		{
			using (INode node = GetSubNodeForThisFormType(bindname + "\\Columns"))
			{
				LoadGridColumnStyles(gcs, node);
			}
		}
		
		/// <summary>
		/// Each width is stored under "&lt;MappingName&gt;\Width"; the column's current width is
		/// the default when no value is stored.
		/// </summary>
		protected virtual void LoadGridColumnStyles(GridColumnStylesCollection gridColumnStyles, INode node)
		{
			if (gridColumnStyles != null)
			{
				foreach (DataGridColumnStyle col in gridColumnStyles)
				{
					col.Width = node.GetValue(col.MappingName + "\\Width", col.Width);
				}
			}
		}

		protected virtual void SaveGridColumnStyles(GridColumnStylesCollection gridColumnStyles, INode node)
		{
			if (gridColumnStyles != null)
			{
				foreach (DataGridColumnStyle gridColumnStyle in gridColumnStyles)
				{
					node.SetValue(gridColumnStyle.MappingName + "\\Width", gridColumnStyle.Width);
				}
			}
		}

		/// <summary>
		/// Returns early only when both arguments are null. A missing or empty "SortColumn" value
		/// leaves the view's sort unchanged.
		/// </summary>
		protected virtual void LoadViewSorting(string name, DataView view)
		{
			if (name == null && view == null)
				return;

			INode node = GetSubNodeForThisFormType(name);
			string sort = node.GetValue("SortColumn", String.Empty);
			node.Dispose();
			if (sort != null && String.Empty != sort)
				view.Sort = sort;
		}

		/// <summary>
		/// Writes only a non-empty sort, so an unsorted view leaves any earlier saved sort in
		/// place.
		/// </summary>
		protected virtual void SaveViewSorting(string name, DataView view)
		{
			if (name == null && view == null)
				return;
			string sort = view.Sort;
			if (sort != null && sort.Length > 0)
			{
				using (INode node = GetSubNodeForThisFormType(name))
				{
					node.SetValue("SortColumn", sort);
					node.Save();
				}
			}
		}

		/// <summary>
		/// Saves widths under the table style's mapping name, while loading reads under bindname.
		/// The two meet only when those names are equal.
		/// </summary>
		protected virtual void SaveGridProperties(DbGrid grid)
		{
			if (grid == null)
				return;
			DataGridTableStyle style = grid.GetDataGridTableStyle();
			if (style != null)
			{
				string mappingName = style.MappingName;
				if (mappingName != null && string.Empty != mappingName)
				{
					using (INode node = GetSubNodeForThisFormType(mappingName + "\\Columns"))
					{
						SaveGridColumnStyles(style.GridColumnStyles, node);
						node.Save();
					}
				}
			}
		}

		/// <summary>
		/// A new current row is committed. For an existing row, the pending edit is cancelled and
		/// any exception from the cancel is ignored. Returns false only when committing the new row
		/// fails.
		/// </summary>
		protected virtual bool EndEditing(BindingManagerBase bindManager)
		{
			bool bNewRec = false;
			if (bindManager.Count>0)
			{
				DataRowView row = bindManager.Current as DataRowView;
				if(row!=null)
					bNewRec = row.IsNew;
			}

			if(bNewRec)
			{
				if(!this.EndCurrentEdit(bindManager))
					return false;
			}
			else
			{
				try
				{
					bindManager.CancelCurrentEdit();
				}
				catch(Exception)
				{
				}
			}
			return true;
		}

        /// <summary>
        /// Runs on RowChanging. CheckRow marks the first failing column, and the row's errors are
        /// cleared only when every column passes.
        /// </summary>
        protected virtual void onRowChangedHandler(object sender, DataRowChangeEventArgs e)
        {
            if (CheckRow(e.Row, false))
                e.Row.ClearErrors();
        }

		/// <summary>
		/// A column passes when it allows nulls or when the row holds a non-null value in it.
		/// </summary>
		protected virtual bool CheckColumn(DataRow row, DataColumn col)
		{
			return col.AllowDBNull || !row.IsNull(col.ColumnName);
		}

		/// <summary>
		/// Only added or modified rows are checked. The loop stops at the first failing column, so
		/// each pass marks at most one column. A null row counts as invalid.
		/// </summary>
		protected virtual bool CheckRow(DataRow row, bool bShowMessage)
		{
			if (null == row)
				return false;
			bool bValid = true;
			DataRowState curState = row.RowState;
			if(DataRowState.Added == curState || DataRowState.Modified == curState)
			{
				DataTable tableSchema = row.Table;
				foreach(DataColumn col in tableSchema.Columns)
				{
					if(!CheckColumn(row, col))
					{
						SetRowError(row, col, bShowMessage);
						bValid = false;
						break;
					}
				}
			}
			return bValid;
		}

		/// <summary>
		/// A NoNullAllowedException does not fail the commit. The current row is marked through
		/// CheckRow and true is returned, and callers such as EndGridEditing find the failure
		/// through the table's HasErrors. Any other exception shows its message and returns false.
		/// </summary>
		protected virtual bool EndCurrentEdit(BindingManagerBase bindManager)
		{
			if (bindManager != null)
			{
				try
				{
					bindManager.EndCurrentEdit();
				}
                catch (NoNullAllowedException)
                {
					if(bindManager!=null)
					{
						if(bindManager.Count>0)
						{
							DataRowView row = bindManager.Current as DataRowView;
							if(row!=null)
								CheckRow(row.Row, false);
						}
					}
				}
				catch(Exception err)
				{
					ErrorMessage(err.Message);
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// A read-only grid needs no commit. If the grid's own edit ended, the row is committed;
        /// otherwise EndEditing commits a new row or cancels changes to an existing one. Any row
        /// error left in the table then makes the result false.
        /// </summary>
        protected virtual bool EndGridEditing(DbGrid grid, BindingManagerBase bindManager)
        {
            if (grid.ReadOnly)
                return true;
            bool endedGridEidting = false;
            try
            {
                endedGridEidting = grid.EndEdit(null, grid.CurrentRowIndex, false);
            }
            catch (Exception)
            {
            }

            bool endedCurrentEdit = false;
            if (endedGridEidting)
                endedCurrentEdit = this.EndCurrentEdit(bindManager);
            else
                endedCurrentEdit = this.EndEditing(bindManager);

            if (!endedCurrentEdit)
                return false;

            DataView view = GetDataView(bindManager);
            if (view.Table != null && view.Table.HasErrors)
                return false;

            return true;
        }

        #region Context Menu

        /// <summary>
        /// Copies the cell under the right-click rather than the current cell. The screen point
        /// saved at popup is mapped to grid coordinates and hit-tested.
        /// </summary>
        protected void menuItemFieldCopy_Click(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null)
                return;
            ContextMenu cm = menuItem.Parent.GetContextMenu();
            DbGrid grid = cm.SourceControl as DbGrid;
            System.Drawing.Point ptGridCoord = grid.PointToClient(m_ContextMenuClickPosition);
            DbGrid.HitTestInfo hitTestInfo = grid.HitTest(ptGridCoord.X, ptGridCoord.Y);
            if (hitTestInfo.Row >= 0 && hitTestInfo.Column >= 0)
            {
                //Retrieve current value
                DataView currentView = grid.CurrentView;
                // Rows at or beyond the view's Count, such as the empty new-row line, are ignored.
                if (currentView == null || hitTestInfo.Row >= currentView.Count)
                    return;
                DataGridTableStyle dataGridTableStyle = grid.GetDataGridTableStyle();
                GridColumnStylesCollection gridColumnStyles = null;
                if (dataGridTableStyle != null)
                    gridColumnStyles = dataGridTableStyle.GridColumnStyles;
                if (gridColumnStyles == null)
                    return;
                DataGridColumnStyle col = gridColumnStyles[hitTestInfo.Column];
                if (col == null)
                    return;
                object valObj = currentView[hitTestInfo.Row][col.MappingName];
                if (valObj == null)
                    return;

                // format Text value
                string fmtText = null;
                // Text columns with a format string use IFormattable and the column's FormatInfo.
                // Combo columns copy the display text for the stored value. Anything else falls
                // back to ToString, so a DBNull cell copies an empty string.
                DataGridTextBoxColumn gridTextCol = col as DataGridTextBoxColumn;
                if (gridTextCol != null)
                {
                    if (gridTextCol.Format != null && gridTextCol.Format.Length > 0)
                    {
                        IFormattable formattable = valObj as IFormattable;
                        if (formattable != null)
                            fmtText = formattable.ToString(gridTextCol.Format, gridTextCol.FormatInfo);
                    }
                }
                else
                {
                    DataGridComboBoxColumn gridComboBoxColumn = col as DataGridComboBoxColumn;
                    if (gridComboBoxColumn != null)
                    {
                        fmtText = gridComboBoxColumn.GetValueAsText(valObj.ToString());
                    }
                }
                if (fmtText == null)
                    fmtText = valObj.ToString();

                // Copy resulting text to clipboard
                if (fmtText != null)
                    Clipboard.SetDataObject(fmtText);
            }
        }

        /// <summary>
        /// Clears the row filters of the grid that opened the menu.
        /// </summary>
        protected void menuItemResetAllFilters_Click(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null)
                return;
            ContextMenu cm = menuItem.Parent.GetContextMenu();
            DbGrid grid = cm.SourceControl as DbGrid;
            if (grid != null)
                grid.ResetRowFilters();
        }

		/// <summary>
		/// The mouse position is saved before the checks below, so the copy item still has a point
		/// to work from even when the grid has no view.
		/// </summary>
		private void GridDefaultContextMenu_Popup(object sender, System.EventArgs e)
        {
            m_ContextMenuClickPosition = Control.MousePosition;
            ContextMenu cm = sender as ContextMenu;
            if (cm == null)
                return;
            DbGrid grid = cm.SourceControl as DbGrid;
            if (grid == null)
                return;
            DataView currentView = grid.CurrentView;
            if (currentView == null)
                return;
            string rowFilter = currentView.RowFilter;
            // Reset is enabled only when the grid's current view has a non-empty RowFilter.
            menuItemResetAllFilters.Enabled = rowFilter != null && 0 != rowFilter.Length;
        }
        #endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Captions, visibility, shortcuts and form layout are read from this class's resource
		/// file, so they are changed there; the menu item Index values follow the order in
		/// AddRange.
		/// </summary>
		private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DbGridFormBase));
            this.GridDefaultContextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemFieldCopy = new System.Windows.Forms.MenuItem();
            this.menuItemResetAllFilters = new System.Windows.Forms.MenuItem();
            // 
            // GridDefaultContextMenu
            // 
            this.GridDefaultContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuItemFieldCopy, this.menuItemResetAllFilters });
            this.GridDefaultContextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("GridDefaultContextMenu.RightToLeft")));
            this.GridDefaultContextMenu.Popup += new System.EventHandler(this.GridDefaultContextMenu_Popup);

            // 
            // menuItemFieldCopy
            // 
            this.menuItemFieldCopy.Enabled = ((bool)(resources.GetObject("menuItemFieldCopy.Enabled")));
            this.menuItemFieldCopy.Index = 0;
            this.menuItemFieldCopy.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemFieldCopy.Shortcut")));
            this.menuItemFieldCopy.ShowShortcut = ((bool)(resources.GetObject("menuItemFieldCopy.ShowShortcut")));
            this.menuItemFieldCopy.Text = resources.GetString("menuItemFieldCopy.Text");
            this.menuItemFieldCopy.Visible = ((bool)(resources.GetObject("menuItemFieldCopy.Visible")));
            this.menuItemFieldCopy.Click += new System.EventHandler(this.menuItemFieldCopy_Click);
            //
            // menuItemResetAllFilters
            //
            this.menuItemResetAllFilters.Enabled = ((bool)(resources.GetObject("menuItemResetAllFilters.Enabled")));
            this.menuItemResetAllFilters.Index = 1;
            this.menuItemResetAllFilters.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemResetAllFilters.Shortcut")));
            this.menuItemResetAllFilters.ShowShortcut = ((bool)(resources.GetObject("menuItemResetAllFilters.ShowShortcut")));
            this.menuItemResetAllFilters.Text = resources.GetString("menuItemResetAllFilters.Text");
            this.menuItemResetAllFilters.Visible = ((bool)(resources.GetObject("menuItemResetAllFilters.Visible")));
            this.menuItemResetAllFilters.Click += new System.EventHandler(this.menuItemResetAllFilters_Click);
			// 
			// DbGridFormBase
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "DbGridFormBase";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
		}
		#endregion
	}
}

/*
 * Shows one master table and one detail table from a single DataSet in two DbGrids, linked by a
 * DataRelation so the detail grid follows the selected master row. init fills both tables through
 * DbConnectionFactory adapters, adds the relation and binds grids and navigators through the
 * form's BindingContext. It also sizes the master panel from a height stored in this form type's
 * settings node. On closing, both grids end editing and keep their layout, save writes changes
 * when the dialog result is OK, and the master panel height is stored for next time. The adapter,
 * relation and binding fields stay null or empty until init runs.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.security;
using TorreNia.LanveMex.common.gui;

namespace TorreNia.LanveMex.database.gui
{
	/// <summary>
	/// Summary description for DbGridMDForm.
	/// </summary>
	public class DbGridMDForm : DbGridFormBase
	{
		protected Panel m_PanelMaster;
		protected DbGrid m_DataGrid;
		protected DbGrid m_DataGridDetails;
		protected DbNavigator m_DetailsDbNavigator;
		protected Panel m_DetailsDbNavigatorPanel;
		protected Panel m_PanelDetails;
		protected DbNavigator m_MasterDbNavigator;
		protected Panel m_MasterDBNavigatorPanel;
		private Splitter m_Splitter;

		/// <summary>
		/// Row last highlighted by OnPositionChanged in read-only mode; -1 means nothing has been
		/// highlighted yet, so the first move only selects.
		/// </summary>
		protected int m_PrevPosition = -1;
		protected int m_PrevPositionDetails = -1;
		/// <summary>
		/// Child currency manager for the relation path; stays null when init runs read-only on an
		/// empty master table.
		/// </summary>
		protected BindingManagerBase m_BindManagerDetails = null;
		/// <summary>
		/// Both adapters are kept so save can write each table back through the adapter that filled
		/// it.
		/// </summary>
		protected DbDataAdapter m_DbDataAdapterDetails = null;
		protected DbDataAdapter m_DbDataAdapter = null;
		protected BindingManagerBase m_BindManager = null;
		/// <summary>
		/// Set by init and used by save to find the relation again in the DataSet.
		/// </summary>
		protected string m_RelationName = string.Empty;

		protected System.Windows.Forms.Button buttonOK;
		protected System.Windows.Forms.Button buttonCancel;

		public DbGridMDForm()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
		}

		public DbGridMDForm(TorreNia.LanveMex.database.connections.IDatabaseConnector connector, GuiAccessMode accessMode, TorreNia.LanveMex.security.IAccessController AccessController)
            : base(connector, accessMode, AccessController)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
		}

        /// <summary>
        /// добавление отношений между таблицами датасета
        /// master-detail
        /// </summary>
		/// <param name="dataset">датасет, в который надо добавить отношение</param>
		/// <param name="mastertable">родительская таблица</param>
		/// <param name="mastercolumn">родительский столбец</param>
		/// <param name="detailtable">дочерняя таблица</param>
		/// <param name="detailcolumn">дочерний столбец</param>
		/// <param name="bCreateConstraint">создавать соответствующее ограничение</param>
		/// <returns>имя добавленного отношения</returns>
		protected static string addRelation(System.Data.DataSet dataset,
			string mastertable, string mastercolumn, 
			string detailtable, string detailcolumn,
            bool bCreateConstraint)
		{
            //получаем соответствующие таблицы и столбцы
			DataTable parent_table = dataset.Tables[mastertable];
			// Tables and columns are looked up by name, so a wrong table name gives a null table
			// and the next line throws.
			DataTable child_table = dataset.Tables[detailtable];
			DataColumn parentColumn = parent_table.Columns[mastercolumn];
			DataColumn childColumn = child_table.Columns[detailcolumn];

            // создаем новое отношение
			string relation_name = mastertable + '-' + detailtable;
            // With bCreateConstraint true, ADO.NET also adds a unique constraint on the parent
            // column and a foreign key on the child column.
            DataRelation relation = new System.Data.DataRelation(relation_name, parentColumn, childColumn, bCreateConstraint);

            //вносим его в датасет
			dataset.Relations.Add(relation);

            //возвращаем имя вновь добавленного отношения
			return relation_name;
		}

        protected static string addRelation(System.Data.DataSet dataset,
            string mastertable, string mastercolumn,
            string detailtable, string detailcolumn)
        {
            // Overload that adds the relation without constraints, as init does.
            return addRelation(dataset, mastertable, mastercolumn, detailtable, detailcolumn, false);
        }


        protected virtual void SetSizes()
        {
            // Integer arithmetic: a client height of 309 gives a default of 154 and a cap of 247,
            // so a stored value of 300 is cut to 247.
            int master_height = this.ClientSize.Height/2;
            int max_master_height = this.ClientSize.Height*4/5;


            // The stored "MasterHeight" written in OnClosing overrides the half-height default,
            // and the node is disposed right after reading.
            using ( INode node = GetNodeForThisFormType())
            {
                master_height = node.GetValue("MasterHeight", master_height);
            }

            this.m_PanelMaster.Height = Math.Min(master_height, max_master_height);
        }

		protected virtual void init(string mastertable, string mastersql, string mastercolumn, string detailtable, string detailsql, string detailcolumn)
		{
			// Read-only mode changes how data is filled, whether row highlighting follows
			// position, and which buttons stay visible.
			bool _readonly = this.m_AccessMode == GuiAccessMode.ReadOnly;

			// создаем новый датасет
			this.m_DataSet = new System.Data.DataSet();

			// Создаем DataSet и в него заливаем таблицу для мастер-грида.
			this.m_DbDataAdapter = DbConnectionFactory.FillDataSet(this.m_DatabaseConnector, m_DataSet, mastersql, mastertable, _readonly, !_readonly);
            if (!_readonly)
            {
                // Only an editable master adapter is prepared for auto-increment values on insert.
                DbConnectionFactory.SetAutoIncrementsFieldOnInsert(this.m_DbDataAdapter);
            }
			// также заливаем в датасет таблицу для детейл-грида
			this.m_DbDataAdapterDetails = DbConnectionFactory.FillDataSet(this.m_DatabaseConnector, m_DataSet, detailsql, detailtable, _readonly);
            // add relation here
			string relation_name = DbGridMDForm.addRelation(m_DataSet, mastertable, mastercolumn, detailtable, detailcolumn);
			m_RelationName = relation_name;

			// ==============================
			string dsAndTablename = mastertable;
			// The key (DataSet, table name) gives the master currency manager, and the same
			// DataSet with a "table.relation" path gives a child manager that tracks the master
			// position.
			this.m_BindManager = this.BindingContext[this.m_DataSet, dsAndTablename];
			FillDataGrid(m_DataGrid, m_DataSet, dsAndTablename, this.m_BindManager, m_AccessMode);
            // Relation links are turned off in the master grid because child rows show in the
            // separate detail grid.
            m_DataGrid.AllowNavigation = false;

            this.SetSizes();

			if ( _readonly )
			{
				// Only in read-only mode does moving the position highlight whole rows.
				this.m_BindManager.PositionChanged += new EventHandler( OnPositionChanged );
			}

			// bind the navigator
			SetDbNavigatorProperties(m_MasterDbNavigator, this.m_BindManager, m_AccessMode);

			// so all this only if there we have some data to view.
			if (_readonly == false || this.m_BindManager.Count > 0)
			{
				// For tables "A" and "B" this gives the path "A.A-B".
				dsAndTablename = mastertable + '.' + relation_name;
				this.m_BindManagerDetails = this.BindingContext[this.m_DataSet, dsAndTablename];
				FillDataGrid(m_DataGridDetails, m_DataSet, dsAndTablename, this.m_BindManagerDetails, m_AccessMode);
				
				if (_readonly)
				{
					this.m_BindManagerDetails.PositionChanged += new EventHandler( OnPositionChangedDetails );
				}

                // если детейл-грид вообще используется:-)
                if (m_DetailsDbNavigator != null)
                {
				    // bind the details navigator
				    SetDbNavigatorProperties(m_DetailsDbNavigator, this.m_BindManagerDetails, m_AccessMode);
                }
			}
			else
			{
				this.m_DetailsDbNavigator.ShowEditButtons = false;
				this.m_DetailsDbNavigator.Enabled = false;
			}


			// Runs after binding so button layout matches the access mode.
			initButtons(_readonly);

			if (_readonly)
			{
				m_DataGrid.Select();
			}
			else 
			{
				m_DataGrid.Focus();
			}
		}


        /// <summary>
        /// In read-only mode Cancel is hidden and OK moves to its place at the right edge.
        /// </summary>
        protected virtual void initButtons(bool _readonly)
        {
            if (_readonly)
            {
                buttonCancel.Visible = false;
                buttonOK.Location = buttonCancel.Location;
            }
        }

		/// <summary>
		/// Moving from row 2 to row 5 unselects row 2, stores 5, enables record editing and selects
		/// row 5; an empty list does nothing.
		/// </summary>
		protected virtual void OnPositionChanged( object sender, EventArgs e)
		{
			if (m_DataGrid != null && m_BindManager != null && m_BindManager.Count > 0)
			{
				if (m_PrevPosition >= 0)
				{
					m_DataGrid.UnSelect(m_PrevPosition);
				}
				m_PrevPosition = m_BindManager.Position;
				this.EditRecordEnable();
				m_DataGrid.Select(m_PrevPosition);
			}
		}

        /// <summary>
        /// Deleting a master row is refused with a warning while the detail manager shows any child
        /// rows of the current master row; detail rows and childless master rows may be deleted.
        /// </summary>
        protected override bool IsDeleteRecordEnabled(BindingManagerBase bindManager)
        {
            if (bindManager == m_BindManager && this.m_BindManagerDetails.Count != 0)
            {
                // Внимание!!!
                // при удалении записей master-detail в режиме редактирования
                // требуется удаление ВСЕХ дочерних записей, связанных с записью мастера
                // которая удаляется. В то же время также требуется запретить удаляение
                // этих дочерних записей в режиме чтения.
                TorreNia.LanveMex.common.gui.messagebox.MessageBox.Show(strings_base.UnableToDeleteParentRecord, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same highlight tracking as OnPositionChanged for the detail grid, without enabling
        /// record editing.
        /// </summary>
        protected virtual void OnPositionChangedDetails( object sender, EventArgs e)
		{
			if (m_DataGridDetails != null && m_BindManagerDetails != null && m_BindManagerDetails.Count > 0)
			{
				if (m_PrevPositionDetails >= 0)
				{
					m_DataGridDetails.UnSelect(m_PrevPositionDetails);
				}
				m_PrevPositionDetails = m_BindManagerDetails.Position;
				m_DataGridDetails.Select(m_PrevPositionDetails);
			}
		}


        /// <summary>
        /// A null grid or manager counts as success; if pending edits can't be ended, closing is
        /// cancelled and false is returned, otherwise the grid's layout is saved.
        /// </summary>
        protected bool CloseGrid(CancelEventArgs e, DbGrid grid, BindingManagerBase manager)
        {
            if (grid != null && manager != null)
            {
                if (!EndGridEditing(grid, manager))
                {
                    e.Cancel = true;
                    return false;
                }
                SaveGridProperties(grid);
            }
            return true;
        }

        /// <summary>
        /// The master grid is closed first, then the details; a failure in either stops here, so
        /// nothing is saved, the height is not stored and the base handler is not called.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!CloseGrid(e, m_DataGrid, m_BindManager))
            {
                return;
            }

            if (!CloseGrid(e, m_DataGridDetails, m_BindManagerDetails))
            {
                return;
            }

            if (System.Windows.Forms.DialogResult.OK == this.DialogResult)
            {
                // Save changes to db
                save();
            }

            using (INode node = GetNodeForThisFormType())
            {
                // The master grid's parent is m_PanelMaster, so this stores the splitter-adjusted
                // panel height that SetSizes reads.
                node.SetValue("MasterHeight", this.m_DataGrid.Parent.Size.Height);
                node.Save();
            }

            base.OnClosing(e);
        }


        /// <summary>
        /// Needs both adapters and the DataSet; with no pending changes it returns silently, and
        /// answering No skips both the write and AcceptChanges.
        /// </summary>
        protected virtual void save()
        {
            if (m_DbDataAdapter != null && m_DataSet != null && m_DbDataAdapterDetails != null)
            {
                if (!m_DataSet.HasChanges())
                {
                    return;
                }

                if (System.Windows.Forms.DialogResult.Yes == YesNoMessage(StandardStrings_OnChangeDataQuestion))
                {
                    ICollection keysList = null;
                    // With no relations in the DataSet, no adapter is called and only
                    // AcceptChanges runs, with a null keys list.
                    if (m_DataSet.Relations.Count > 0)
                    {
                        // Its result is handed to AcceptChanges after the writes.
                        keysList = this.beforeDataChanged(m_DataSet);

                        DataRelation relation = m_DataSet.Relations[m_RelationName];
                        if (relation != null)
                        {
                            // сначала обрабатываем удаленные записи
                            DataSet delsets = m_DataSet.GetChanges(System.Data.DataRowState.Deleted);
                            // Child deletions go first so detail rows leave the database before
                            // their master rows are deleted.
                            if (delsets != null)
                            {
                                // обновляем дочернюю таблицу
                                m_DbDataAdapterDetails.Update(delsets, relation.ChildTable.TableName);
                            }
                            // обновляем таблицу родителя
                            m_DbDataAdapter.Update(m_DataSet, relation.ParentTable.TableName);

                            // теперь остальные записи, измененные и добавленные
                            DataSet sets = m_DataSet.GetChanges(DataRowState.Added | DataRowState.Modified);
                            // Added and modified children go last so new detail rows are written
                            // after the master rows they refer to exist.
                            if (sets != null)
                            {
                                // обновляем дочернюю таблицу
                                m_DbDataAdapterDetails.Update(sets, relation.ChildTable.TableName);
                            }
                        }
                    }

                    // Marks the DataSet's rows as unchanged, using the keys gathered before the
                    // writes.
                    AcceptChanges(m_DataSet, keysList);
                }
            }
        }

		#region Код, автоматически созданный конструктором Windows.Forms
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_Splitter = new System.Windows.Forms.Splitter();
            this.m_MasterDBNavigatorPanel = new System.Windows.Forms.Panel();
            this.m_MasterDbNavigator = new TorreNia.LanveMex.database.gui.DbNavigator();
            this.m_PanelDetails = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.m_DataGridDetails = new TorreNia.LanveMex.database.gui.DbGrid();
            this.m_DetailsDbNavigatorPanel = new System.Windows.Forms.Panel();
            this.m_DetailsDbNavigator = new TorreNia.LanveMex.database.gui.DbNavigator();
            this.m_DataGrid = new TorreNia.LanveMex.database.gui.DbGrid();
            this.m_PanelMaster = new System.Windows.Forms.Panel();
            this.m_MasterDBNavigatorPanel.SuspendLayout();
            this.m_PanelDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridDetails)).BeginInit();
            this.m_DetailsDbNavigatorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGrid)).BeginInit();
            this.m_PanelMaster.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Splitter
            // 
            this.m_Splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_Splitter.Location = new System.Drawing.Point(0, 128);
            this.m_Splitter.Name = "m_Splitter";
            this.m_Splitter.Size = new System.Drawing.Size(480, 3);
            this.m_Splitter.TabIndex = 1;
            this.m_Splitter.TabStop = false;
            // 
            // m_MasterDBNavigatorPanel
            // 
            this.m_MasterDBNavigatorPanel.Controls.Add(this.m_MasterDbNavigator);
            this.m_MasterDBNavigatorPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_MasterDBNavigatorPanel.Location = new System.Drawing.Point(4, 4);
            this.m_MasterDBNavigatorPanel.Name = "m_MasterDBNavigatorPanel";
            this.m_MasterDBNavigatorPanel.Size = new System.Drawing.Size(472, 32);
            this.m_MasterDBNavigatorPanel.TabIndex = 0;
            // 
            // m_MasterDbNavigator
            // 
            this.m_MasterDbNavigator.Location = new System.Drawing.Point(0, 0);
            this.m_MasterDbNavigator.Name = "m_MasterDbNavigator";
            this.m_MasterDbNavigator.Size = new System.Drawing.Size(272, 24);
            this.m_MasterDbNavigator.TabIndex = 0;
            // 
            // m_PanelDetails
            // 
            this.m_PanelDetails.Controls.Add(this.buttonOK);
            this.m_PanelDetails.Controls.Add(this.buttonCancel);
            this.m_PanelDetails.Controls.Add(this.m_DataGridDetails);
            this.m_PanelDetails.Controls.Add(this.m_DetailsDbNavigatorPanel);
            this.m_PanelDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PanelDetails.DockPadding.Bottom = 32;
            this.m_PanelDetails.DockPadding.Left = 4;
            this.m_PanelDetails.DockPadding.Right = 4;
            this.m_PanelDetails.Location = new System.Drawing.Point(0, 131);
            this.m_PanelDetails.Name = "m_PanelDetails";
            this.m_PanelDetails.Size = new System.Drawing.Size(480, 178);
            this.m_PanelDetails.TabIndex = 2;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(312, 152);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 22);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "&OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(400, 152);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 22);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Отмена";
            // 
            // m_DataGridDetails
            // 
            this.m_DataGridDetails.CaptionVisible = false;
            this.m_DataGridDetails.DataMember = "";
            this.m_DataGridDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridDetails.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_DataGridDetails.Location = new System.Drawing.Point(4, 32);
            this.m_DataGridDetails.Name = "m_DataGridDetails";
            this.m_DataGridDetails.Size = new System.Drawing.Size(472, 114);
            this.m_DataGridDetails.TabIndex = 2;
            // 
            // m_DetailsDbNavigatorPanel
            // 
            this.m_DetailsDbNavigatorPanel.Controls.Add(this.m_DetailsDbNavigator);
            this.m_DetailsDbNavigatorPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_DetailsDbNavigatorPanel.Location = new System.Drawing.Point(4, 0);
            this.m_DetailsDbNavigatorPanel.Name = "m_DetailsDbNavigatorPanel";
            this.m_DetailsDbNavigatorPanel.Size = new System.Drawing.Size(472, 32);
            this.m_DetailsDbNavigatorPanel.TabIndex = 1;
            // 
            // m_DetailsDbNavigator
            // 
            this.m_DetailsDbNavigator.Location = new System.Drawing.Point(0, 0);
            this.m_DetailsDbNavigator.Name = "m_DetailsDbNavigator";
            this.m_DetailsDbNavigator.Size = new System.Drawing.Size(272, 24);
            this.m_DetailsDbNavigator.TabIndex = 1;
            // 
            // m_DataGrid
            // 
            this.m_DataGrid.CaptionVisible = false;
            this.m_DataGrid.DataMember = "";
            this.m_DataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_DataGrid.Location = new System.Drawing.Point(4, 36);
            this.m_DataGrid.Name = "m_DataGrid";
            this.m_DataGrid.Size = new System.Drawing.Size(472, 92);
            this.m_DataGrid.TabIndex = 1;
            // 
            // m_PanelMaster
            // 
            this.m_PanelMaster.Controls.Add(this.m_DataGrid);
            this.m_PanelMaster.Controls.Add(this.m_MasterDBNavigatorPanel);
            this.m_PanelMaster.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_PanelMaster.DockPadding.Left = 4;
            this.m_PanelMaster.DockPadding.Right = 4;
            this.m_PanelMaster.DockPadding.Top = 4;
            this.m_PanelMaster.Location = new System.Drawing.Point(0, 0);
            this.m_PanelMaster.Name = "m_PanelMaster";
            this.m_PanelMaster.Size = new System.Drawing.Size(480, 128);
            this.m_PanelMaster.TabIndex = 0;
            // 
            // DbGridMDForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(480, 309);
            this.Controls.Add(this.m_PanelDetails);
            this.Controls.Add(this.m_Splitter);
            this.Controls.Add(this.m_PanelMaster);
            this.Name = "DbGridMDForm";
            this.m_MasterDBNavigatorPanel.ResumeLayout(false);
            this.m_PanelDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridDetails)).EndInit();
            this.m_DetailsDbNavigatorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGrid)).EndInit();
            this.m_PanelMaster.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}

/*
 * Dialog that shows one table in a grid with a navigator and OK and Cancel buttons. A subclass
 * calls one of the init overloads, which fills m_DataSet through DbConnectionFactory, keeps the
 * returned adapter and binds the grid and navigator to one binding manager. On close, OK ends grid
 * editing, writes the changes back through that adapter and accepts them with keys gathered by
 * getKeysList. Any other result asks ExitWithoutSavingChanges first. Either path can cancel the
 * close and keep the form open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.connections.vistadb;
using TorreNia.LanveMex.security;
using VistaDB.Provider;

namespace TorreNia.LanveMex.database.gui
{
    /// <summary>
    /// Summary description for DbGridForm.
    /// </summary>
    public class DbGridForm : DbGridFormBase
    {
        #region controls
        protected System.Windows.Forms.Panel panelButtons;
        protected System.Windows.Forms.Button buttonOK;
        protected System.Windows.Forms.Panel m_NavigatorPanel;
        protected DbGrid m_DataGrid;
        protected System.Windows.Forms.Button buttonCancel;
        protected System.Windows.Forms.Panel m_WorkPanel;
        protected DbNavigator m_DBNavigator;
        #endregion controls

        protected System.Data.Common.DbDataAdapter m_DbDataAdapter;
        protected System.Windows.Forms.BindingManagerBase m_BindManager;

        /// <summary>
        /// Grid row last highlighted by OnPositionChanged; -1 means no row has been highlighted
        /// yet.
        /// </summary>
        protected int m_PrevPosition = -1;

        public DbGridForm(IDatabaseConnector connector, GuiAccessMode accessMode, IAccessController AccessController)
            : base(connector, accessMode, AccessController)
        {
            InitializeComponent();
        }

        public DbGridForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads every column of the named table; the table name also serves as the DataSet table
        /// name.
        /// </summary>
        protected virtual void init(string tablename)
        {
            init(tablename,"SELECT * FROM " + tablename,false);
        }

        protected virtual void init(string tablename, string sql)
        {
            init(tablename, sql, false);
        }


        /// <summary>
        /// Must run after InitializeComponent, because it uses m_DataGrid and m_DBNavigator.
        /// </summary>
        protected virtual void init(string tablename, string sql, bool bFillChema)
        {
            bool ro = (m_AccessMode == GuiAccessMode.ReadOnly);

            m_DataSet = new DataSet();
            m_DbDataAdapter = DbConnectionFactory.FillDataSet( m_DatabaseConnector, m_DataSet, sql, tablename, ro,
                bFillChema);
            //init binding manager
            m_BindManager = BindingContext[m_DataSet, tablename];
            // Row highlighting on position change is wired up only in read-only mode.
            if (ro)
            {
                m_BindManager.PositionChanged += new EventHandler(OnPositionChanged);
            }
            FillDataGrid(m_DataGrid, m_DataSet, tablename, m_BindManager, m_AccessMode);
            SetDbNavigatorProperties(m_DBNavigator, m_BindManager, m_AccessMode);

            if (ro)
            {
                m_DataGrid.Select();
            }
            else
            {
                m_DataGrid.Focus(); //sets focus to the grid so that pressing enter the first time highlights the first item.   
            }

            EditRecordEnable();
        }

		/// <summary>
		/// Disposes the grid and the DataSet only when called from Dispose, not from a finalizer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (m_DataGrid != null)
                {
                    m_DataGrid.Dispose();
                }

                if (m_DataSet != null)
                {
                    m_DataSet.Dispose();
                }
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Returns null when there are no changes, no table name, no such table among the changes
        /// or no primary key. Otherwise it lists the values of the first primary-key column only,
        /// so a composite key contributes just its first column.
        /// </summary>
        protected override ICollection getKeysList(DataSet changes)
        {
            if (changes == null)
            {
                return null;
            }

            string tablename = m_DataGrid.DataMember;
            if (tablename == null)
            {
                return null;
            }
            
            DataTable table = changes.Tables[tablename];
            if (table == null)
            {
                return null;
            }

            if (table.PrimaryKey == null)
            {
                return null;
            }

            if (table.PrimaryKey.Length == 0)
            {
                return null;
            }

            string primaryKeyField = table.PrimaryKey[0].ColumnName;
            if (primaryKeyField == null)
            {
                return null;
            }

            return getFieldsList(changes, tablename, primaryKeyField);
        }

        /// <summary>
        /// Example: moving from row 2 to row 5 unselects row 2, stores 5, refreshes the edit state,
        /// then selects row 5; at the start, -1 skips the unselect.
        /// </summary>
        protected virtual void OnPositionChanged(object sender, EventArgs e)
        {
            if (m_DataGrid != null && m_BindManager != null)
            {
                if (m_PrevPosition >= 0)
                    m_DataGrid.UnSelect(m_PrevPosition);

                m_PrevPosition = m_BindManager.Position;

                EditRecordEnable();

                if (m_PrevPosition >= 0)
                    m_DataGrid.Select(m_PrevPosition);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The grid layout is saved on every close attempt, even one that is later cancelled.
            SaveGridProperties(m_DataGrid);

            if (DialogResult.OK == DialogResult)
            {
                if (!EndGridEditing(m_DataGrid, m_BindManager))
                {
                    e.Cancel = true;
                    return;
                }

                if (!save())
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // With Cancel or any other non-OK result, a false answer about discarding changes
                // keeps the form open.
                if (!ExitWithoutSavingChanges(m_DataSet))
                {
                    e.Cancel = true;
                    return;
                }
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Returns true when there is nothing to write. Returns false only when the adapter Update
        /// throws, after showing an error, and leaves the DataSet changes pending.
        /// </summary>
        protected virtual bool save()
        {
            if (m_DbDataAdapter != null && m_DataSet != null && m_DataGrid != null)
            {
                if (m_DataSet.HasChanges())
                {
                    string tablename = m_DataGrid.DataMember;
                    ICollection keysList = null;
                    
                    if (tablename != null)
                    {
                        // Keys are taken before Update, while the DataSet still reports the
                        // changed rows.
                        keysList = beforeDataChanged(m_DataSet);  
                        try
                        {
                            m_DbDataAdapter.Update(m_DataSet, tablename);
                        }
                        catch (Exception)
                        {
                            ErrorMessage(strings_base.DbForm_InputError_Message);
                            return false;
                        }
                    }
                    // Receives the keys gathered before the update.
                    AcceptChanges(m_DataSet, keysList);
                }
            }
            return true;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DbGridForm));
            this.m_DBNavigator = new TorreNia.LanveMex.database.gui.DbNavigator();
            this.m_WorkPanel = new System.Windows.Forms.Panel();
            this.m_DataGrid = new TorreNia.LanveMex.database.gui.DbGrid();
            this.m_NavigatorPanel = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.m_WorkPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGrid)).BeginInit();
            this.m_NavigatorPanel.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_DBNavigator
            // 
            this.m_DBNavigator.AccessibleDescription = resources.GetString("m_DBNavigator.AccessibleDescription");
            this.m_DBNavigator.AccessibleName = resources.GetString("m_DBNavigator.AccessibleName");
            this.m_DBNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_DBNavigator.Anchor")));
            this.m_DBNavigator.AutoScroll = ((bool)(resources.GetObject("m_DBNavigator.AutoScroll")));
            this.m_DBNavigator.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_DBNavigator.AutoScrollMargin")));
            this.m_DBNavigator.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_DBNavigator.AutoScrollMinSize")));
            this.m_DBNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_DBNavigator.BackgroundImage")));
            this.m_DBNavigator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_DBNavigator.Dock")));
            this.m_DBNavigator.Enabled = ((bool)(resources.GetObject("m_DBNavigator.Enabled")));
            this.m_DBNavigator.Font = ((System.Drawing.Font)(resources.GetObject("m_DBNavigator.Font")));
            this.m_DBNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_DBNavigator.ImeMode")));
            this.m_DBNavigator.Location = ((System.Drawing.Point)(resources.GetObject("m_DBNavigator.Location")));
            this.m_DBNavigator.Name = "m_DBNavigator";
            this.m_DBNavigator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_DBNavigator.RightToLeft")));
            this.m_DBNavigator.Size = ((System.Drawing.Size)(resources.GetObject("m_DBNavigator.Size")));
            this.m_DBNavigator.TabIndex = ((int)(resources.GetObject("m_DBNavigator.TabIndex")));
            this.m_DBNavigator.Visible = ((bool)(resources.GetObject("m_DBNavigator.Visible")));
            // 
            // m_WorkPanel
            // 
            this.m_WorkPanel.AccessibleDescription = resources.GetString("m_WorkPanel.AccessibleDescription");
            this.m_WorkPanel.AccessibleName = resources.GetString("m_WorkPanel.AccessibleName");
            this.m_WorkPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_WorkPanel.Anchor")));
            this.m_WorkPanel.AutoScroll = ((bool)(resources.GetObject("m_WorkPanel.AutoScroll")));
            this.m_WorkPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_WorkPanel.AutoScrollMargin")));
            this.m_WorkPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_WorkPanel.AutoScrollMinSize")));
            this.m_WorkPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_WorkPanel.BackgroundImage")));
            this.m_WorkPanel.Controls.Add(this.m_DataGrid);
            this.m_WorkPanel.Controls.Add(this.m_NavigatorPanel);
            this.m_WorkPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_WorkPanel.Dock")));
            this.m_WorkPanel.DockPadding.Bottom = 30;
            this.m_WorkPanel.DockPadding.Left = 3;
            this.m_WorkPanel.DockPadding.Right = 3;
            this.m_WorkPanel.DockPadding.Top = 3;
            this.m_WorkPanel.Enabled = ((bool)(resources.GetObject("m_WorkPanel.Enabled")));
            this.m_WorkPanel.Font = ((System.Drawing.Font)(resources.GetObject("m_WorkPanel.Font")));
            this.m_WorkPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_WorkPanel.ImeMode")));
            this.m_WorkPanel.Location = ((System.Drawing.Point)(resources.GetObject("m_WorkPanel.Location")));
            this.m_WorkPanel.Name = "m_WorkPanel";
            this.m_WorkPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_WorkPanel.RightToLeft")));
            this.m_WorkPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_WorkPanel.Size")));
            this.m_WorkPanel.TabIndex = ((int)(resources.GetObject("m_WorkPanel.TabIndex")));
            this.m_WorkPanel.Text = resources.GetString("m_WorkPanel.Text");
            this.m_WorkPanel.Visible = ((bool)(resources.GetObject("m_WorkPanel.Visible")));
            // 
            // m_DataGrid
            // 
            this.m_DataGrid.AccessibleDescription = resources.GetString("m_DataGrid.AccessibleDescription");
            this.m_DataGrid.AccessibleName = resources.GetString("m_DataGrid.AccessibleName");
            this.m_DataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_DataGrid.Anchor")));
            this.m_DataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_DataGrid.BackgroundImage")));
            this.m_DataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_DataGrid.CaptionFont")));
            this.m_DataGrid.CaptionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_DataGrid.CaptionText = resources.GetString("m_DataGrid.CaptionText");
            this.m_DataGrid.CaptionVisible = false;
            this.m_DataGrid.DataMember = "";
            this.m_DataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_DataGrid.Dock")));
            this.m_DataGrid.Enabled = ((bool)(resources.GetObject("m_DataGrid.Enabled")));
            this.m_DataGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_DataGrid.Font")));
            this.m_DataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_DataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_DataGrid.ImeMode")));
            this.m_DataGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_DataGrid.Location")));
            this.m_DataGrid.Name = "m_DataGrid";
            this.m_DataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_DataGrid.RightToLeft")));
            this.m_DataGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_DataGrid.Size")));
            this.m_DataGrid.TabIndex = ((int)(resources.GetObject("m_DataGrid.TabIndex")));
            this.m_DataGrid.Visible = ((bool)(resources.GetObject("m_DataGrid.Visible")));
            // 
            // m_NavigatorPanel
            // 
            this.m_NavigatorPanel.AccessibleDescription = resources.GetString("m_NavigatorPanel.AccessibleDescription");
            this.m_NavigatorPanel.AccessibleName = resources.GetString("m_NavigatorPanel.AccessibleName");
            this.m_NavigatorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_NavigatorPanel.Anchor")));
            this.m_NavigatorPanel.AutoScroll = ((bool)(resources.GetObject("m_NavigatorPanel.AutoScroll")));
            this.m_NavigatorPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_NavigatorPanel.AutoScrollMargin")));
            this.m_NavigatorPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_NavigatorPanel.AutoScrollMinSize")));
            this.m_NavigatorPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_NavigatorPanel.BackgroundImage")));
            this.m_NavigatorPanel.Controls.Add(this.m_DBNavigator);
            this.m_NavigatorPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_NavigatorPanel.Dock")));
            this.m_NavigatorPanel.Enabled = ((bool)(resources.GetObject("m_NavigatorPanel.Enabled")));
            this.m_NavigatorPanel.Font = ((System.Drawing.Font)(resources.GetObject("m_NavigatorPanel.Font")));
            this.m_NavigatorPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_NavigatorPanel.ImeMode")));
            this.m_NavigatorPanel.Location = ((System.Drawing.Point)(resources.GetObject("m_NavigatorPanel.Location")));
            this.m_NavigatorPanel.Name = "m_NavigatorPanel";
            this.m_NavigatorPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_NavigatorPanel.RightToLeft")));
            this.m_NavigatorPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_NavigatorPanel.Size")));
            this.m_NavigatorPanel.TabIndex = ((int)(resources.GetObject("m_NavigatorPanel.TabIndex")));
            this.m_NavigatorPanel.Text = resources.GetString("m_NavigatorPanel.Text");
            this.m_NavigatorPanel.Visible = ((bool)(resources.GetObject("m_NavigatorPanel.Visible")));
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
            this.buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
            this.buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
            this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
            this.buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
            this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
            this.buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
            this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
            this.buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
            this.buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
            this.buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
            this.buttonCancel.Text = resources.GetString("buttonCancel.Text");
            this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
            this.buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));

            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = resources.GetString("buttonOK.AccessibleDescription");
            this.buttonOK.AccessibleName = resources.GetString("buttonOK.AccessibleName");
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOK.Anchor")));
            this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOK.Dock")));
            this.buttonOK.Enabled = ((bool)(resources.GetObject("buttonOK.Enabled")));
            this.buttonOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOK.FlatStyle")));
            this.buttonOK.Font = ((System.Drawing.Font)(resources.GetObject("buttonOK.Font")));
            this.buttonOK.Image = ((System.Drawing.Image)(resources.GetObject("buttonOK.Image")));
            this.buttonOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.ImageAlign")));
            this.buttonOK.ImageIndex = ((int)(resources.GetObject("buttonOK.ImageIndex")));
            this.buttonOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOK.ImeMode")));
            this.buttonOK.Location = ((System.Drawing.Point)(resources.GetObject("buttonOK.Location")));
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOK.RightToLeft")));
            this.buttonOK.Size = ((System.Drawing.Size)(resources.GetObject("buttonOK.Size")));
            this.buttonOK.TabIndex = ((int)(resources.GetObject("buttonOK.TabIndex")));
            this.buttonOK.Text = resources.GetString("buttonOK.Text");
            this.buttonOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.TextAlign")));
            this.buttonOK.Visible = ((bool)(resources.GetObject("buttonOK.Visible")));
            // 
            // panelButtons
            // 
            this.panelButtons.AccessibleDescription = resources.GetString("panelButtons.AccessibleDescription");
            this.panelButtons.AccessibleName = resources.GetString("panelButtons.AccessibleName");
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelButtons.Anchor")));
            this.panelButtons.AutoScroll = ((bool)(resources.GetObject("panelButtons.AutoScroll")));
            this.panelButtons.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelButtons.AutoScrollMargin")));
            this.panelButtons.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelButtons.AutoScrollMinSize")));
            this.panelButtons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelButtons.BackgroundImage")));
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelButtons.Dock")));
            this.panelButtons.Enabled = ((bool)(resources.GetObject("panelButtons.Enabled")));
            this.panelButtons.Font = ((System.Drawing.Font)(resources.GetObject("panelButtons.Font")));
            this.panelButtons.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelButtons.ImeMode")));
            this.panelButtons.Location = ((System.Drawing.Point)(resources.GetObject("panelButtons.Location")));
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelButtons.RightToLeft")));
            this.panelButtons.Size = ((System.Drawing.Size)(resources.GetObject("panelButtons.Size")));
            this.panelButtons.TabIndex = ((int)(resources.GetObject("panelButtons.TabIndex")));
            this.panelButtons.Text = resources.GetString("panelButtons.Text");
            this.panelButtons.Visible = ((bool)(resources.GetObject("panelButtons.Visible")));
            // 
            // DbGridForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.buttonCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.m_WorkPanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "DbGridForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.m_WorkPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGrid)).EndInit();
            this.m_NavigatorPanel.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code

    }
}

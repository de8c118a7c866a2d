/*
 * Base Windows Forms class for database-backed editing forms. It holds a connection taken from a
 * connector, an access mode and an access controller, and gives subclasses hooks for edit
 * permission, delete checks, column captions and window placement. Events let outside code veto
 * edits and deletes and observe saves: beforeDataChanged collects keys of modified rows and raises
 * OnBeforeDataChanged, then AcceptChanges commits the DataSet, marks the form changed and raises
 * OnAfterDataChanged with those keys. The constructors run InitializeComponent before Init, so the
 * window-state helper already exists and SetName replaces the designer name. Closing the form
 * disposes it, and Dispose saves the window-state storage node.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.gui.SeekBar;
using TorreNia.LanveMex.common.gui.calendar;
using TorreNia.LanveMex.common.gui.data;
using TorreNia.LanveMex.common.gui.forms;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.gui.utils;
using TorreNia.LanveMex.common.gui.valuesselection;
using TorreNia.LanveMex.common.gui.valuesselection.DataStoreSelectMethod;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.security;
using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;

namespace TorreNia.LanveMex.database.gui
{
	/// <summary>
	/// Summary description for DbForm.
	/// </summary>
	public class DbForm : Form, IDbForm
    {
		#region fields and properties
		/// <summary>
		/// Created in InitializeComponent with AutoSave on. InitPersistWindowState later turns
		/// AutoSave off and gives it the storage node that Dispose saves.
		/// </summary>
		protected PersistWindowState m_PersistWindowState;
		/// <summary>
		/// Starts as ReadOnly, which the parameterless constructor keeps. The protected
		/// constructors replace it through Init.
		/// </summary>
		protected GuiAccessMode	m_AccessMode = GuiAccessMode.ReadOnly;
		protected IAccessController m_AccessController;
		/// <summary>
		/// Set only when Init receives a non-null connector. GetRecordCount runs its query on it,
		/// so with the parameterless constructor it stays null.
		/// </summary>
		protected IDbConnection m_Connection = null;
        protected IDatabaseConnector m_DatabaseConnector = null;
        /// <summary>
        /// Set by AcceptChanges and read through IsDataChanged, which RunSupplementaryForm uses to
        /// report whether a child dialog saved anything. In this code it is only ever set to true,
        /// so once set it stays true for the life of the form.
        /// </summary>
        protected bool m_DataChanged = false;
        // stores pathan to site in the navigation tree (i.e my computer/system info/settings)
        protected string m_NodePath;

        /// <summary>
        /// Returns the form itself, so code holding only the IDbForm interface can still reach the
        /// Form.
        /// </summary>
        public Form Form
        {
            get 
            {
                return this;
            }
        }

        /// <summary>
        /// even hander called before user start editing form
        /// </summary>
        private BeforeEditRecord onEditRecord;
		/// <summary>
		/// Adding a handler calls EditRecordEnable at once, so editing is re-evaluated against the
		/// new handler. Removing a handler does not re-evaluate.
		/// </summary>
		public event BeforeEditRecord OnEditRecord
		{
			add
			{
				onEditRecord += value;
				EditRecordEnable();
			}
			remove
			{
				onEditRecord -= value;
			}
		}

		/// <summary>
		/// event handler called before saving the changes
		/// </summary>
		private BeforeDataChanged onBeforeDataChanged;
		/// <summary>
		/// Raised by beforeDataChanged before a save, with the keys of the modified rows (or null).
		/// </summary>
		public event BeforeDataChanged OnBeforeDataChanged
		{
			add
			{
				onBeforeDataChanged += value;
			}
			remove
			{
				onBeforeDataChanged -= value;
			}
		}

        /// <summary>
        /// event handler called after saving changes
        /// </summary>
        private AfterDataChanged onAfterDataChanged;
        /// <summary>
        /// Raised by AcceptChanges after the DataSet has been committed, with whatever key
        /// collection the caller passed in.
        /// </summary>
        public event AfterDataChanged OnAfterDataChanged
        {
            add
            {
                onAfterDataChanged += value;
            }
            remove
            {
                onAfterDataChanged -= value;
            }
        }

        /// <summary>
        /// handler for OK button clicked of the EndDialogButton on the form
        /// </summary>
        public event OnEndDialogButtonClickedDelegate OkClicked;
        /// <summary>
        /// With no subscribers the OK click goes ahead. With several subscribers, the multicast
        /// call returns only the last handler's result.
        /// </summary>
        protected bool OnOkClicked()
        {
            return (null == OkClicked) ? true : OkClicked(this);
        }

        /// <summary>
        /// handler for delete button clicked
        /// </summary>
        private BeforeDeleteRecord onDeleteRecordHandler;
        /// <summary>
        /// Handlers are consulted through onDeleteRecord. A false result vetoes the delete, and the
        /// ref message is shown to the user.
        /// </summary>
        public event BeforeDeleteRecord OnDeleteRecord
        {
            add
            {
                onDeleteRecordHandler += value;
            }

            remove
            {
                onDeleteRecordHandler -= value;
            }
        }

        /// <summary>
        /// handler for Cancel button clicked of the EndDialogButton on the form
        /// </summary>
        public event OnEndDialogButtonClickedDelegate CancelClicked;
        protected bool OnCancelClicked()
        {
            return (null == CancelClicked) ? true : CancelClicked(this);
        }
        #endregion fields

		/// <summary>
		/// Edit, unlike the ReadOnly starting value of m_AccessMode.
		/// </summary>
		public static readonly GuiAccessMode DefaultAccessMode = GuiAccessMode.Edit;

        #region constructors
		/// <summary>
		/// Designer constructor: with no connector, m_Connection stays null and the access mode
		/// stays ReadOnly.
		/// </summary>
		public DbForm()
		{
            // Required for Windows Form Designer support
			InitializeComponent();
		}


        /// <summary>
        /// InitializeComponent must run first, so that SetName inside Init overrides the "DbForm"
        /// name the designer code assigns.
        /// </summary>
        protected DbForm(IDatabaseConnector connector, GuiAccessMode accessMode, IAccessController AccessController)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			Init(connector, accessMode, AccessController);
		}

        protected DbForm(IDatabaseConnector connector, GuiAccessMode accessMode, IAccessController AccessController, string nodePath)
        {
            // Stored before InitializeComponent and Init, so overrides of Init or SetName called
            // during construction already see the node path.
            m_NodePath = nodePath;

            // Required for Windows Form Designer support
            InitializeComponent();
            Init(connector, accessMode, AccessController);
        }

        /// <summary>
        /// A null connector is accepted: m_Connection stays null, while the access mode and
        /// controller are still stored.
        /// </summary>
        protected virtual void Init(IDatabaseConnector connector, GuiAccessMode accessMode, IAccessController AccessController)
		{
			m_AccessMode = accessMode;
            if (connector != null)
                m_Connection = connector.GetConnection();
            m_DatabaseConnector = connector;
			m_AccessController = AccessController;
            this.SetName();
		}

        /// <summary>
        /// This method sets Form name which is used when the form is stored in the configuration
        /// </summary>
        protected virtual void SetName()
        {
            string data = this.GetType().Name;
            //we need to strip a namespace out
            int i = data.LastIndexOf('.') + 1;
            // LastIndexOf returns -1 when there is no dot, which makes i 0; a trailing dot makes i
            // equal the length. Both cases keep the whole name. For "a.B", i is 2 and the name
            // becomes "B".
            if (i > 0 && i < data.Length)
            {
                data = data.Substring(i);
            }

            this.Name = data;
            return;
        }
        #endregion constructors

        /// <summary>
        /// Localized text that CheckNewRecordRequiredControls attaches to empty required controls.
        /// </summary>
        protected string StandardStrings_ValueRequired
        {
            get
            {
                return strings_base.ErrorMessage_ValueRequired;
            }
        }

		protected string StandardStrings_InvalidNumberFormat
		{
			get
			{
				return strings_base.DbForm_Message_InvalidNumberFormat;
			}
		}

		protected string StandardStrings_NumberFormatRangeError
		{
			get
			{
				return strings_base.DbForm_Message_NumberFormatRangeError;
			}
		}

		protected string StandardStrings_OnChangeDataQuestion
		{
			get
			{
				return strings_base.DbForm_OnChangeDataQuestion;
			}
		}

        /// <summary>
        /// sets column captions
        /// </summary>
        /// <param name="columns"></param>
        protected virtual void LoadColumnsNames(DataColumnCollection columns)
        {
            // Hidden columns are skipped entirely: they get neither the friendly caption nor the
            // OverrideColumnCaption hook.
            foreach (DataColumn column in columns)
            {
                // don't set caption for calculated columns
                if (column.ColumnMapping != MappingType.Hidden)
                {
                    // sets column's caption
                    column.Caption = UserFriendlyNamesProvider.GetUserFriendlyColumnName(column);
                    // e.g. some form needs to override a caption
                    OverrideColumnCaption(column);
                }
            }

            return;
        }

        /// <summary>
        /// overrides caption name if needed
        /// </summary>
        /// <param name="column"></param>
        protected virtual void OverrideColumnCaption(DataColumn column)
        {
            return;
        }

        /// <summary>
        /// The IsDisposed check stops a second Dispose call, such as the owner disposing after
        /// OnClosed already did, from saving the storage node again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.IsDisposed)
            {
                INode node = null;
                if (m_PersistWindowState != null)
                {
                    node = m_PersistWindowState.StorageEntry;
                }

                if (node != null)
                {
                    node.Save();
                    node.Dispose();
                }
            }

            base.Dispose(disposing);
        }

		/// <summary>
		/// returns true if form was edited, false otherwise
		/// </summary>
		/// <returns></returns>
        public bool IsDataChanged()
        {
            return m_DataChanged;
        }

        #region row functions
        /// <summary>
        /// Returns false at the first non-nullable column whose value in the underlying row is
        /// null. For example, a table with a required Name column and a row whose Name is DBNull
        /// gives false. A null row view counts as valid.
        /// </summary>
        protected virtual bool CheckRowValues(DataRowView row)
        {
            if (null != row)
            {
                foreach(DataColumn col in row.DataView.Table.Columns)
                {
                    if (false == col.AllowDBNull)
                    {
                        if (row.Row.IsNull(col.ColumnName))
                            return false;
                    }
                }
            }

            return true;
        }
        #endregion row functions

        #region helper functions
		/// <summary>
		/// ShowDialog blocks until the child closes. The changed flag is read afterwards; it is a
		/// plain field, so it stays readable even though the child's OnClosed has already disposed
		/// it.
		/// </summary>
		protected virtual bool RunSupplementaryForm(DbForm form)
		{
			// The supplementary dialog should be modal
			form.Owner = this;
			form.ShowInTaskbar = false;

			form.ShowDialog();

			bool bChanged = form.IsDataChanged();
			form.Dispose();
        
			return bChanged;
		}


		/// <summary>
		/// A null message shows nothing.
		/// </summary>
		protected void WarningMessage(string message)
		{
			if (null != message)
			{
				MessageBox.Show(message, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Warning);
			}
		}

		protected void ErrorMessage(string message)
		{
			if (null != message)
			{
				MessageBox.Show(message, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// A null message returns DialogResult.None without showing a box, so callers that compare
		/// with Yes treat it as no.
		/// </summary>
		protected DialogResult YesNoMessage(string message)
		{
			return (message != null) ? MessageBox.Show(message, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Question) : DialogResult.None;
		}

		protected DialogResult YesNoCancelMessage(string message)
		{
			return (message != null) ? MessageBox.Show(message, MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button1, MessageBoxIcon.Question) : DialogResult.None;
		}

		/// <summary>
		/// Builds the query from raw text: ("Orders", "CustomerID=5") becomes SELECT COUNT(*) FROM
		/// Orders WHERE CustomerID=5. The caller must supply a valid condition. A null scalar gives
		/// 0, and the unboxing cast needs the provider to return an Int32.
		/// </summary>
		protected int	GetRecordCount(string tableName, string condition)
		{
			StringBuilder	sb = new StringBuilder(64).Append("SELECT COUNT(*) FROM ").Append(tableName).Append(" WHERE ").Append(condition);
			object ob = DbConnectionFactory.ExecuteScalar(m_Connection, sb.ToString());
			if (ob == null)
				return 0;
			return 	(int)ob;
		}

		/// <summary>
		/// Turns a value into SQL literal text for the delete check. Numeric types use the
		/// invariant culture, so 1.5 is written as "1.5" and never as "1,5".
		/// </summary>
		private static string ToSqlLiteral(object value)
		{
			if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is decimal || value is float || value is double)
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}

			// A non-numeric value other than a string is still emitted bare when its invariant text
			// parses as a decimal. Strings and anything that fails to parse are quoted, so O'Brien
			// becomes 'O''Brien'.
			string text = Convert.ToString(value, CultureInfo.InvariantCulture);
			decimal number;
			if (!(value is string) && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
			{
				return number.ToString(CultureInfo.InvariantCulture);
			}

			return "'" + text.Replace("'", "''") + "'";
		}

		/// <summary>
		/// The base returns null, so beforeDataChanged passes null keys unless a subclass overrides
		/// this.
		/// </summary>
		protected virtual ICollection getKeysList(DataSet changes)
		{
			return null;
		}

		/// <summary>
		/// Returns the column's value from every row in table order, duplicates and DBNull
		/// included. Returns null for a missing dataset, table or column, and also for a table with
		/// no rows, because the list is only created on the first row.
		/// </summary>
		protected virtual ICollection getFieldsList(DataSet dataset, string tablename, string columnname)
		{
			if (dataset == null || tablename == null || columnname == null)
				return null;
			DataTable	table = dataset.Tables[tablename];
			if (table == null)
				return null;
			int	columnindex = table.Columns.IndexOf(columnname);
			if (columnindex < 0)
				return null;

			ArrayList values = null;
			foreach(DataRow row in table.Rows)
			{
				if (values == null)
					values = new ArrayList();
				values.Add(row[columnindex]);
			}
			return values;
		}

        /// <summary>
        /// delegate for beforeDataChanged event
        /// </summary>
		protected virtual ICollection beforeDataChanged(DataSet dataset)
        {
            ICollection keys = null;
            if (dataset != null && dataset.HasChanges())
            {
                keys = this.getKeysList(dataset.GetChanges(DataRowState.Modified));
            }

            if (null != this.onBeforeDataChanged)
                this.onBeforeDataChanged(this, keys);

            return keys;
        }

        /// <summary>
        /// accepts changes of the dataset if any
        /// </summary>
        /// <param name="dataSet"></param>
        protected virtual void AcceptChanges(DataSet dataSet, ICollection modifed)
        {
            if (null == dataSet)
                return;

            this.m_DataChanged = true;
            dataSet.AcceptChanges();

            if (this.onAfterDataChanged != null)
                this.onAfterDataChanged(this, modifed);

            return;
        }
        #endregion helper functions

        #region access control functions
        /// <summary>
        /// Asks the edit handler whether the current record (from GetRecordID) may be edited. The
        /// handler's ref message is discarded. With several handlers only the last one's result
        /// counts; with none, editing is enabled.
        /// </summary>
        protected virtual void EditRecordEnable()
        {
            if (null != this.onEditRecord)
            {
                string msg = string.Empty;
                // verifies access rights to enable/disable editing of the details
                this.EditEnable(this.onEditRecord(this, this.GetRecordID(), ref msg));
            }
            else
            {
                this.EditEnable(true);
            }

            return;
        }

        /// <summary>
        /// The base ignores the flag; subclasses override this to enable or disable their controls.
        /// </summary>
        protected virtual void EditEnable(bool bEnable)
        {
            return;
        }

        /// <summary>
        ///  BEWARE: base method always return 0 i.e not selected
        /// </summary>
        /// <returns></returns>
        protected virtual int GetRecordID()
        {
            return 0;
        }

        /// <summary>
        /// Returns the current row's id, or 0 in any of these cases: null arguments, an empty
        /// binding, a current item that is not a DataRowView, a new row, a null or DBNull value, or
        /// a value that is not a boxed Int32. For example, a long id of 7 gives 0, because the
        /// unboxing cast fails and the exception is swallowed.
        /// </summary>
        protected virtual int GetRecordID(BindingManagerBase bindManager, string field)
        {
            if (null == bindManager || null == field)
            {
                return 0;
            }

            if (bindManager.Count == 0)
            {
                return 0;
            }

            DataRowView row = bindManager.Current as DataRowView;
            if (null == row)
            {
                return 0;
            }

            if (row.IsNew)
            {
                return 0;
            }

            // row is not new, i.e it has non-empty id column
            object tmp = row[field];
            if (null == tmp)
            {
                return 0;
            }

            if (System.DBNull.Value == tmp)
            {
                return 0;
            }

            int iid = 0;
            try
            {
                iid = (int)tmp;
            }
            catch (Exception)
            {
            }

            return iid;

        }


        /// <summary>
        /// Checks each item in order. For a non-null field value it counts referencing rows; for
        /// example, Field "ID" = 5 against Orders.CustomerID queries SELECT COUNT(*) FROM Orders
        /// WHERE CustomerID=5. Any match shows an error and forbids the delete. A null row, null
        /// items or a new row allow the delete without any query.
        /// </summary>
        protected virtual bool IsDeleteRecordEnabled(DataRowView row, OnDeleteCheckedItem[] checked_items)
        {
            if (null == row || null == checked_items)
            {
                return true;
            }

            // row is new
            if (row.IsNew)
            {
                return true;
            }

            for (int icheked = 0; icheked < checked_items.Length; icheked++)
            {
                object tmp = row[checked_items[icheked].Field];
                if (null != tmp && DBNull.Value != tmp)
                {
                    int iRows = this.GetRecordCount(checked_items[icheked].CheckedTableName, checked_items[icheked].CheckedTableNameField + '=' + ToSqlLiteral(tmp));
                    if (0 < iRows)
                    {
                        string errorMsg = checked_items[icheked].ErrorMessage;
                        if (null == errorMsg || errorMsg == string.Empty)
                        {
                            errorMsg = strings_base.UnableToDeleteRecord;
                        }

                        this.ErrorMessage(errorMsg);
                        return false; // don't allow to delete record
                    }
                    else
                    {
                        if (null != this.onDeleteRecordHandler)
                        {
                            // Only when nothing references the value and the item marks its field
                            // as an ID is the delete handler asked, with the value cast to int.
                            // The cast needs a boxed Int32. If several items are IDs, the handler
                            // may run once per item.
                            if ((checked_items[icheked].FieldIsID) && (false == this.onDeleteRecord((int)tmp)))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // all checks are performed, delete record is allowed
            return true;
        }


        /// <summary>
        /// classes which inherited from the current one to verify access rights can override it
        /// </summary>
        /// <param name="id">key</param>
        protected virtual bool onDeleteRecord(int id)
        {
            if (null != this.onDeleteRecordHandler)
            {
                string msg = string.Empty;
                if (false == this.onDeleteRecordHandler(this, id, ref msg))
                {
                    if (msg == string.Empty)
                    {
                        msg = strings_base.UnableToDeleteRecord;
                    }

                    MessageBox.Show(msg, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The base overload allows every delete.
        /// </summary>
        protected virtual bool IsDeleteRecordEnabled(BindingManagerBase bindManager)
        {
            return true;
        }
#endregion access control functions

        /// <summary>
        /// True only for Yes; No, or a dismissed box, gives false.
        /// </summary>
        protected bool UserWantsToExitWithoutSavingChanges()
        {
            return (DialogResult.Yes == YesNoMessage(strings_base.ConfirmExitWithoutSaving));  
        }

        /// <summary>
        /// Short-circuits, so a question is asked only when the dataset has pending changes. A null
        /// or unchanged dataset lets the form close at once.
        /// </summary>
        protected virtual bool ExitWithoutSavingChanges(DataSet dataset)
		{
			// no confirmation is required if there is no changes in the dataset
			return ((null == dataset) || (false == dataset.HasChanges()) || UserWantsToExitWithoutSavingChanges());
		}

		protected INode GetNodeForThisFormType()
		{
            return ConfiguratorFactory.SharedConfigurator.GetNodeForType(this.GetType());
		}

		/// <summary>
		/// Null and empty subnode names are rejected before the configuration lookup.
		/// </summary>
		protected INode GetSubNodeForThisFormType(string subnode)
		{
			if (subnode == string.Empty || (null == subnode))
				throw new ArgumentException("must not be null");

			return ConfiguratorFactory.SharedConfigurator.GetNodeForType(this.GetType(), subnode);
		}


		/// <summary>
		/// Attaches the configuration node for this form type and switches off the AutoSave that
		/// InitializeComponent set. Dispose saves that node explicitly.
		/// </summary>
		protected virtual bool InitPersistWindowState()
		{
            m_PersistWindowState.Parent = this;
            m_PersistWindowState.StorageEntry = this.GetNodeForThisFormType();
            m_PersistWindowState.AutoSave = false;

            return true;
		}

        /// <summary>
        /// Disposing right after base close handling saves and releases the window-state node when
        /// the form closes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            this.Dispose(true);
            return;
        }

        /// <summary>
        /// sets form size and position on the scree
        /// </summary>
        /// <returns></returns>
        protected virtual void SetWindowPlacement()
        {
            // Starts at half the primary screen in each direction, centred. For example, a
            // 1920x1080 screen gives a 960x540 form. The storage node is then attached.
            this.Width = Screen.PrimaryScreen.Bounds.Width / 2;
            this.Height = Screen.PrimaryScreen.Bounds.Height / 2;
            this.CenterToScreen();

            this.InitPersistWindowState();
        }

        /// <summary>
        /// checks that required controls (i.e which are not null and for which column in not null)
        /// have value 
        /// </summary>
        /// <param name="ctl">Control to check</param>
        /// <param name="provider">error provider to sign controls which are empty</param>
        protected virtual void CheckNewRecordRequiredControls(Control ctl, ErrorProvider provider)
        {
            foreach (Control tmp in ctl.Controls)
            {
                // is it possible for lable or group box?
                if (tmp.Controls.Count > 0)
                {
                    CheckNewRecordRequiredControls(tmp, provider);
                }

                if
                    (
                    (tmp is TextBox && tmp.Text != null && tmp.Text.Length == 0)
                    || (tmp is ComboBox && -1 == (tmp as ComboBox).SelectedIndex)
                    )
                {
                    if (tmp.DataBindings.Count != 0)
                    {
                        string fieldname = tmp.DataBindings[0].BindingMemberInfo.BindingField;
                        if (fieldname != null && fieldname.Length != 0)
                        {
                            DataTable table = tmp.DataBindings[0].DataSource as DataTable;
                            if (table == null)
                            {
                                DataView view = tmp.DataBindings[0].DataSource as DataView;
                                if (view != null)
                                {
                                    table = view.Table;
                                }
                            }

                            if (table == null)
                            {
                                DataSet dataset = tmp.DataBindings[0].DataSource as DataSet;
                                if (dataset != null)
                                {
                                    string tablename = tmp.DataBindings[0].BindingMemberInfo.BindingPath;
                                    if (tablename != null)
                                    {
                                        table = dataset.Tables[tablename];
                                    }
                                }
                            }


                            if (table != null)
                            {
                                DataColumn column = table.Columns[fieldname];
                                if (null != column)
                                {
                                    if (false == column.AllowDBNull) // required?
                                    {
                                        // Auto-increment columns get their values from the
                                        // DataTable, so an empty control bound to one is not an
                                        // error.
                                        if (false == column.AutoIncrement) // not new record?
                                        {
                                            provider.SetError(tmp, StandardStrings_ValueRequired);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return;
        }

		#region Form Designer generated code
		/// <summary>
		/// Creates the window-state helper before loading form properties from the DbForm
		/// resources. The "DbForm" name set here is replaced by SetName when Init runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_PersistWindowState = new TorreNia.LanveMex.common.gui.utils.PersistWindowState();

			// 
			// m_PersistWindowState
			//
            m_PersistWindowState.AutoSave = true;
            this.m_PersistWindowState.Parent = this;
			// 
			// DbForm
			//
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DbForm));

            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "DbForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
		}
		#endregion Form Designer generated code
	}
}

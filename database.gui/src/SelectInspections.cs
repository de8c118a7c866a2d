/*
 * Searches stored inspections or their single tests, lets the user tick result rows, and returns
 * the ticked rows as Inspection objects. Four filter tabs (patients, departments, dates, methods)
 * each have a checkbox; on a search, FindInspections or FindInspectionsTests adds a WHERE clause
 * for the active filters to a fixed SELECT and fills one result grid, and the radio buttons choose
 * which grid and query are used. Patients, inspections and lookup tables share m_DataSet, while
 * test rows live in a separate data set whose COMMENTS column is editable and is written back by
 * SaveComments. A tick column added to the bound tables drives nSelectedCount, which enables OK
 * and raises OnChangeSelectedCount. The database constructors run InitializeComponent and then
 * init, which ends with LoadSettings; the Load event runs the first search, and closing saves
 * comments and settings.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using log4net;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.common.config.data;
using TorreNia.LanveMex.common.gui.utils;
using TorreNia.LanveMex.common.gui.controls;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.gui.Dialogs;
using TorreNia.LanveMex.common.gui.controls.tree;
using TorreNia.LanveMex.common.gui.converters;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.collections;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.gui
{
	/// <summary>
	/// Summary description for SelectInspections.
	/// </summary>
	/// 
	public class SelectInspections : DbForm
	{
        /// <summary>
        /// Handler signature for the tick count of the two result grids. count is the value of
        /// nSelectedCount after the change.
        /// </summary>
        public delegate void ChangeSelectedCount(object sender, int count);
        /// <summary>
        /// Forwards subscriptions to the private AfterSelectedCountChanged_Event field.
        /// AfterSelectedCountChanged raises it on every count change, including the reset to 0 at
        /// the start of each search.
        /// </summary>
        public event ChangeSelectedCount OnChangeSelectedCount
        {
            add
            {
                this.AfterSelectedCountChanged_Event += value;
            }
            remove
            {
                this.AfterSelectedCountChanged_Event -= value;
            }
        }

        /// <summary>
        /// Stored under "QueryMode" by SaveSelections. LoadSelections treats any stored text other
        /// than ORDINAL_MODE_STRING as complex mode.
        /// </summary>
        private static string COMPLEX_MODE_STRING = "Complex";
        private static string ORDINAL_MODE_STRING = "Ordinal";
        /// <summary>
        /// Fixed column list of the inspection search. The filter methods append WHERE and AND
        /// clauses after it, and init appends " WHERE ID = 0" to get an empty table that still has
        /// the schema.
        /// </summary>
        private static string INSPECTIONS_SELECT = "SELECT COMMENTS,ID,START_DATE,FINISH_DATE,SET_ID,TYPE_ID,PLACE_ID,MACHINE_ID FROM INSPECTIONS";
        /// <summary>
        /// The statement ends in a space, and FindInspectionsTests appends one more, so clauses can
        /// be appended directly.
        /// </summary>
        private static string INSPECTIONS_TESTS_SELECT = "SELECT INSPECTIONS_ID, START_DATE, FINISH_DATE, METHOD_ID, ID, COMMENTS FROM INSPECTIONS_TESTS ";
        /// <summary>
        /// Used by Export and by Export_GetFileNameFromTemplate to log failures and renamed file
        /// names.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(SelectInspections));

        /// <summary>
        /// While false, OnFormClosing cancels every close request and Escape does nothing. Close
        /// lifts it for the length of one call.
        /// </summary>
        bool bEnableClosing = true;
        /// <summary>
        /// Backing field of OnChangeSelectedCount; null while nobody is subscribed.
        /// </summary>
        private ChangeSelectedCount AfterSelectedCountChanged_Event;
        /// <summary>
        /// Number of ticked rows in the active result grid. onCheckRow, CheckAllItems and
        /// OnDeleteRow change it, and ExecuteQuery sets it back to 0.
        /// </summary>
        int nSelectedCount = 0;
        private string m_DataFolder;
        /// <summary>
        /// Built from scb.m_MethodsInfo. Its NAME, CODE and IS_COMPLEX columns are read by the
        /// method list box and SetMethodFilter. It stays null when no method info is given; then
        /// the method list stays empty and SET_ID and METHOD_ID show as plain columns.
        /// </summary>
        private System.Data.DataTable m_MethodicsDataTable;
        /// <summary>
        /// Holds PATIENTS, INSPECTIONS and every lookup table loaded by
        /// MakeDataGridComboBoxColumnStyle, each under its own table name.
        /// </summary>
        private DataSet m_DataSet;
        /// <summary>
        /// Save and open dialogs are created on first use by export or import and then reused, so a
        /// dialog keeps its last folder between uses.
        /// </summary>
        protected System.Windows.Forms.SaveFileDialog m_SaveFileDialog;
        protected System.Windows.Forms.OpenFileDialog m_OpenFileDialog;
        /// <summary>
        /// The tree node that started the current cascade of AfterCheck events; null between
        /// cascades.
        /// </summary>
        private TreeNode m_CheckNode = null;
        /// <summary>
        /// Kept for LoadSelections, which reads AllowedFilters from it; the parameterless
        /// constructor leaves it null.
        /// </summary>
        SelectInspectionsParams m_InitializationParams = null;
        /// <summary>
        /// Adapter of the last tests search. It is replaced on every search and is not disposed
        /// here.
        /// </summary>
        private DbDataAdapter m_InspectionsTestsAdapter = null;
        /// <summary>
        /// Separate data set for INSPECTIONS_TESTS, so clearing and refilling test rows never
        /// touches m_DataSet.
        /// </summary>
        private DataSet m_InspectionsTestsDataSet = null;
        /// <summary>
        /// Name of the boolean tick column that SetDefaultColumnsProperties adds to a bound table
        /// when it is missing.
        /// </summary>
        private string m_CheckColumnName = "CH";
        /// <summary>
        /// Switched off by CheckAllItems while it checks the top-level department nodes, so the
        /// cascades do not rebuild the patient filter once per node.
        /// </summary>
        private bool m_PatientsListChangeFilterEnable = true;
        /// <summary>
        /// Switched off by LoadSelections while it restores saved department checks;
        /// DepartmentsTreeViewAfterCheck then returns at once.
        /// </summary>
        private bool m_DepartmentsTreeViewAfterCheckEnabled = true;
        /// <summary>
        /// When false, only one result row may be ticked at a time, the Select All menu is disabled
        /// on the result grids, and the file dialog of buttonProcessFromFile picks a single file.
        /// </summary>
        private bool m_bEnableMultiSelection = true;

        /// <summary>
        /// Only sets the radio buttons. IsUseInspectionsFilter reads them at the next search, so
        /// simple mode means the tests query and grid, and complex mode the inspections query and
        /// grid.
        /// </summary>
        public void SetSimpleMode(bool bSimple)
        {
            if(bSimple)
            {
                this.m_RadioButtonOrdinalMethods.Checked = true;
            }
            else
            {
                this.m_RadioButtonComplexMethods.Checked = true;
            }
        }
        /// <summary>
        /// Ticks every visible row of the tests grid through CheckAllItems, which also sets
        /// nSelectedCount to the number of visible rows and enables OK.
        /// </summary>
        public void SelectAllFoundTests()
        {
            CheckAllItems(m_InspectionsTestsList, true);
        }
        /// <summary>
        /// Runs the OK button handler directly, so the same hook, selection check and close apply
        /// as for a real click.
        /// </summary>
        public void ClickOK()
        {
            buttonOK_Click(buttonOK, new System.EventArgs());
        }
        /// <summary>
        /// Unchecking a filter checkbox raises its CheckedChanged event, which updates that tab's
        /// icon. The next search then adds none of these four filters.
        /// </summary>
        public void DisableAllFilters()
        {
            m_UseFilterDatesCheckBox.Checked = false;
            m_UseFilterDepartmentsCheckBox.Checked = false;
            m_UseFilterMethodicsCheckBox.Checked = false;
            m_UseFilterPatientsCheckBox.Checked = false;
        }

        /// <summary>
        /// Same path as the Execute button: CheckConditions, then ExecuteQuery.
        /// </summary>
        public void Find()
        {
            m_ExecuteButton_Click(m_ExecuteButton, new System.EventArgs());
        }
		/// <summary>
		/// scb must not be null, since init reads it without a guard. Window placement runs after
		/// init, once the controls exist.
		/// </summary>
		public SelectInspections(IDatabaseConnector connector, GuiAccessMode mode, IAccessController accessController, SelectInspectionsParams scb) :
			base(connector, mode, accessController)
		{
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
            init(scb);
            SetWindowPlacement();
        
        }
        /// <summary>
        /// Same as the other database constructor, but also passes nodePath on to the base form.
        /// </summary>
        public SelectInspections(IDatabaseConnector connector, GuiAccessMode mode, IAccessController accessController, SelectInspectionsParams scb,
            string nodePath) :
            base(connector, mode, accessController, nodePath )
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();

            init(scb);
            this.SetWindowPlacement();

        }

		/// <summary>
		/// Used by the designer. It skips init, so no data is loaded and m_InitializationParams
		/// stays null.
		/// </summary>
		public SelectInspections() : base( null, GuiAccessMode.ReadOnly,null )
		{
			//
			// Required for Windows Form Designer support
			//

            InitializeComponent();
            this.SetWindowPlacement();
        }

        /// <summary>
        /// Shared setup for the database constructors. scb is used unguarded from the middle of the
        /// method on, so it must not be null. The patient table must be loaded before
        /// initPatientsGrid binds to it, and LoadSettings runs last, once every control it restores
        /// exists.
        /// </summary>
        private void init(SelectInspectionsParams scb)
        {
            m_InitializationParams = scb;
            // OK stays disabled until AfterSelectedCountChanged sees at least one ticked row.
            buttonOK.Enabled = false;
            m_DataSet = new System.Data.DataSet();

            if (null != scb)
            {
                // Copied before any grid is bound, since onCheckRow, the context menu and the file
                // dialog read it.
                m_bEnableMultiSelection = scb.m_bEnableMultiSelection;
                if (scb.m_MethodsInfo != null)
                {
                    // Built before initMethodics and before the result grids are bound, because
                    // both the method list and the SET_ID and METHOD_ID column styles need this
                    // table.
                    m_MethodicsDataTable = DbDataProvider.MakeMethodicsTable(scb.m_MethodsInfo, "METHODICS");
                }
                m_DataFolder = scb.m_DataFolder;
            }
            // Binds the method list box to the method table, or does nothing when there is none.
            initMethodics();
            // Rebuilds the department tree from the database, replacing the nodes added by the
            // designer.
            initTreeView(m_DepartmentsTreeView);

            string sql = " SELECT REMARKS, ID, NAME, " +
              "SEX, BIRTHDATE, ORGANIZATION_ID, DEPARTMENT_ID,  POSITION_ID " +
              "FROM PATIENTS ORDER by PATIENTS.NAME";
            // The adapter is only needed to fill PATIENTS; the patient rows are never written back
            // through it.
            DbDataAdapter adapter = DbConnectionFactory.FillDataSet(m_DatabaseConnector, m_DataSet, sql, "PATIENTS", true);
            adapter.Dispose();

            DataTable patients = m_DataSet.Tables["PATIENTS"];

            // The primary key on ID is needed for lookups by patient id in the shared table.
            patients.PrimaryKey = new DataColumn[] { patients.Columns["ID"] };
            // Binds the patient filter grid to the default view of PATIENTS and attaches the
            // handler that keeps the department restriction in its row filter.
            initPatientsGrid();
            // The end picker gets MaxDate = now inside initDateControl, so future dates cannot be
            // picked.
            initDateControl(m_BeginDateDateTimePicker, DateTime.Now.AddDays(-7));
            initDateControl(m_EndDateDateTimePicker, DateTime.Now);
            // Both result grids start bound to empty results (ID = 0), so their column styles
            // exist before the first search.
            initInspectionsGrid(true,"INSPECTIONS");
            initInspectionsTestsGrid(true,"INSPECTIONS_TESTS");
            // Runs after the patient grid is bound; it looks up the tick column in the shared
            // PATIENTS table and copes with that column being absent.
            initPatientsInspectionsGrid();
            // Each filter tab gets an icon that shows whether its filter checkbox is on. The
            // checkbox is found by its "FILTER" tag.
            foreach (TabPage page in m_TabControlFilters.TabPages)
            {
                // The checkbox that switches a filter on carries the tag "FILTER"; the search is
                // not recursive.
                CheckBox ck = ControlHelper.FindControlByTag("FILTER", page.Controls, false) as CheckBox;
                if (ck != null)
                {
                    OnCheckFilter(page, ck.Checked);
                }
            }

            {
                // The Escape handler is attached to every child control recursively, because KeyUp
                // fires on the focused control rather than on the form.
                KeyEventHandler keyUpHandller = new KeyEventHandler(this.SelectInspections_KeyUp);
                SelectInspections_SetKeyUp(this.Controls, keyUpHandller);
            }
         
            // Delete is shown and enabled only when complex methods are allowed.
            // ExportAndModificationEnable later changes only its enabled state.
            m_DeleteINspection_Button.Enabled = m_DeleteINspection_Button.Visible = scb.m_bEnableComplexMethods;
            // The exchange toolbar holds the export and import drop-down menu.
            toolBarExchange.Enabled = toolBarExchange.Visible = scb.m_bEnableExportImportButton;
            // The two wave menu items are hidden, not disabled, when sound operations are off.
            this.menuItemExportWave.Visible = scb.m_bEnableSoundExportImportOperations;
            this.menuItemReplaceWaveChannel.Visible = scb.m_bEnableSoundExportImportOperations;

            // Without complex methods the user cannot switch mode, so the mode stays as the radio
            // buttons were left by LoadSettings or SetSimpleMode.
            groupBoxSelectMode.Enabled = groupBoxSelectMode.Visible = scb.m_bEnableComplexMethods;
            
            // The button appears only when it is allowed and a handler exists, because
            // button1_Click hands the chosen files to that handler.
            buttonProcessFromFile.Enabled = buttonProcessFromFile.Visible = scb.m_bEnableProcessFromFile && (scb.m_FileSelectedEventHandler != null);
            
            // The handler from scb becomes the target of FileSelected; adding a null handler to an
            // event has no effect.
            this.FileSelected += scb.m_FileSelectedEventHandler;

            if(!scb.m_bDisplayPatientsInSelectedInspection)
            {
                // Hides the side list of patients of the current inspection.
                splitBottomLeftRight.Panel2Collapsed = true;
            }
            // Tabs of filters not included in scb.AllowedFilters are removed. Their checkboxes
            // still exist, and LoadSelections turns them off only when no filter at all is
            // allowed.
            Dictionary<FiltersEnum, TabPage> dictionaryFiltersTabs = new Dictionary<FiltersEnum, TabPage>(5);
            dictionaryFiltersTabs[FiltersEnum.Dates] = m_tabPageDates;
            dictionaryFiltersTabs[FiltersEnum.Departments] = m_tabPageDepartments;
            dictionaryFiltersTabs[FiltersEnum.Patients] = m_tabPagePatients;
            dictionaryFiltersTabs[FiltersEnum.Methods] = m_tabMethodics;
            foreach (FiltersEnum filter in dictionaryFiltersTabs.Keys)
            {
                // AllowedFilters is tested as a bit mask. For example, a value allowing Dates and
                // Methods keeps those two tabs and removes the Departments and Patients tabs.
                if((scb.AllowedFilters & filter) == 0)
                {
                    m_TabControlFilters.TabPages.Remove(dictionaryFiltersTabs[filter]);   
                }
            }

            // With no filters allowed, the whole filter area above the splitter is collapsed.
            if (FiltersEnum.None == scb.AllowedFilters)
            {
                TopBottomSplitter_TopPanel_Collapsed = true;
            } 
            
            // Shows the grid that matches the current mode. LoadSettings below may restore a
            // different mode; the grid follows that at the next search.
            if (IsUseInspectionsFilter())
            {
                SwitchGridToInspectionsList();
            }
            else
            {
                SwitchGridToTestsList();
            }

            // Export and delete stay off until a search returns rows.
            ExportAndModificationEnable(false);
            // Runs last, after every control it restores has been set up.
            LoadSettings();
		}

        /// <summary>
        /// Wraps the collapsed state of the upper splitter panel, which holds the filter tabs and
        /// the Execute button.
        /// </summary>
        private bool TopBottomSplitter_TopPanel_Collapsed
        {
            get { return this.splitTopBottom.Panel1Collapsed; }
            set { this.splitTopBottom.Panel1Collapsed = value; }
        }

        private string TopBottomSplitter_TopPanel_Name
        {
            get { return "TopBottomSplitter_TopPanel"; }
        }

        private SplitterPanel TopBottomSplitter_TopPanel
        {
            get { return this.splitTopBottom.Panel1; }
        }

        /// <summary>
        /// Enables or disables the delete button and every button of the exchange toolbar together;
        /// it does not change their visibility.
        /// </summary>
        private void ExportAndModificationEnable(bool bEnable)
        {
            m_DeleteINspection_Button.Enabled = bEnable;
            ToolBar toolbar = this.toolBarExchange;
            for (int i = 0; i < toolbar.Buttons.Count; i++)
            {
                toolbar.Buttons[i].Enabled = bEnable;
            }
        }

        /// <summary>
        /// Binds a grid to the default view of the named m_DataSet table. The grid is disabled and
        /// made writable while the source changes, then made read-only again.
        /// </summary>
        private void initGrid(DbGrid datagrid, string bindname)
        {
            // Commits any cell being edited before the data source is replaced, so the edit is not
            // applied to the new view.
            datagrid.EndEdit(null, datagrid.CurrentRowIndex, false);
            datagrid.Enabled = false;
            // A null old view means this is the first binding of the grid.
            DataView oldView = datagrid.DataSource as DataView;
            // The table's default view is used, so every other user of that default view sees the
            // same filter and sort.
            DataView view = m_DataSet.Tables[bindname].DefaultView;
            view.AllowDelete = false;
            view.AllowNew = false;
            view.AllowEdit = true;
            datagrid.ReadOnly = false;
            datagrid.DataSource = view;
            datagrid.CurrentView = view;
            // The grid gets the connector too, since DbGrid is given it on every rebinding.
            datagrid.DatabaseConnector = m_DatabaseConnector;
            // Only on the first binding, when no view was set before, the last column style is
            // swapped to the front. The check column added by SetDefaultColumnsProperties is
            // appended last, and GridListMouseDown treats column 0 as the tick column.
            if (oldView == null)
            {
                // nCount - 1 is the last column style, which is the tick column when
                // SetDefaultColumnsProperties added it last.
                int nCount = datagrid.GridTableStyle.GridColumnStyles.Count;
                datagrid.SwapColumns(0, nCount - 1);
            }
            datagrid.Enabled = true;
            datagrid.ReadOnly = true;
        }
     
        private void initPatientsGrid()
        {
            // Binds the patient grid to PATIENTS in m_DataSet.
            initGrid(m_PatientsList, "PATIENTS");
            // The handler runs after each change of the grid's own row filter.
            m_PatientsList.AfterChangeFilter += new DbGrid.OnAfterChangeFilter(this.OnAfterCnangPatientsListGridFilter);
        }
        /// <summary>
        /// The grid rebuilds its own row filter, for example while searching, and that filter would
        /// drop the department restriction. It is re-applied here with AND whenever the department
        /// filter is on.
        /// </summary>
        private void OnAfterCnangPatientsListGridFilter(DbGrid grid,DataView view)
        {
            if(m_UseFilterDepartmentsCheckBox.Checked)
            {
                // GetPatientsFilter returns null when no department is checked, and then the
                // grid's own filter is left as it is.
                string filter = GetPatientsFilter();
                if(filter != null &&  (filter.Length > 0))
                {
                    // For example, a grid filter NAME like 'A%' with departments 3 and 5 checked
                    // becomes NAME like 'A%' AND DEPARTMENT_ID in (3,5).
                    string newFilter = view.RowFilter + " AND " + filter;
                    view.RowFilter = newFilter;
                }
            }
        }
        /// <summary>
        /// The side grid shows patients of the current inspection. It uses its own DataView over
        /// PATIENTS, so its filter does not disturb the patient filter grid. It starts with "id=0",
        /// which shows nothing.
        /// </summary>
        private void initPatientsInspectionsGrid()
        {
            DbGrid datagrid = this.m_InspectionsPatientsList;
            // Filter "id=0", sort by NAME. The constructor's row state filter is replaced just
            // below.
            DataView view = new DataView(m_DataSet.Tables["PATIENTS"], "id=0", "NAME", DataViewRowState.Unchanged);
            view.AllowDelete = false;
            view.AllowNew = false;
            // The side list is for reading only.
            view.AllowEdit = false;
            // This replaces the Unchanged state given to the constructor. Without it, patients
            // whose check cell was edited would drop out of this view.
            view.RowStateFilter = DataViewRowState.CurrentRows;
            datagrid.DataSource = view;
            datagrid.ReadOnly = true;
            DataGridTableStyle style = datagrid.GridTableStyle;
            // Looked up in the shared table, so it finds the tick column only once the patient
            // grid's column setup has added it.
            DataColumn column = view.Table.Columns[this.m_CheckColumnName];
            if (column != null)
            {
                // The shared PATIENTS table also backs the patient filter grid, whose tick cells
                // must stay writable.
                column.ReadOnly = false;
            }
            if ((style != null) && (style.GridColumnStyles != null))
            {
                // The check and REMARKS columns are hidden in this grid only; the patient filter
                // grid keeps them.
                DataGridColumnStyle cs = style.GridColumnStyles[this.m_CheckColumnName];
                if (cs != null)
                {
                    style.GridColumnStyles.Remove(cs);
                }
                cs = style.GridColumnStyles["REMARKS"];
                if (cs != null)
                {
                    style.GridColumnStyles.Remove(cs);
                }
            }
        }
        private void setInspectionsPatientsFilter(string filterstring)
        {
            // The side list is bound to a DataView, so its filter can be replaced without
            // rebinding.
            DataView view = m_InspectionsPatientsList.DataSource as DataView;
            if (view != null)
            {
                view.RowFilter = filterstring;
            }
        }
        /// <summary>
        /// Runs sql, collects the patient ids it returns into an "id in (...)" filter, and shows
        /// only those patients in the side grid.
        /// </summary>
        private void OnInspectionsPositionChanged(string sql, string fieldname)
        {
            // Uses the open connection from the base form, not the connector.
            IDbCommand command = m_Connection.CreateCommand();
            command.CommandText = sql;
            StringBuilder sb = new StringBuilder();
            sb.Append("id in (");
            // len marks the end of "id in (", so a comma is written only before the second and
            // later ids.
            int len = sb.Length;
            IDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                if (len != sb.Length)
                {
                    sb.Append(',');
                }
                // For example, two rows with PATIENT_ID 4 and 9 give "id in (4,9)".
                sb.Append(DbConnectionFactory.GetString(reader, fieldname));
            }
            // An empty result becomes "id in (0)", because an empty "in ()" list would not parse
            // as a row filter.
            if (len == sb.Length)
            {
                sb.Append('0');
            }
            sb.Append(')');
            // The reader is closed before the command is disposed and before the view filter
            // changes.
            reader.Close();
            reader.Dispose();
            command.Dispose();
            setInspectionsPatientsFilter(sb.ToString());
        }

        /// <summary>
        /// Follows the current row of either result grid. INSPECTIONS rows use their own ID; test
        /// rows use their parent INSPECTIONS_ID. In both cases the side list shows the patients of
        /// that inspection.
        /// </summary>
        private void OnResultGridPositionChanged(object sender, System.EventArgs e)
        {
            // Called both by the binding manager and directly by setPatientPositionChanged; the
            // event arguments are not read.
            CurrencyManager manager = sender as CurrencyManager;
            if (manager == null)
            {
                return;
            }
            // With no rows (or, under Mono, no current row yet) there is no current item, so
            // the patient list keeps its last filter.
            if (manager.Count == 0 || manager.Position < 0)
            {
                return;
            }
            DataRowView dataRow = manager.Current as DataRowView;
            if (dataRow == null)
            {
                return;
            }
            string sql = "SELECT PATIENT_ID FROM INSPECTIONS_PATIENTS WHERE INSPECTIONS_ID =";
            // The current row's table name tells which grid raised the event, since the two grids
            // use different id columns.
            if (dataRow.Row.Table.TableName.CompareTo("INSPECTIONS") == 0)
            {
                // For example, inspection row 12 gives "...WHERE INSPECTIONS_ID =12".
                sql += dataRow["ID"].ToString();
            }
            else
            {
                sql += dataRow["INSPECTIONS_ID"].ToString();
            }
            OnInspectionsPositionChanged(sql, "PATIENT_ID");
        }
      
        /// <summary>
        /// bFill is true only from init, which loads an empty INSPECTIONS table to build the
        /// columns. Searches pass false because FindInspections has already filled the table.
        /// </summary>
        private void initInspectionsGrid(bool bFill, string bindname)
        {
            if (bFill)
            {
                // "WHERE ID = 0" returns no rows but creates the table with all columns of
                // INSPECTIONS_SELECT.
                DbDataAdapter adapter = DbConnectionFactory.FillDataSet(m_DatabaseConnector, m_DataSet, INSPECTIONS_SELECT + " WHERE ID = 0", bindname, true);
                adapter.Dispose();
            }
            DbGrid datagrid = this.m_InspectionsList;
            this.initGrid(datagrid, bindname);
            // Attaches the position handler for the new binding and refreshes the side list.
            setPatientPositionChanged(datagrid,bFill);
        }

        /// <summary>
        /// The handler is removed before it is added, so rebinding after every search does not
        /// attach it twice. It is then called once directly so the patient list matches the new
        /// current row straight away.
        /// </summary>
        private void setPatientPositionChanged(DataGrid datagrid, bool bFill)
        {
            // The manager is looked up with the same DataSource and DataMember the grid uses, so
            // it is the one whose position the grid moves.
            BindingManagerBase manager = datagrid.BindingContext[datagrid.DataSource, datagrid.DataMember];
            if (manager != null)
            {
                EventHandler handler = new EventHandler(this.OnResultGridPositionChanged);
                // Removing a handler that is not attached has no effect, so this is safe on the
                // first call as well.
                manager.PositionChanged -= handler;
                manager.PositionChanged += handler;
                // With an empty result the handler returns early, and the side list keeps the
                // "id=0" filter set by ExecuteQuery.
                OnResultGridPositionChanged(manager, null);
            }

        }

        /// <summary>
        /// bFill true creates a new tests data set with an empty INSPECTIONS_TESTS table; searches
        /// pass false and reuse the data set that FindInspectionsTests just filled.
        /// </summary>
        private void initInspectionsTestsGrid(bool bFill, string bindname)
        {
            if (bFill)
            {
                m_InspectionsTestsDataSet = new DataSet();
                // The adapter is kept in the field rather than disposed.
                m_InspectionsTestsAdapter = DbConnectionFactory.FillDataSet(m_DatabaseConnector, m_InspectionsTestsDataSet, INSPECTIONS_TESTS_SELECT + " WHERE INSPECTIONS_TESTS.ID = 0", bindname, false);
            }
            // Binding goes through the static helper, because this grid is bound to the table and
            // not to a view.
            DbGrid datagrid = this.m_InspectionsTestsList;
            initInspectionsTestsGridInternal(datagrid, bindname, m_InspectionsTestsDataSet);
            datagrid.DatabaseConnector = m_DatabaseConnector;
            // The helper leaves the grid read-only; it is made writable again here so COMMENTS can
            // be edited. The column styles keep every other column read-only.
            datagrid.ReadOnly = false;
            datagrid.CurrentView.AllowEdit = true;
            // Also keeps the side list in step with the current test row.
            setPatientPositionChanged(datagrid,bFill);
        }

        /// <summary>
        /// Same as initGrid, but for a separate data set. The source is the table while CurrentView
        /// holds its default view, so callers must read rows through CurrentView rather than
        /// DataSource.
        /// </summary>
        private static void initInspectionsTestsGridInternal(DbGrid datagrid, string bindname, DataSet dataset)
        {
            datagrid.EndEdit(null, datagrid.CurrentRowIndex, false);
            datagrid.Enabled = false;
            // The tests grid's DataSource is a table, so the previous view is taken from
            // CurrentView when the cast fails.
            DataView oldView = datagrid.DataSource as DataView;
            if (oldView ==null)
            {
                oldView = datagrid.CurrentView;
            }
            DataView view = dataset.Tables[bindname].DefaultView;
            view.AllowDelete = false;
            view.AllowNew = false;
            view.AllowEdit = true;
            datagrid.ReadOnly = false;
            // The table itself is the source, so the grid's binding manager is keyed by the table.
            datagrid.DataSource = (dataset.Tables[bindname]);
            datagrid.CurrentView = view;
            // On first binding the last column, the check column, is moved to position 0. Column 0
            // is the one GridListMouseDown treats as the tick column.
            if (oldView == null)
            {
                int nCount = datagrid.GridTableStyle.GridColumnStyles.Count;
                datagrid.MoveColumnAfter(nCount - 1, -1);
            }
            datagrid.Enabled = true;
            datagrid.ReadOnly = true;
        }

        /// <summary>
        /// Column style handler of the tests grid: the default style, with COMMENTS made editable
        /// and the SetColumnWidth hook applied.
        /// </summary>
        private DataGridColumnStyle m_InspectionsTestsList_MakeDataGridColumnStyleEvent(DataColumn column, DbGrid datagrid)
        {
            DataGridColumnStyle style = MakeDefaultDataGridColumnStyle(column, datagrid);
            if ("COMMENTS" == column.ColumnName)
            {
                style.ReadOnly = false;
            }
            this.SetColumnWidth(style, column, datagrid);
            return style;
        }

        /// <summary>
        /// Empty hook run for each column of the tests grid; a subclass can set widths here.
        /// </summary>
        protected virtual void SetColumnWidth(DataGridColumnStyle style, DataColumn column, DbGrid datagrid)
        {
        }

        /// <summary>
        /// COMMENTS is the only writable column of the tests grid; it is set up as a plain string
        /// column with an empty default.
        /// </summary>
        private void m_InspectionsTestsList_SetColumnsPropertiesEvent(DataColumnCollection columns)
        {
            this.SetDefaultColumnsProperties(columns);
            // Runs after SetDefaultColumnsProperties has made every column read-only, so only
            // COMMENTS becomes writable again.
            DataColumn comments = columns["COMMENTS"];
            if (comments != null)
            {
                comments.ReadOnly = false;
                comments.Unique = false;
                comments.AutoIncrement = false;
                comments.DefaultValue = string.Empty;
                // Changing DataType works only while the table has no rows, which holds here
                // because the column setup happens before rows are shown.
                comments.DataType = typeof(string);
                comments.DefaultValue = string.Empty;

            }

        }

        private void m_InspectionsTestsList_AfterChangeFilter(DbGrid grid, DataView view)
        {
        }

        /// <summary>
        /// Writes back the comments changed in the tests grid, one UPDATE per changed row, and then
        /// accepts the changes. Unchanged rows cause no database calls.
        /// </summary>
        private void SaveComments()
        {
            // Ends any open cell edit, so the comment being typed counts as a change.
            m_InspectionsTestsList.EndEdit(null, m_InspectionsTestsList.CurrentRowIndex, false);

            // GetChanges returns null when no row has changed since the last accept, and then
            // nothing is sent to the database.
            DataSet ds = m_InspectionsTestsDataSet.GetChanges();
            if (ds != null)
            {
                // Ticking a row also changes it, so ticked rows are written too, each with its
                // current comment.
                foreach (DataRow row in ds.Tables["INSPECTIONS_TESTS"].Rows)
                {
                    string comments = (string)row["COMMENTS"];
                    int id = (int)row["ID"];

                    IDbCommand cmd = m_Connection.CreateCommand();
                    cmd.CommandText = "UPDATE INSPECTIONS_TESTS SET COMMENTS=@comments WHERE ID=@id";
                    // Both values go in as parameters, so quotes in a comment need no escaping.
                    m_DatabaseConnector.AddIntParameter(cmd, "@id", id, false);
                    m_DatabaseConnector.AddStringParameter(cmd, "@comments", comments, false);
                    cmd.ExecuteNonQuery();
                }
                ds.AcceptChanges();
            }
        }

        /// <summary>
        /// Picks a lookup style by column name, compared without case. For example, a DEPARTMENT_ID
        /// column shows DEPARTMENTS.NAME for the stored ID. SET_ID and METHOD_ID map to the method
        /// table by CODE only when that table exists; any other column gets a plain style.
        /// </summary>
        private DataGridColumnStyle _MakeDataGridColumnStyle(DataColumn column, DbGrid datagrid)
        {
            if (string.Compare(column.ColumnName, "DEPARTMENT_ID", true) == 0)
            {
                // The virtual MakeDataGridComboBoxColumnStyle loads the DEPARTMENTS table into
                // m_DataSet first.
                return MakeDataGridComboBoxColumnStyle(column,"DEPARTMENTS","NAME","ID",true, datagrid);
            }
            if (string.Compare(column.ColumnName, "TYPE_ID", true) == 0)
            {
                return MakeDataGridComboBoxColumnStyle(column,"INSPECTION_TYPES","NAME","ID",true, datagrid);
            }
            if (string.Compare(column.ColumnName, "PLACE_ID", true) == 0)
            {
                return MakeDataGridComboBoxColumnStyle(column,"INSPECTION_PLACES","NAME","ID",true, datagrid);
            }
            if (string.Compare(column.ColumnName, "ORGANIZATION_ID", true) == 0)
            {
                return MakeDataGridComboBoxColumnStyle(column,"ORGANIZATIONS","NAME","ID",true, datagrid);
            }
            if (string.Compare(column.ColumnName, "POSITION_ID", true) == 0)
            {
                return MakeDataGridComboBoxColumnStyle(column,"POSITIONS","NAME","ID",true, datagrid);
            }
            if (string.Compare(column.ColumnName, "SEX", true) == 0)
            {
                // SEX values are looked up in a table also named SEX.
                return MakeDataGridComboBoxColumnStyle(column,"SEX","NAME","ID",true, datagrid);
            }
            if ((0 == string.Compare(column.ColumnName, "SET_ID", true)) && null != m_MethodicsDataTable)
            {
                // Method columns hold codes, so the lookup uses CODE as value and NAME as text.
                return datagrid.MakeDataGridComboBoxColumnStyle(this.m_MethodicsDataTable, column, "NAME", "CODE");
            }
            if ((0 == string.Compare(column.ColumnName, "METHOD_ID", true)) && null != m_MethodicsDataTable)
            {
                return datagrid.MakeDataGridComboBoxColumnStyle(this.m_MethodicsDataTable, column, "NAME", "CODE");
            }
            return datagrid.MakeDataGridColumnStyle(column);
        }
       
        /// <summary>
        /// Builds the style for one column. Hidden columns get none. The check column becomes a
        /// narrow, header-less bool column that cannot be null. Other columns may become lookup
        /// combo boxes.
        /// </summary>
        private DataGridColumnStyle MakeDefaultDataGridColumnStyle(DataColumn column, DbGrid datagrid)
        {
            // Hidden columns keep a null style, and the grid then shows no column for them.
            DataGridColumnStyle style = null;
            if (column.ColumnMapping != MappingType.Hidden)
            {
                if (string.Compare(column.ColumnName, m_CheckColumnName, true) == 0)
                {
                    style = datagrid.MakeDataGridColumnStyle(column);
                    // The cast relies on the tick column being a bool column, as
                    // SetDefaultColumnsProperties creates it.
                    DataGridBoolColumn boolStyle = (DataGridBoolColumn)style;
                    boolStyle.AllowNull = false;
                    // The tick column is read-only in the grid; ticks change only through
                    // onCheckRow and CheckAllItems.
                    style.ReadOnly = true;
                    style.HeaderText = "";
                    // The width is that of the text "CH" in the grid's font, enough for the tick
                    // box.
                    style.Width = ControlHelper.MeasureString(datagrid, "CH");
                }
                else
                {
                    style = this._MakeDataGridColumnStyle(column, datagrid);
                    if (style != null)
                    {
                        // Lookup and plain columns are read-only in the result and patient grids.
                        style.ReadOnly = true;
                    }
                }
            }
            if ((style != null) && (style.DataGridTableStyle != null))
            {
                // Applied only once the style belongs to a table style.
                style.DataGridTableStyle.PreferredRowHeight = 24;
                // An empty NullText shows null cells as blank instead of the default "(null)".
                style.NullText = string.Empty;
            } //==> if style	
            return style;
        }

        /// <summary>
        /// Loads the whole lookup table into m_DataSet under its own name, and uses its ID as
        /// primary key so values can be looked up.
        /// </summary>
        protected virtual DataGridColumnStyle MakeDataGridComboBoxColumnStyle(DataColumn column, 
            string tablename, string displayMember, string valueMember, bool valueIsPrimaryKey, DbGrid datagrid)
        {
            // Each call reloads the whole table by name, so a lookup shows the rows current at
            // binding time.
            DbDataAdapter da = DbConnectionFactory.FillDataSet(m_DatabaseConnector, m_DataSet, "select * from " + tablename, tablename, true);
            if (da != null)
            {
                da.Dispose();
            }
            DataTable table = m_DataSet.Tables[tablename];
            if (valueIsPrimaryKey)
            {
                // valueMember becomes the primary key; with the ID column this lets the combo
                // style find a row by its value.
                table.PrimaryKey = new DataColumn[] { table.Columns[valueMember] };
            }
            return datagrid.MakeDataGridComboBoxColumnStyle(table, column, displayMember, valueMember);
        }

        /// <summary>
        /// Makes every column read-only, hides ID and the names from GetHiddenColumnsNames, and
        /// adds the boolean check column when it is missing. Because of that column, ticks can be
        /// set on otherwise read-only data.
        /// </summary>
        protected virtual void SetDefaultColumnsProperties(DataColumnCollection columns)
        {
            //initialize columns properties
            foreach (DataColumn column in columns)
            {
                // Every column starts read-only; the tick column added below is the writable
                // exception.
                column.ReadOnly = true;
            }

            DataColumn idcolumn = columns["ID"];
            if (idcolumn != null)
            {
                string mappingname = idcolumn.Table.TableName;
                // A hidden ID gets no column style in MakeDefaultDataGridColumnStyle, yet stays in
                // the table for filters and deletes.
                idcolumn.ColumnMapping = MappingType.Hidden;
            }

            DataColumn checkcolumn = columns[ m_CheckColumnName];
            if (checkcolumn == null)
            {
                // New rows and existing rows read false, so (bool) casts on this column do not
                // meet DBNull.
                checkcolumn = new DataColumn( m_CheckColumnName, typeof(bool));
                checkcolumn.DefaultValue = false;
                checkcolumn.ReadOnly = false;
                columns.Add(checkcolumn);
            }
            // Names missing from the table are skipped.
            string[] hidden = GetHiddenColumnsNames();
            foreach (string name in hidden)
            {
                DataColumn column = columns[name];
                if (column != null)
                {
                    column.ColumnMapping = MappingType.Hidden;
                }
            }
            LoadColumnsNames(columns);
        }

        /// <summary>
        /// Columns hidden in every grid that uses the default setup; a subclass can override the
        /// list.
        /// </summary>
        protected virtual string[] GetHiddenColumnsNames()
        {
            return new string[] { "INSPECTIONS_ID", "START_DATE", "MACHINE_ID" };
        }

        /// <summary>
        /// Restores the width of every column from the settings node. A negative stored width is
        /// replaced by the row header width.
        /// </summary>
        protected virtual void LoadGridColumnStyles(GridColumnStylesCollection gridColumnStyles, INode node)
        {
            if (gridColumnStyles == null)
            {
                return;
            }
            // The stored width, or the current width when nothing is stored.
            int width = 0;
            foreach (DataGridColumnStyle col in gridColumnStyles)
            {
                // The key joins the column's mapping name and "Width" with the path separator, for
                // example NAME\Width on Windows.
                width = node.GetValue(col.MappingName + Path.DirectorySeparatorChar + "Width", col.Width);
                if (width < 0)
                {
                    // For example, a stored width of -1 becomes the table style's row header
                    // width.
                    width = col.DataGridTableStyle.RowHeaderWidth;
                }
                col.Width = width;
            }
        }
        protected virtual void SaveGridColumnStyles(GridColumnStylesCollection gridColumnStyles, INode node)
        {
            if (gridColumnStyles == null)
            {
                return;
            }
            foreach (DataGridColumnStyle col in gridColumnStyles)
            {
                // Writes under the same keys LoadGridColumnStyles reads.
                node.SetValue(col.MappingName + Path.DirectorySeparatorChar + "Width", col.Width);
            }
        }
        /// <summary>
        /// Writes the filter state to the settings node. The ticked methods, departments and
        /// patients are stored as comma-separated codes or ids, and the entry is removed when
        /// nothing is ticked.
        /// </summary>
        protected virtual void SaveSelections()
        {
            // Opened here and saved and disposed at the end of this method.
            INode node = this.GetNodeForThisFormType();
            CheckBox[] checks = new CheckBox[] { m_UseFilterDatesCheckBox, m_UseFilterDepartmentsCheckBox, m_UseFilterPatientsCheckBox, m_UseFilterMethodicsCheckBox };
            foreach (CheckBox check in checks)
            {
                // Filter checkboxes, period radio buttons and pickers are each stored under the
                // control's Name.
                node.SetValue(check.Name, check.Checked);
            }
            RadioButton[] radios = new RadioButton[] {this.radioButtonLastWeekInspections,this.radioButtonLastMonthInspections,radioButtonOtherPeriodInspections};
            foreach (RadioButton radio in radios)
            {
                node.SetValue(radio.Name, radio.Checked);
            }
            DateTimePicker[] pickers = new DateTimePicker[] { m_BeginDateDateTimePicker, m_EndDateDateTimePicker };
            foreach (DateTimePicker picker in pickers)
            {
                // Dates are stored as ToBinary longs and read back with FromBinary.
                node.SetValue(picker.Name, picker.Value.ToBinary());
            }
            
            {
                string selectedItems;
                selectedItems = null;
                // The same call SetMethodFilter makes before it first reads CheckedItems.
                this.m_MethodicsListBox.RestoreSelection();
                if (m_MethodicsListBox.CheckedItems.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    // CODE identifies a method in storage; names are not stored.
                    int index = m_MethodicsDataTable.Columns["CODE"].Ordinal;
                    foreach (DataRowView view in m_MethodicsListBox.CheckedItems)
                    {
                        // For example, checked codes A1 and B2 give "A1,B2," before the last comma
                        // is dropped.
                        sb.Append(view[index]).Append(',');
                    }
                    if (sb.Length > 0)
                    {
                        // Drops the trailing comma.
                        sb.Length -= 1;
                        selectedItems = sb.ToString();
                    }
                }
                if (selectedItems != null)
                {
                    node.SetValue(m_MethodicsListBox.Name + Path.DirectorySeparatorChar + "SelectedItems", selectedItems);
                }
                else
                {
                    node.Remove(m_MethodicsListBox.Name + Path.DirectorySeparatorChar + "SelectedItems");
                }
            }

            {
                string selectedItems;
                selectedItems = null;
                if (this.m_DepartmentsTreeView != null)
                {
                    StringBuilder sb = new StringBuilder();
                    // GetCheckedNodeList leaves a trailing comma, dropped just below.
                    GetCheckedNodeList(this.m_DepartmentsTreeView.Nodes, sb);
                    if (sb.Length != 0)
                    {
                        sb.Length -= 1;
                        selectedItems = sb.ToString();
                    }
                }
                if (selectedItems != null)
                {
                    node.SetValue(this.m_DepartmentsTreeView.Name + Path.DirectorySeparatorChar + "SelectedItems", selectedItems);
                }
                else
                {
                    node.Remove(this.m_DepartmentsTreeView.Name + Path.DirectorySeparatorChar + "SelectedItems");
                }
            }

            {
                string selectedItems;
                selectedItems = null;
                if (null != this.m_PatientsList)
                {
                    // Walking the view visits only rows passing its current row filter, so ticked
                    // patients hidden by the department filter are not stored.
                    DataView view = this.m_PatientsList.DataSource as DataView;
                    if (view != null)
                    {
                        int index = view.Table.Columns[m_CheckColumnName].Ordinal;
                        int idIndex = view.Table.Columns["ID"].Ordinal;
                        StringBuilder ids = new StringBuilder();

                        foreach (DataRowView row in view)
                        {
                            // The tick column holds false by default, so the cast meets no DBNull.
                            if ((bool)row[index])
                            {
                                ids.Append(row[idIndex].ToString()).Append(',');
                            }
                        }

                        if (ids.Length > 0)
                        {
                            ids.Length -= 1;
                            selectedItems = ids.ToString();
                        }
                    }
                }
                if (selectedItems != null)
                {
                    node.SetValue(this.m_PatientsList.Name + Path.DirectorySeparatorChar + "SelectedItems", selectedItems);
                }
                else
                {
                    node.Remove(this.m_PatientsList.Name + Path.DirectorySeparatorChar + "SelectedItems");
                }
            }

            // The mode is stored as text; LoadSelections falls back to ordinal when the key is
            // missing.
            node.SetValue("QueryMode", m_RadioButtonComplexMethods.Checked ? COMPLEX_MODE_STRING : ORDINAL_MODE_STRING);
            // A later start may have fewer tabs, which is why LoadSelections checks the index
            // range.
            node.SetValue(m_TabControlFilters.Name + Path.DirectorySeparatorChar + "SelectedIndex", m_TabControlFilters.SelectedIndex);

            // The node is saved before disposal, so the values reach storage.
            node.Save();
            node.Dispose();
       }

        
        /// <summary>
        /// Restores what SaveSelections wrote. The filter checkboxes all stay off when no filter is
        /// allowed.
        /// </summary>
        protected virtual void LoadSelections()
        {
            // The node is disposed when the block ends.
            using (INode node = this.GetNodeForThisFormType())
            {
                CheckBox[] checks = new CheckBox[] { m_UseFilterDatesCheckBox, m_UseFilterDepartmentsCheckBox, m_UseFilterPatientsCheckBox, m_UseFilterMethodicsCheckBox };
                foreach (CheckBox check in checks)
                {
                    // m_InitializationParams must be set here; a form built without it would fail
                    // at this line.
                    check.Checked = node.GetValue(check.Name, check.Checked) &&
                        !(m_InitializationParams.AllowedFilters == FiltersEnum.None);
                }

                {

                    RadioButton[] radios = new RadioButton[] { this.radioButtonLastWeekInspections, this.radioButtonLastMonthInspections, radioButtonOtherPeriodInspections };
                    foreach (RadioButton radio in radios)
                    {
                        // A missing key keeps the radio button's current state.
                        radio.Checked = node.GetValue(radio.Name, radio.Checked);
                    }

                    DateTimePicker[] pickers = new DateTimePicker[] { m_BeginDateDateTimePicker, m_EndDateDateTimePicker };
                    for (int i=0; i<pickers.Length; i++)
                    {
                        try
                        {
                            // The current value serves as default, so a missing key leaves the
                            // picker unchanged.
                            long nDefValue = pickers[i].Value.ToBinary();
                            long nvalue = node.GetValue(pickers[i].Name, nDefValue);
                            // A date outside the picker's MinDate to MaxDate range also throws and
                            // ends the restore, and init set MaxDate to the time the form opened.
                            pickers[i].Value = DateTime.FromBinary(nvalue);
                        }
                        catch (System.Exception ex)
                        {
                            // A stored value that cannot be turned into a date stops the restore
                            // of the remaining pickers.
                            ErrorMessage("Internal error - invalid date format\n " + ex.ToString());
                            break;
                        }
                    }

                    {
                        string s = node.GetValue(this.m_MethodicsListBox.Name + Path.DirectorySeparatorChar + "SelectedItems", string.Empty);
                        // Nothing is restored when the form has no method table.
                        if (((s != null) && (string.Empty != s)) && (null != m_MethodicsDataTable))
                        {
                            string[] strArray = s.Split(new char[] { ',' });
                            if (strArray != null)
                            {
                                int index = m_MethodicsDataTable.Columns["CODE"].Ordinal;
                                // The item count also marks "not found" for the search below.
                                int nItemsCount = this.m_MethodicsListBox.Items.Count;
                                for (int i = 0; i < strArray.Length; i++)
                                {
                                    int j = 0;
                                    foreach (DataRowView view in this.m_MethodicsListBox.Items)
                                    {
                                        // Finds the list index of each saved code. When a code is
                                        // no longer in the list, j equals the item count and the
                                        // code is skipped.
                                        if (view[index].ToString().CompareTo(strArray[i]) == 0)
                                        {
                                            break;
                                        }
                                        j++;
                                    }
                                    if (j < nItemsCount)
                                    {
                                        // Checking by list index, as found in the loop above.
                                        this.m_MethodicsListBox.SetItemChecked(j, true);
                                    }
                                }
                                // The same call SaveSelections makes before reading the checks.
                                this.m_MethodicsListBox.RestoreSelection();
                            }
                        }
                    }

                    {
                        string s = node.GetValue(this.m_DepartmentsTreeView.Name + Path.DirectorySeparatorChar + "SelectedItems", string.Empty);
                        if ((s != null) && (string.Empty != s))
                        {

                            string[] strArray = s.Split(new char[] { ',' });
                            if ((strArray != null) && (strArray.Length > 0))
                            {
                                // While off, each checked node keeps its own state: children are
                                // not cascaded and the patient filter is not rebuilt per node.
                                m_DepartmentsTreeViewAfterCheckEnabled = false;

                                int[] ids = new int[strArray.Length];
                                for (int i = 0; i < strArray.Length; i++)
                                {
                                    ids[i] = 0;
                                    try
                                    {
                                        // An id that cannot be parsed stays 0, which matches no
                                        // node, since item nodes with id 0 are never checked.
                                        ids[i] = int.Parse(strArray[i]);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                // Saved ids missing from the current tree are ignored.
                                SetCheckedNodeList(this.m_DepartmentsTreeView.Nodes, ids);
                                m_DepartmentsTreeViewAfterCheckEnabled = true;
                                // The patient filter is rebuilt once, after every restored node is
                                // checked.
                                if (this.m_UseFilterDepartmentsCheckBox.Checked)
                                {
                                    this.ChangePatientsFilter();
                                }
                            }
                        }
                    }

                    {
                        string s = node.GetValue(this.m_PatientsList.Name + Path.DirectorySeparatorChar + "SelectedItems", string.Empty);
                        if ((null != s) && (string.Empty != s))
                        {
                            // The patient grid is bound to a DataView by init, so the view is not
                            // null here.
                            DataView view = this.m_PatientsList.DataSource as DataView;
                            string filter = view.RowFilter;
                            // The view is narrowed to the saved ids so they can be ticked, then
                            // its former filter is put back.
                            view.RowFilter = "id in (" + s + ')';
                            int index = view.Table.Columns[m_CheckColumnName].Ordinal;
                            foreach (DataRowView row in view)
                            {
                                // Ticks go into the shared PATIENTS table, so they stay after the
                                // filter is restored.
                                row[index] = true;
                            }
                            view.RowFilter = filter;
                        }
                    }
                

                    {
                        string queryMode = node.GetValue("QueryMode", ORDINAL_MODE_STRING);
                        // Any stored text other than the ordinal string selects complex mode.
                        bool bOrdinal = (0 == SelectInspections.ORDINAL_MODE_STRING.CompareTo(queryMode));
                        // Both buttons are set so the choice holds even where the two are not
                        // grouped.
                        this.m_RadioButtonOrdinalMethods.Checked = bOrdinal;
                        this.m_RadioButtonComplexMethods.Checked = !bOrdinal;
                    }

                    {
                        // -1 is the default when nothing was saved, and it fails the range check
                        // below.
                        int nValue = node.GetValue(m_TabControlFilters.Name + Path.DirectorySeparatorChar + "SelectedIndex", -1);
                        // A saved tab index is used only when that tab still exists, since tabs
                        // may have been removed by AllowedFilters.
                        if ((nValue >= 0) && (nValue < m_TabControlFilters.TabCount))
                        {
                            m_TabControlFilters.SelectedIndex = nValue;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Called by the grid when its column styles are created. Widths come from the sub node
        /// &lt;bindname&gt;\Columns, the same path SaveGridProperties writes.
        /// </summary>
        protected virtual void OnAddGridColumnStylesCollectionDefault(GridColumnStylesCollection gcs, DbGrid grid, string bindname)
        {
            using (INode node = this.GetSubNodeForThisFormType(bindname + Path.DirectorySeparatorChar + "Columns"))
            {
                LoadGridColumnStyles(gcs, node);
            }
        }
        /// <summary>
        /// The sub node name comes from the table style's MappingName, so widths are stored per
        /// bound table.
        /// </summary>
        protected virtual void SaveGridProperties(DbGrid grid)
        {
            if (grid == null)
            {
                return;
            }
            // A grid that has never been bound has no table style, and nothing is saved for it.
            DataGridTableStyle style = grid.GetDataGridTableStyle();
            if (style == null)
            {
                return;
            }
            string mappingname = style.MappingName;
            if (mappingname != null)
            {
                using (INode node = this.GetSubNodeForThisFormType(mappingname + Path.DirectorySeparatorChar + "Columns"))
                {
                    SaveGridColumnStyles(style.GridColumnStyles, node);
                }
            }

        }


        private void initMethodics()
        {
            if (null != m_MethodicsDataTable)
            {
                // The default view is shared, so sorting it by NAME also sorts the method table
                // for every other reader of that view.
                DataView view = m_MethodicsDataTable.DefaultView;
                view.Sort = "NAME";
                this.m_MethodicsListBox.DataSource = view;
                // Items show NAME, while CODE is the value read by the filter and by storage.
                this.m_MethodicsListBox.DisplayMember = "NAME";
                this.m_MethodicsListBox.ValueMember = "CODE";
            }

        }


        private void SwitchGridToInspectionsList()
        {
            // The first argument is the grid to show.
            switchGrid(this.m_InspectionsList, this.m_InspectionsTestsList);
        }

        private void SwitchGridToTestsList()
        {
            switchGrid(this.m_InspectionsTestsList, this.m_InspectionsList);
        }

        /// <summary>
        /// Overload taking the mode as a flag; true shows the inspections grid.
        /// </summary>
        private void switchGrid(bool bShowInspections)
        {
            if (bShowInspections)
            {
                SwitchGridToInspectionsList();
            }
            else
            {
                SwitchGridToTestsList();
            }
        }

        /// <summary>
        /// Both grids sit in the same panel. The hidden one is undocked so that only the active one
        /// fills the panel, and its horizontal scroll is reset to the left.
        /// </summary>
        private void switchGrid(DbGrid active, DbGrid inactive)
        {
            inactive.Visible = false;
            inactive.Dock = DockStyle.None;
            active.Dock = DockStyle.Fill;
            active.Visible = true;
            active.ScrollLeft(0);
        }

        private void initTreeView(TreeView treeview)
        {
            treeview.Nodes.Clear();
            // Without a connection the tree stays empty but is still expanded.
            if (m_Connection != null)
            {
                DepartmentsHelper.GetChildren(treeview.Nodes, m_Connection);
            }
            // Expanded so nested departments are visible for checking.
            treeview.ExpandAll();
        }

        /// <summary>
        /// Sets the value before MaxDate, and both values are at most the current time. The format
        /// shows day, month and year only, for example 05.03.yyyy.
        /// </summary>
        private void initDateControl(DateTimePicker picker, DateTime dateval)
        {
            picker.Value = dateval;
            picker.MaxDate = DateTime.Now;
            picker.CustomFormat = "dd.MM.yyyy";
            picker.Format = DateTimePickerFormat.Custom;
        }

        /// <summary>
        /// Icon 1 of the tab image list marks an active filter and icon 0 an inactive one.
        /// </summary>
        private void OnCheckFilter(TabPage page, bool bCheck)
        {
            if (page != null)
            {
                page.ImageIndex = bCheck ? 1 : 0;
            }
        }

        private void UseFiltedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            if (ck != null)
            {
                // Finds the tab page that contains the checkbox and updates its icon.
                OnCheckFilter(ControlHelper.GetParentTabPage(ck), ck.Checked);
            }
        }

        /// <summary>
        /// Centres the form, then lets the saved window state override that position.
        /// </summary>
        protected override void SetWindowPlacement()
        {
            this.CenterToScreen();
            this.InitPersistWindowState();
        }


        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the method table and m_DataSet are disposed here, before the base form
                // disposes its controls.
                if (m_MethodicsDataTable != null)
                {
                    m_MethodicsDataTable.Dispose();
                }
                if (m_DataSet != null)
                {
                    m_DataSet.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        #endregion




        #region Save/Load Configuration


        /// <summary>
        /// Restores the selections and the panel width. The top splitter is always reset to a third
        /// of the client height, kept between 1/5 and 4/5, and that value is written back. For
        /// example, a height of 600 gives 200, within the range 120 to 480.
        /// </summary>
        protected virtual void LoadSettings()
        {
            // Filter state first, then the splitter and panel width.
            LoadSelections();
            using (INode node = this.GetNodeForThisFormType())
            {
                {
                    int nMaxSplitterDistance;
                    // Integer division, so for a height of 601 the range is 120 to 480 and the
                    // default 200.
                    nMaxSplitterDistance = 4 * ClientSize.Height / 5;
                    int min = ClientSize.Height / 5;
                    int def = ClientSize.Height / 3;
                    // No distance is set while the top panel is collapsed.
                    if (!TopBottomSplitter_TopPanel_Collapsed)
                    {
                        splitTopBottom.SplitterDistance = Math.Min(nMaxSplitterDistance,Math.Max(min, def));
                    }
                    

                    // Stores the distance just set, so the splitter starts from the height-based
                    // value on each opening.
                    node.SetValue(splitTopBottom.Name + Path.DirectorySeparatorChar + "SplitterDistance", splitTopBottom.SplitterDistance);

                    // Restores the width of the panel holding the result grids; the current width
                    // is the default.
                    int nPanel1Width = node.GetValue(m_ChangedPanel.Name + Path.DirectorySeparatorChar + "Width", m_ChangedPanel.Width);
                    m_ChangedPanel.Width = nPanel1Width;
                    node.Save();
                }
            }
        }

        /// <summary>
        /// Saves filter state, splitter distance, panel width and the column widths of the three
        /// main grids.
        /// </summary>
        public virtual void SaveSettings()
        {
            SaveSelections();
            using (INode node = this.GetNodeForThisFormType())
            {              
                node.SetValue(m_ChangedPanel.Name + Path.DirectorySeparatorChar + "Width", m_ChangedPanel.Width);
                node.SetValue(splitTopBottom.Name + Path.DirectorySeparatorChar + "SplitterDistance", splitTopBottom.SplitterDistance);
            }
            if (null != this.m_InspectionsList)
            {
                // The patient filter grid and both result grids; the side list is not saved here.
                this.SaveGridProperties(this.m_PatientsList);
                this.SaveGridProperties(this.m_InspectionsList);
                this.SaveGridProperties(this.m_InspectionsTestsList);
            }
        }

        /// <summary>
        /// Allows closing for this call even when Escape closing is off, then restores the earlier
        /// setting.
        /// </summary>
        public void Close()
        {
            // This method hides Form.Close, so the lift applies only to calls made through this
            // type; a close through a Form reference is still cancelled while closing is off.
            bool bClosePrev = bEnableClosing;
            // Without this, OnFormClosing would cancel the close while closing is off.
            this.EnableClosingWithEscape(true);
            base.Close();
            this.EnableClosingWithEscape(bClosePrev);
        }

        public void EnableClosingWithEscape(bool bEnable)
        {
            bEnableClosing = bEnable;
        }
        /// <summary>
        /// While closing is turned off, every close request is cancelled.
        /// </summary>
        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
        {
            // Cancelling also stops OnFormClosed, so comments and settings are not saved.
            if (!bEnableClosing)
            {
                e.Cancel = true;
                return;
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Comments and settings are saved on every close, including Cancel and Escape.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Comments first, while the tests data set still holds the edits.
            SaveComments();
            // Settings are saved after the comments.
            SaveSettings();
            base.OnFormClosed(e);
        }


        #endregion

        #region Event handlers TreeView

        /// <summary>
        /// Setting Checked on a child raises AfterCheck for that child, so the cascade walks down
        /// every level.
        /// </summary>
        private void TreeViewCheckChildren(TreeNodeCollection nodes, bool bCheck)
        {
            if ((nodes != null) && nodes.Count > 0)
            {
                foreach (TreeNode node in nodes)
                {
                    node.Checked = bCheck;
                }
            } //==> end if
        }


        /// <summary>
        /// A double click toggles only leaf nodes. Parent nodes are changed through their check
        /// box, which cascades.
        /// </summary>
        private void DepartmentsTreeView_DoubleClick(object sender, System.EventArgs e)
        {
            // The sender is the department tree view.
            TreeView sourcetreeview = (TreeView)sender;
            TreeNode node = sourcetreeview.SelectedNode;
            if (node != null)
            {
                //check only childs
                int ichilds = 0;
                if (node.Nodes != null)
                {
                    ichilds = node.Nodes.Count;
                }
                // Nodes with children are left alone here.
                if (ichilds == 0)
                {
                    // Toggling Checked raises AfterCheck, which updates the patient filter.
                    node.Checked = !node.Checked;
                }
            }
        }
            
        /// <summary>
        /// Cascades a check to all child nodes. m_CheckNode records the node the user actually
        /// clicked. The cascade fires AfterCheck for every child, and the patient filter is rebuilt
        /// only once, when control returns to that first node.
        /// </summary>
        private void DepartmentsTreeViewAfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // This flag is off while LoadSelections restores saved checks, so nothing cascades and
            // the restored state stays exactly as saved.
            if (!m_DepartmentsTreeViewAfterCheckEnabled)
            {
                return;
            }
            // With a null m_CheckNode this node starts a new cascade.
            TreeNode node = e.Node;
            if (m_CheckNode == null)
            {
                m_CheckNode = node;
            }
            if (node != null)
            {
                // Checks or unchecks the children, whose AfterCheck events run before this call
                // returns.
                this.TreeViewCheckChildren(node.Nodes, node.Checked);
            }
            // Child events reach this point with a different node, so only the starting node
            // rebuilds the filter.
            if (node == m_CheckNode)
            {
                // Cleared before the filter rebuild, so the next user click starts a new cascade.
                m_CheckNode = null;
                if (m_PatientsListChangeFilterEnable)
                {
                    this.ChangePatientsFilter();
                }
            }
        }
        /// <summary>
        /// Rebuilds the patient filter for the current department checkbox state.
        /// </summary>
        private void DepartmentsCheckBoxCheckedChanged(object sender, System.EventArgs e)
        {
            this.ChangePatientsFilter();
        }

        /// <summary>
        /// Writes the ids of checked department item nodes as "id," pairs, walking the whole tree.
        /// Nodes with id 0 or of another node type are skipped. Callers must deal with the trailing
        /// comma.
        /// </summary>
        private void GetCheckedNodeList(TreeNodeCollection nodes, StringBuilder sb)
        {
            if ((nodes != null) && nodes.Count > 0)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Checked)
                    {
                        DepartmentsTreeNodeData data = node.Tag as DepartmentsTreeNodeData;
                        if (data != null)
                        {
                            // Only item nodes with a nonzero id are written; other node types are
                            // skipped but their children are still visited.
                            if ((data.id != 0) && (data.nodeType == DepartmentsTreeNodeData.NodeType.node_item))
                            {
                                sb.Append(data.id).Append(',');
                            }
                        }
                    } //=> end if node checked
                    // Children are visited even when their parent is unchecked.
                    GetCheckedNodeList(node.Nodes, sb);
                }
            } //==> end if
        }

        /// <summary>
        /// Checks every item node whose id is in ids, walking all levels. Nodes are never
        /// unchecked.
        /// </summary>
        private void SetCheckedNodeList(TreeNodeCollection nodes, int[] ids)
        {
            if ((nodes != null) && (nodes.Count > 0))
            {
                foreach (TreeNode node in nodes)
                {
                    DepartmentsTreeNodeData data = node.Tag as DepartmentsTreeNodeData;
                    if (data != null)
                    {
                        if ((data.id != 0) && (data.nodeType == DepartmentsTreeNodeData.NodeType.node_item))
                        {
                            // A linear search over ids for each item node.
                            for (int i = 0; i < ids.Length; i++)
                            {
                                if (data.id == ids[i])
                                {
                                    node.Checked = true;
                                    break;
                                }
                            }
                        }
                    } //=>end  if data
                    // Descends into every child collection.
                    SetCheckedNodeList(node.Nodes, ids);
                }
            } //==> end if
        }


        #endregion



        #region Event Hanlers PatientsListGrid

        /// <summary>
        /// Appends every visible patient id, or only the ticked ones when bSelected is set, each
        /// followed by a comma. It returns how many were appended.
        /// </summary>
        private int GetPatientsList(StringBuilder sb, bool bSelected)
        {
            // Returns 0 when the patient grid has no DataView.
            DataView view = this.m_PatientsList.DataSource as DataView;
            if (view == null)
            {
                return 0;
            }
            // Column positions are looked up once, outside the loop.
            int idIndex = view.Table.Columns["ID"].Ordinal;
            int index = view.Table.Columns[m_CheckColumnName].Ordinal;
            int nCount = 0;
            // Walks only the rows passing the view's current filter.
            foreach (DataRowView row in view)
            {
                // bSelected false counts every visible row, for example 3 rows give "4,7,9," and
                // 3.
                if (!bSelected)
                {
                    sb.Append(row[idIndex]).Append(',');
                    nCount ++;
                }
                else if ((bool)row[index])
                {
                    sb.Append(row[idIndex]).Append(',');
                    nCount ++;
                }
            }
            return nCount;
        }
           
        /// <summary>
        /// Turns the trailing comma into ")" to build "DEPARTMENT_ID in (...)". It returns null
        /// when no department is checked.
        /// </summary>
        private string GetPatientsFilter()
        {
            StringBuilder sb = new StringBuilder();
            // Collects checked department ids, each followed by a comma.
            GetCheckedNodeList(this.m_DepartmentsTreeView.Nodes, sb);
            if (sb.Length != 0)
            {
                // For example, "3,5," becomes "3,5)" and the result is "DEPARTMENT_ID in (3,5)".
                sb[sb.Length - 1] = ')';
                return "DEPARTMENT_ID in (" + sb.ToString();
            }
            return null;
        }
        /// <summary>
        /// A null filter from GetPatientsFilter while the department filter is on shows every
        /// patient.
        /// </summary>
        private void ChangePatientsFilter()
        {
            // Returns when the patient grid is not bound to a DataView.
            DataView view = this.m_PatientsList.DataSource as DataView;
            if (view == null)
            {
                return;
            }
            if (this.m_UseFilterDepartmentsCheckBox.Checked)
            {
                // Replaces the whole row filter, including any filter the grid had set itself.
                view.RowFilter = GetPatientsFilter();
            }
            else if (view.RowFilter != null)
            {
                // The filter is cleared only when the department filter is off.
                view.RowFilter = null;
            }

        }


        #endregion



        


        #region Find & Query Methods

        
        /// <summary>
        /// Get DateTime from TextBox
        /// </summary>
        /// <param name="textbox">[in]TextBox Object</param>
        /// <param name="_default">[in]default value</param>
        /// <returns>DateTime</returns>
        private DateTime GetDateTime(TextBox textbox, DateTime _default)
        {
            string s = textbox.Text;
            try
            {
                // Parsing uses the current culture; any failure returns _default.
                return DateTime.Parse(s);
            }
            catch (System.Exception)
            {
                return _default;
            }
        }

         /// <summary>
         /// Empties the table behind a view, so the next Fill into that table starts from no rows.
         /// </summary>
         private void clearView(DataView view)
        {
            if ((view != null) && (view.Table != null))
            {
                view.Table.Clear();
                view.Table.Dispose();
            }
        }

        /// <summary>
        /// Appends the date range and adds its two parameters to command. SetMethodFilter reuses
        /// those parameters, so this method must run first on the same command.
        /// </summary>
        private void SetDatesFilter(IDbCommand command, StringBuilder sb, int len, bool bInspections)
        {
            if (this.m_UseFilterDatesCheckBox.Checked)
            {
                // Whether to write WHERE or AND depends on whether anything has been added since
                // the base SELECT, whose length is len. Every filter method follows this rule, so
                // they can be called in any combination.
                sb.Append((len == sb.Length) ? " WHERE " : " AND ");
                // For example, inspections give ((INSPECTIONS.START_DATE > @begin_date) AND
                // (INSPECTIONS.FINISH_DATE < @end_date)).
                sb.Append('(').Append('(');
                sb.Append(bInspections ? "INSPECTIONS" : "INSPECTIONS_TESTS");
                sb.Append(".START_DATE > @begin_date");

                sb.Append(") AND (");
                sb.Append(bInspections ? "INSPECTIONS" : "INSPECTIONS_TESTS");
                sb.Append(".FINISH_DATE < @end_date");
                sb.Append(')').Append(')');

                // The radio buttons decide the period and the pickers are used only for the other
                // period.
                DateTime begin_date = GetBeginTimeValue();
                DateTime end_date =  GetEndTimeValue();

                // The dates go in as parameters.
                m_DatabaseConnector.AddDateTimeParameter(command, "@begin_date", begin_date, false);
                m_DatabaseConnector.AddDateTimeParameter(command, "@end_date", end_date, false);

            }
        }

        /// <summary>
        /// A preset radio button overrides the begin picker; otherwise the picker value is used.
        /// </summary>
        private DateTime GetBeginTimeValue()
        {
            DateTime value = this.m_BeginDateDateTimePicker.Value;
            if (radioButtonLastWeekInspections.Checked)
            {
                // Today is the seventh day.
                value = DateTime.Now.AddDays(-6);
            }
            else if (radioButtonLastMonthInspections.Checked)
            {
                // Same calendar day one month back.
                value = DateTime.Now.AddMonths(-1);
            }
            // The result is midnight of the start day minus one second, so the strict ">" in the
            // query still includes records at 00:00:00. For example, a start day of 10.03 gives
            // 09.03 23:59:59. "Last week" goes 6 days back, which together with today makes 7
            // calendar days.
            return new DateTime(value.Year, value.Month, value.Day).AddSeconds(-1.0);
        }

        /// <summary>
        /// Both presets end today; otherwise the end picker is used.
        /// </summary>
        private DateTime GetEndTimeValue()
        {
            DateTime value = this.m_EndDateDateTimePicker.Value;
            if (radioButtonLastWeekInspections.Checked)
            {
                value = DateTime.Now;
            }
            else if (radioButtonLastMonthInspections.Checked)
            {
                value = DateTime.Now;
            }
            // The result is midnight after the end day minus one second. For example, an end day
            // of 10.03 gives 10.03 23:59:59, so the strict "<" covers the whole day up to its last
            // second. Both preset periods end today.
            return new DateTime(value.Year, value.Month, value.Day).AddDays(1.0).AddSeconds(-1.0);
        }

        /// <summary>
        /// Restricts the results to inspections linked to the ticked patients through
        /// INSPECTIONS_PATIENTS.
        /// </summary>
        private void SetPatientsFilter(StringBuilder sb, int len, bool bInspections)
        {
            // Nothing is added while the patient filter is off.
            if (this.m_UseFilterPatientsCheckBox.Checked)
            {
                StringBuilder sb1 = new StringBuilder(32);
                // The flag is true here, so only ticked patients are listed and counted.
                int count = GetPatientsList(sb1, m_UseFilterPatientsCheckBox.Checked);
                int nViewCount = 0;
                DataView view = this.m_PatientsList.DataSource as DataView;
                if (view != null)
                {
                    // Count of patients passing the current row filter of the patient grid.
                    nViewCount = view.Count;
                }
                // No clause is written when nothing is ticked, or when every visible patient is
                // ticked, since then the restriction would not narrow the result. "Visible" means
                // the rows passing the current department row filter.
                if (count > 0 && count != nViewCount)
                {
                    // Same WHERE or AND choice as the other filter methods.
                    sb.Append((len == sb.Length) ? " WHERE " : " AND ");
                    sb.Append("( ");
                    // The test query matches through the test's parent inspection id.
                    sb.Append(bInspections ? "INSPECTIONS.ID" : "INSPECTIONS_TESTS.INSPECTIONS_ID");
                    sb.Append(" in (SELECT INSPECTIONS_PATIENTS.INSPECTIONS_ID FROM INSPECTIONS_PATIENTS");
                    sb.Append(" WHERE INSPECTIONS_PATIENTS.PATIENT_ID in (");
                    // GetPatientsList leaves a trailing comma; it is overwritten with the ")" that
                    // closes the PATIENT_ID list. The next append then closes the outer IN and the
                    // group.
                    sb1[sb1.Length - 1] = ')';
                    // For example, ticked patients 4 and 9 give "( INSPECTIONS.ID in (SELECT ...
                    // WHERE INSPECTIONS_PATIENTS.PATIENT_ID in (4,9))".
                    sb.Append(sb1);
                    sb.Append("))");
                }
            }
        }

        /// <summary>
        /// True until the first SetMethodFilter call.
        /// </summary>
        bool bFirst = true;
        /// <summary>
        /// Adds the method filter to the query in sb. len is the length of the base SELECT, so
        /// sb.Length == len means no WHERE clause has been written yet.
        /// </summary>
        private void SetMethodFilter(StringBuilder sb, int len, bool bInspections)
        {
            // Called once before the first read of CheckedItems so the list box restores its saved
            // checks. Later calls reuse the live state.
            if (bFirst)
            {
                this.m_MethodicsListBox.RestoreSelection();
                bFirst = false;
            }
            // This local hides the nSelectedCount field; it counts checked methods, not ticked
            // result rows.
            int nSelectedCount = this.m_MethodicsListBox.CheckedItems.Count;
            // No WHERE clause is added when the filter is off, when nothing is checked, or when
            // every method is checked. Checking all methods selects the same rows as no filter, so
            // skipping it keeps the query shorter.
            if (!this.m_UseFilterMethodicsCheckBox.Checked || (nSelectedCount == 0) || (nSelectedCount == this.m_MethodicsListBox.Items.Count))
            {
                return;
            }
            // Column positions of the method table, used for every checked item.
            int index = this.m_MethodicsDataTable.Columns["CODE"].Ordinal;
            // IS_COMPLEX is read as bool, so the method table must hold a bool there.
            int isComplexIndex = this.m_MethodicsDataTable.Columns["IS_COMPLEX"].Ordinal;
            int firstGroupCount = 0;
            bool bIsComplex;
            // For example, in inspections mode with complex C1 and plain T1 and T2 checked, out of
            // five methods, this loop writes " WHERE  ( SET_ID IN ('C1')" and the section below
            // adds " OR  (INSPECTIONS.ID in (SELECT INSPECTIONS_ID FROM INSPECTIONS_TESTS  WHERE
            // INSPECTIONS_ID=INSPECTIONS.ID  AND METHOD_ID IN ('T1','T2')))" followed by the
            // closing ")".
            foreach (DataRowView view in this.m_MethodicsListBox.CheckedItems)
            {
                // The IS_COMPLEX column splits the checked methods. In inspections mode only
                // complex codes go into the SET_ID group; in tests mode only non-complex codes go
                // into METHOD_ID. The other kind is matched below through a subquery on the
                // related table.
                bIsComplex = (bool)view[isComplexIndex];
                if (bInspections)
                {
                    if (!bIsComplex)
                    {
                        continue;
                    }
                }
                else
                {
                    if (bIsComplex)
                    {
                        continue;
                    }
                }

                // The opening text is written only for the first value of this kind.
                if (firstGroupCount == 0)
                {
                    sb.Append((len == sb.Length) ? " WHERE " : " AND ").Append(" ( ");
                    sb.Append(bInspections ? "SET_ID" : "METHOD_ID");
                    // "=" only when exactly one method is checked in total; otherwise an IN list,
                    // even if it ends up holding one value.
                    sb.Append((1 == nSelectedCount) ? "=" : " IN (");
                }
                // Counts the values written in this group.
                firstGroupCount++;
                // Codes are written as quoted SQL literals, with embedded single quotes doubled.
                // Every value is followed by a comma, and the last comma is overwritten once the
                // list ends.
                sb.Append('\'').Append(view[index].ToString().Replace("'", "''")).Append('\'').Append(',');
            }
            if (firstGroupCount > 0)
            {
                // Closes the first group: with exactly one checked method the trailing comma
                // becomes a space after the "=" comparison, otherwise it becomes the ")" that ends
                // the IN list. The single-value test uses the total checked count, not the count
                // written in this group.
                sb[sb.Length - 1] = (1 == nSelectedCount) ? ' ' : ')';
            }

            #region other methods
            {
                // Counts the values written in the subquery.
                int count = 0;
                // The checked methods of the other kind are those not written in the first group.
                // For example, 5 checked with 3 written above leaves 2 for this subquery.
                int nSelectedCount2 = nSelectedCount - firstGroupCount;
                // For example, 3 checked methods all of the first kind leave 0 here, and no
                // subquery is written.
                if (nSelectedCount2 > 0)
                {
                    foreach (DataRowView view in this.m_MethodicsListBox.CheckedItems)
                    {
                        bIsComplex = (bool)view[isComplexIndex];
                        if (bInspections)
                        {
                            if (bIsComplex)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!bIsComplex)
                            {
                                continue;
                            }
                        }

                        // The subquery head is written once, before its first value.
                        if (count == 0)
                        {
                            if (len == sb.Length)
                            {
                                sb.Append(" WHERE ");
                            }
                            else
                            {
                                // When the first group wrote values, this subquery is joined with
                                // OR so that a record matches either kind of method. The
                                // parenthesis opened before the first group stays open until the
                                // final ")" below, so the OR stays inside it. With no first group,
                                // the subquery is ANDed onto the earlier filters instead.
                                sb.Append((firstGroupCount > 0) ? " OR " : " AND ");
                            }
                            if (bInspections)
                            {
                                // In inspections mode the subquery finds inspections that have a
                                // test with one of the plain methods.
                                sb.Append(" (INSPECTIONS.ID in (SELECT INSPECTIONS_ID FROM INSPECTIONS_TESTS ");
                            }
                            else
                            {
                                // In tests mode the subquery finds tests whose parent inspection
                                // uses one of the complex methods.
                                sb.Append(" (INSPECTIONS_ID in (SELECT INSPECTIONS.ID FROM INSPECTIONS ");
                            }
                            // The subquery ties each test back to its parent inspection through
                            // INSPECTIONS_ID and INSPECTIONS.ID.
                            sb.Append(" WHERE INSPECTIONS_ID=INSPECTIONS.ID ");
                            if (m_UseFilterDatesCheckBox.Checked)
                            {
                                sb.Append(" AND (");
                                sb.Append(bInspections ? "INSPECTIONS_TESTS" : "INSPECTIONS");
                                // This reuses the @begin_date and @end_date parameters that
                                // SetDatesFilter added to the command. It only appends the clause
                                // when the date filter is on, because only then do those
                                // parameters exist. SetDatesFilter must therefore run before this
                                // method on the same command.
                                sb.Append(".FINISH_DATE BETWEEN @begin_date AND @end_date)");
                            }
                            sb.Append(" AND ");
                            sb.Append(bInspections ? "METHOD_ID" : "SET_ID");
                            // The single-value test uses the count of this kind only, unlike the
                            // first group.
                            sb.Append((1 == nSelectedCount2) ? "=" : " IN (");
                        }
                        // The value for this subquery follows, quoted as in the first group.
                        count++;
                        sb.Append('\'').Append(view[index].ToString().Replace("'", "''")).Append('\'').Append(',');
                    }
                }
                if (count > 0)
                {
                    // Ends the value list of the subquery (space for a single "=" value, ")" for
                    // an IN list), then closes the subquery and its opening parenthesis.
                    sb[sb.Length - 1] = (1 == nSelectedCount2) ? ' ' : ')';
                    // Closes the subquery's SELECT and the parenthesis opened before the id
                    // column.
                    sb.Append(')').Append(')');
                }
                // Closes the " ( " opened with the first group, which also encloses the OR branch.
                if (firstGroupCount > 0)
                {
                    sb.Append(')');
                }
            }
            #endregion
        }
    
        /// <summary>
        /// Builds and runs the INSPECTIONS query into m_DataSet. The filter methods must run in
        /// this order because SetMethodFilter depends on the date parameters that SetDatesFilter
        /// adds. The grid is rebound afterwards without refilling.
        /// </summary>
        private void FindInspections(bool bComplex)
        {
            // Results go to the INSPECTIONS table of m_DataSet, the table the inspections grid is
            // bound to.
            string bind = "INSPECTIONS";
            IDbCommand command = m_Connection.CreateCommand();
            StringBuilder sb = new StringBuilder(256);
            sb.Append(SelectInspections.INSPECTIONS_SELECT);
            //add check filters
            int len = sb.Length;
            // bComplex adds the TYPE clause first, so it is the one that writes WHERE.
            if (bComplex)
            {
                sb.Append((len == sb.Length) ? " WHERE " : " AND ");
                // Complex mode keeps only inspections with TYPE = 1. This is written first, so
                // later filters join it with AND.
                sb.Append("(TYPE = 1)");
            }
            // Dates first, because SetMethodFilter may reuse the date parameters.
            SetDatesFilter(command, sb, len, true);
            SetPatientsFilter(sb, len, true);
            SetMethodFilter(sb, len, true);
            // Newest inspections first.
            sb.Append(" ORDER BY INSPECTIONS.START_DATE DESC");
            command.CommandText = sb.ToString();
            CurrencyManager manager = this.BindingContext[m_DataSet, bind] as CurrencyManager;
            // The adapter is built for the command with its parameters.
            DbDataAdapter adapter = m_DatabaseConnector.GetDataAdapter(command, false, false); 
            // Fills the table that ExecuteQuery emptied with clearView.
            adapter.Fill(m_DataSet, bind);
            adapter.Dispose();
            command.Dispose();
            // Rebinds without refilling, which also refreshes the side list for the new current
            // row.
            initInspectionsGrid(false,bind);
        }

        /// <summary>
        /// Builds and runs the INSPECTIONS_TESTS query into its own data set. The adapter is kept
        /// in m_InspectionsTestsAdapter, unlike the one used for inspections.
        /// </summary>
        private void FindInspectionsTests()
        {
            // Results go to the separate tests data set.
            string bind = "INSPECTIONS_TESTS";
            IDbCommand command = m_Connection.CreateCommand();
            StringBuilder sb = new StringBuilder(128);
            // The extra space keeps the appended clauses apart from the base statement.
            sb.Append(INSPECTIONS_TESTS_SELECT).Append(' ');
            //add check filters
            int len = sb.Length;

            // The same order as FindInspections: dates, patients, methods.
            SetDatesFilter(command, sb, len, false);
            SetPatientsFilter(sb, len, false);
            SetMethodFilter(sb, len, false);
            // Newest tests first.
            sb.Append(" ORDER BY INSPECTIONS_TESTS.START_DATE DESC");
            command.CommandText = sb.ToString();
            CurrencyManager manager = BindingContext[m_InspectionsTestsDataSet, bind] as CurrencyManager;
            // Replacing the adapter field means later work on test rows uses the adapter of the
            // last search.
            m_InspectionsTestsAdapter = m_DatabaseConnector.GetDataAdapter(command, true, false);
            // Fills the INSPECTIONS_TESTS table that ExecuteQuery emptied.
            m_InspectionsTestsAdapter.Fill(m_InspectionsTestsDataSet, bind);
            command.Dispose();
            // Rebinds the tests grid to the filled table.
            initInspectionsTestsGrid(false,bind);
        }
        

        /// <summary>
        /// Complex mode searches inspections; ordinal mode searches single tests.
        /// </summary>
        private bool IsUseInspectionsFilter()
        {
            return m_RadioButtonComplexMethods.Checked;
        }

        private void m_ExecuteButton_Click(object sender, System.EventArgs e)
        {
            // No search runs when the date check fails.
            if (CheckConditions())
            {
                ExecuteQuery();
            }
        }

        private bool CheckConditions()
        {
            // Only the picker values are compared, and only when the date filter is on; the preset
            // periods are not checked here.
            if (m_UseFilterDatesCheckBox.Checked && (m_BeginDateDateTimePicker.Value > m_EndDateDateTimePicker.Value))
            {
                this.ErrorMessage(strings.DbForm_SelectInspections_BeginDateGreaterEndDateError);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs a search. It resets the selection count before clearing the old tables, so the
        /// caller and the OK button see zero while the grids are empty.
        /// </summary>
        private bool ExecuteQuery()
        {            
            // The wait cursor is shown until the block ends.
            using (WaitCursor cursor = new WaitCursor(this))
            {
                // The count is reset before any table is touched.
                this.nSelectedCount = 0;
                this.AfterSelectedCountChanged();
                // Drops the single-selection anchor row. That row belonged to the table that is
                // about to be cleared.
                this.prevSelectedRow = null;

                // The mode is read once, so the query and the grid switch below always match.
                bool bUseInspections = IsUseInspectionsFilter();
                DataView view = null; // any curernt view
                // Clears and disposes the tables of both grids, whichever mode was used before.
                // The next fill therefore starts from empty tables.
                clearView(m_InspectionsList.DataSource as DataView);
                clearView(m_InspectionsTestsList.CurrentView);
                // "id=0" hides every patient in the side list until a result row becomes current.
                setInspectionsPatientsFilter("id=0");
                if (bUseInspections)
                {
                    // This path passes true, so every inspections search adds the TYPE clause.
                    FindInspections(true);
                    // Shows the inspections grid and hides the tests grid.
                    SwitchGridToInspectionsList();

                    // The inspections grid is bound to a DataView, so DataSource gives the result
                    // view.
                    view = m_InspectionsList.DataSource as DataView;
                }
                else
                {
                    FindInspectionsTests();
                    SwitchGridToTestsList();
                    // The tests grid is bound to its table, so CurrentView gives the result view.
                    view = m_InspectionsTestsList.CurrentView;
                }
                //if view is empty,
                //nothing to be selected

                if ((null != view) && (view.Count > 0))
                {
                    // Delete and export stay disabled while the result is empty, since they work
                    // on selected rows.
                    ExportAndModificationEnable(true);
                }
                else
                {
                    ExportAndModificationEnable(false);
                }
                // Returns true even when the search finds no rows.
                return true;
            }
        }
        #endregion

        #region Event handlers InspectionsTestsList

        /// <summary>
        /// A double click anywhere in a cell, or a single click in column 0 (the tick column),
        /// toggles that row. The row is selected afterwards even if the toggle throws.
        /// </summary>
        private void GridListMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // All three grids that use this handler derive from DataGrid.
            DataGrid grid = sender as System.Windows.Forms.DataGrid;
            if (grid == null)
            {
                return;
            }
            // Finds the part of the grid under the mouse.
            DataGrid.HitTestInfo info = grid.HitTest(e.X, e.Y);
            bool bCheck = false;
            if (DataGrid.HitTestType.Cell == info.Type)
            {
                // A double click in any cell, or a single click in column 0, toggles the row.
                if ((2 == e.Clicks) || (info.Column == 0))
                {
                    bCheck = true;
                }
            } //==> end if type == cell
            if (bCheck)
            {
                // Row index in the bound view, as onCheckRow expects.
                int row = info.Row;
                try
                {
                    this.onCheckRow(grid, row);

                }
                catch (System.Exception)
                {
                }
                finally
                {
                    // Runs whether the toggle succeeded or not.
                    grid.Select(row);
                }
            }
            
        }

        private DataRowView prevSelectedRow = null;
        /// <summary>
        /// Toggles the tick of one row. For the two result grids it also keeps nSelectedCount in
        /// step and, when multi-selection is off, clears the row ticked before. The patient grid
        /// only toggles the tick.
        /// </summary>
        private void onCheckRow(DataGrid grid, int rownum)
        {
            // The inspections and patient grids are bound to DataViews.
            DataView view = grid.DataSource as DataView;
            if (view == null)
            {
                // The tests grid is bound to its table, so its DataView comes from CurrentView.
                view = (grid as DbGrid).CurrentView;
                if (view == null)
                {
                    return;
                }
            }
            // Indexing with a row outside the view throws, and GridListMouseDown catches that.
            DataRowView row = view[rownum];
            if (row == null)
            {
                return;
            }
            // The tick column defaults to false, so the cast does not meet DBNull.
            bool bValue = !(bool)row[m_CheckColumnName];
            row[m_CheckColumnName] = bValue;
            // Only the two result grids count ticks; the patient grid does not change
            // nSelectedCount.
            if ((grid == this.m_InspectionsList) || (grid == this.m_InspectionsTestsList) )
            {
                if (bValue)
                {

                    // In single-selection mode, ticking a new row unticks the previous one and
                    // resets the count before it is increased. The count therefore stays at 1.
                    if (!m_bEnableMultiSelection)
                    {
                        // For example, with row A ticked and count 1, ticking row B unticks A,
                        // sets the count to 0 and then to 1.
                        if (this.nSelectedCount > 0)
                        {
                            if (prevSelectedRow != null)
                            {
                                try
                                {
                                    // The previous row may belong to a table that has since been
                                    // cleared; a failure here is ignored.
                                    prevSelectedRow[m_CheckColumnName] = false;
                                }
                                catch (System.Exception)
                                {
                                }
                                this.nSelectedCount = 0;
                            }
                        }
                        // The new row becomes the anchor for the next single-selection tick.
                        prevSelectedRow = row;
                    }
                    // Counts the tick just set.
                    this.nSelectedCount++;
                    
                }
                else
                {
                    // Unticking lowers the count and drops the anchor.
                    this.nSelectedCount--;
                    prevSelectedRow = null;
                }
                // Raises the count event and updates the OK button.
                AfterSelectedCountChanged(); 
            }
        }

        /// <summary>
        /// Sets every item of the given control to bCheck. It returns false when the control is not
        /// a supported kind or has no data.
        /// </summary>
        private bool CheckAllItems(Control control, bool bCheck)
        {
            if (control == null)
            {
                return false;
            }

            // The department tree is handled apart from the list box and grids.
            if (control == this.m_DepartmentsTreeView)
            {
                //dont make row filter for each row,so
                //2 recalculations for whole view only
                m_PatientsListChangeFilterEnable = false;
                // Top-level nodes only; their AfterCheck cascades reach the children.
                TreeNodeCollection nodes = m_DepartmentsTreeView.Nodes;
                foreach (TreeNode node in nodes)
                {
                    node.Checked = bCheck;
                }
                // Switched back on after all top-level nodes are done.
                m_PatientsListChangeFilterEnable = true;
                if(!m_UseFilterDepartmentsCheckBox.Checked)
                {
                    // With the department filter off, the patient filter is left as it is.
                    return true;
                }

                DataView dataview = this.m_PatientsList.DataSource as DataView;
                if (dataview == null)
                {
                    return false;
                }
                // With every department checked or none, the patient row filter is simply cleared.
                dataview.RowFilter = null;
                return true;
            }

            {
                if (control is System.Windows.Forms.CheckedListBox)
                {
                    // Each item is set by index.
                    System.Windows.Forms.CheckedListBox list = (System.Windows.Forms.CheckedListBox)control;
                    int nCount = list.Items.Count;
                    for (int i = 0; i < nCount; i++)
                    {
                        list.SetItemChecked(i, bCheck);
                    }
                    return true;
                }
            }



            {
                if (control is DbGrid)
                {
                    DbGrid grid = (DbGrid)control;
                    // Works on the grid's current view, for both bindings.
                    DataView dataview = grid.CurrentView;
                    if (dataview == null)
                    {
                        return false;
                    }
                    // Commits a pending edit before the ticks change.
                    grid.EndEdit(null, grid.CurrentRowIndex, false);
                    int index = dataview.Table.Columns[m_CheckColumnName].Ordinal;

                    // Only rows passing the current filter are ticked or unticked.
                    foreach (DataRowView row in dataview)
                    {
                        row[index] = bCheck;
                    }
                    // Only the result grids update the count.
                    if ((grid == this.m_InspectionsList) || (grid == m_InspectionsTestsList))
                    {
                        if (bCheck)
                        {
                            // The count is set to every visible row, even when multi-selection is
                            // off. The context menu blocks Select All on result grids in that
                            // mode.
                            this.nSelectedCount = dataview.Count;
                        }
                        else
                        {
                            this.nSelectedCount = 0;
                        }
                        AfterSelectedCountChanged();
                    }
                    return true;
                }
            }

            return false;
        }

        private void OnMenuItemSelectAllClick(object sender, System.EventArgs e)
        {
            // The grid, tree or list that opened the shared context menu.
            Control control = m_SelectContextMenu.SourceControl;
            if (control != null)
            {
                // Disabled while all items change, then enabled again.
                control.Enabled = false;
                this.CheckAllItems(control, true);
                control.Enabled = true;
            }
        }

        /// <summary>
        /// Adds the delete statements for one row to sb. Deleting an inspection removes its tests
        /// and patient links first, then the inspection itself. Deleting the only remaining test of
        /// an inspection also deletes that inspection and its links.
        /// </summary>
        private void OnDeleteRow(DataRowView row, bool bUseInspections, ref string deleteFilesCondition, StringBuilder sb)
        {
            if (row == null)
            {
                return;
            }
            // row["ID"] of a data row is DBNull rather than null when empty.
            object o = row["ID"];
            if (o == null)
            {
                return;
            }
            string strId = o.ToString();
            if (bUseInspections)
            {
                // Condition over the tests of the whole inspection.
                deleteFilesCondition = "INSPECTIONS_ID = " + strId;
                // Tests first, then patient links, then the inspection row.
                sb.Append("DELETE FROM INSPECTIONS_TESTS WHERE INSPECTIONS_ID= ").Append(strId).Append(';');
                sb.Append("DELETE FROM INSPECTIONS_PATIENTS WHERE INSPECTIONS_ID=").Append(strId).Append(';');
                sb.Append("DELETE FROM INSPECTIONS WHERE ID= ").Append(strId).Append(';');
            }
            else
            {
                string strInspectionsId = row["INSPECTIONS_ID"].ToString();
                // The count is read before anything is deleted. A value of 1 means this test is
                // the last one of its inspection.
                int nRecords = GetRecordCount("INSPECTIONS_TESTS", "INSPECTIONS_ID = " + strInspectionsId);
                // Condition naming only this test.
                deleteFilesCondition = "ID = " + strId;
                // The test row is always deleted in tests mode.
                sb.Append("DELETE FROM INSPECTIONS_TESTS WHERE ID = ").Append(strId).Append(';');
                if (nRecords == 1)
                {
                    // Also removes the inspection left without tests.
                    sb.Append("DELETE FROM INSPECTIONS_PATIENTS WHERE INSPECTIONS_ID=").Append(strInspectionsId).Append(';');
                    sb.Append("DELETE FROM INSPECTIONS WHERE ID=").Append(strInspectionsId).Append(';');
                }
            }
            try
            {
                // If the deleted row is the single-selection anchor, the selection count goes down
                // by one. Other ticked rows among the deleted ones are not subtracted.
                if ((this.prevSelectedRow != null) && this.prevSelectedRow["ID"].Equals(o))
                {
                    this.prevSelectedRow = null;
                    nSelectedCount--;
                    AfterSelectedCountChanged();

                }

            }catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the grid-selected rows, meaning the highlighted rows rather than the ticked
        /// ones, in one block, after a yes/no question. The rows are then hidden with a "ID NOT IN"
        /// row filter instead of a new search.
        /// </summary>
        private void onDeleteClick()
        {
            DbGrid grid; 
            DataView dataview;
            // The mode decides which grid and view the delete works on.
            bool bUseInspections = IsUseInspectionsFilter();
            if (bUseInspections)
            {
                grid = this.m_InspectionsList;
                dataview = grid.DataSource as DataView;
            }
            else
            {
                grid = this.m_InspectionsTestsList;
                dataview = grid.CurrentView;

            }

            StringBuilder deleteSB = null;
            StringBuilder idsSB = null;
            string filterString = string.Empty;
            // -1 until the first highlighted row is found.
            int selected = -1;
            if ((dataview != null) && dataview.Count > 0)
            {
                deleteSB = new StringBuilder();
                filterString = string.Empty;

                idsSB = new StringBuilder();
                // The count is taken once, before the loop.
                for (int i = 0, nCount = dataview.Count; i < nCount; i++)
                {

                    // A highlighted row counts, whether ticked or not.
                    if (grid.IsSelected(i))
                    {
                        if (selected == -1)
                        {
                            selected = i;
                        }
                        DataRowView row = dataview[i];

                        // Adds this row's statements to deleteSB.
                        OnDeleteRow(row, bUseInspections, ref filterString, deleteSB);
                        // Collects the id for the row filter applied after the delete.
                        idsSB.Append(row["ID"].ToString()).Append(',');

                    }

                }
            }
            // Rows were found only when statements were written.
            if ((deleteSB != null) && (deleteSB.Length > 0))
            {
                {
                    // Declining returns with nothing run.
                    if (DialogResult.Yes != this.YesNoMessage(strings.DbForm_SelectInspections_DeleteInpspection_Question1 + '\n' + strings.DbForm_SelectInspections_DeleteInpspection_Question2))
                    {
                        return;
                    }
                }


                // The statements are run only after the user has confirmed.
                DbBlockOperations.ExecuteBlock(m_Connection, deleteSB.ToString());

                // For example, "4,7," becomes "4,7)".
                idsSB[idsSB.Length - 1] = ')';
                string filter = dataview.RowFilter;
                if (filter != null && (filter.Length > 0))
                {
                    filter += "AND ID NOT IN (" + idsSB.ToString();
                }
                else
                {
                    // With no earlier filter the result is "ID NOT IN (4,7)".
                    filter = "ID NOT IN (" + idsSB.ToString();
                }
                dataview.RowFilter = (filter);

                // Rows left visible after the filter.
                int newCount = dataview.Count;

                // Keeps the selection at the index of the first deleted row when that index still
                // exists.
                if ((newCount > 0) && (selected >= 0) && (selected < newCount))
                {
                    // For example, deleting rows 2 and 5 of 10 selects the row now at index 2.
                    grid.Select(selected);
                }


                return;
            }
            else
            {
                // Shown when no row is highlighted.
                WarningMessage(strings.DbForm_SelectInspections_NoSelectedInspection);
            }
        }

        private void DeleteINspection_Button_Click(object sender, System.EventArgs e)
        {
            // Runs the delete on the highlighted rows.
            onDeleteClick();            
        }

        private void OnMenuItemUnSelectAllClick(object sender, System.EventArgs e)
        {
            Control control = m_SelectContextMenu.SourceControl;
            if (control != null)
            {
                control.Enabled = false;
                this.CheckAllItems(control, false);
                control.Enabled = true;
            }
        }

        #endregion

        /// <summary>
        /// Loads all tests of one inspection through InspectionTestsDataCollection; returns null
        /// when there are none.
        /// </summary>
        private InspectionTest[] GetTests(int inspection_id)
        {
            InspectionTest[] tests = null;
            ArrayList list = new ArrayList();
            IDataCollection collection = new InspectionTestsDataCollection(m_DatabaseConnector, " WHERE INSPECTIONS_ID =" + inspection_id);
            foreach (object test in collection)
            {
                list.Add(test);
            }
            collection.Dispose();
            if (list.Count > 0)
            {
                // Copies the collected tests into a typed array.
                tests = (InspectionTest[])list.ToArray(typeof(InspectionTest));
            }
            list.Clear();
            return tests;

        }
        
        /// <summary>
        /// Loads the patients linked to an inspection through INSPECTIONS_PATIENTS; returns null
        /// when there are none.
        /// </summary>
        private Patient[] GetPatients(int inspection)
        {
            Patient[] patients = null;
            IDataCollection collection = new PatientsDataCollection(m_DatabaseConnector, " WHERE PATIENTS.ID IN (SELECT PATIENT_ID FROM INSPECTIONS_PATIENTS WHERE INSPECTIONS_ID =" + inspection + ')');
            ArrayList list = new ArrayList();
            foreach (Patient patient in collection)
            {
                list.Add(patient);
            }
            collection.Dispose();
            if (list.Count > 0)
            {
                // Copies the collected patients into a typed array.
                patients = (Patient[])list.ToArray(typeof(Patient));
            }
            return patients;
        }

        /// <summary>
        /// Copies one test row into an InspectionTest. Null columns keep the defaults. The raw and
        /// processed data streams are read from the database by the row ID.
        /// </summary>
        protected InspectionTest GetInspectionsMethodId(DataRowView row, bool bReadPatients)
        {
            // A new test with default fields; only non-null columns override them.
            InspectionTest test = new InspectionTest();
            object o = row["ID"];
            if (o != null && DBNull.Value != o)
            {
                // ID holds an int, so the cast holds.
                test.dbId = (int)o;
            }
            o = row["METHOD_ID"];
            if (o != null && DBNull.Value != o)
            {
                test.method_id = o.ToString();
            }

            o = row["START_DATE"];
            if (o != null && DBNull.Value != o)
            {
                test.start = (DateTime)o;
            }

            o = row["FINISH_DATE"];
            if (o != null && DBNull.Value != o)
            {
                test.finish = (DateTime)o;
            }
            // Raw data is read with a separate call per row.
            test.data = DbDataProvider.GetRawDataStream((int)row["ID"], m_Connection);

            // Processed results are read the same way.
            test.cached_results = DbDataProvider.GetProcessedDataStream((int)row["ID"], m_Connection);
            o = row["COMMENTS"];
            if (o != null && DBNull.Value != o)
            {
                test.comment = (string)o;
            }
            return test;

        }

        /// <summary>
        /// Builds one Inspection per ticked test row, each holding only that test. Pending grid
        /// edits and comments are saved first, so the returned data includes them.
        /// </summary>
        protected Inspection[] GetSelectedInspectionsMethodId(bool bReadPatients)
        {
            // Test rows live in the tests grid.
            DbGrid grid = this.m_InspectionsTestsList;
            DataView view = grid.DataSource as DataView;
            if (view == null)
            {
                view = grid.CurrentView;
                if (view == null)
                {
                    return null;
                }

            }
            // Commits any edit still open in the grid.
            grid.EndEdit(null, grid.CurrentRowIndex, false);
            // Writes edited comments to the database before reading rows.
            SaveComments();
            if (bReadPatients)
            {
                // Sorts the patient grid view by ID.
                PreparePatientsView();
            }
            ArrayList list = new ArrayList(view.Count);
            // The tick filter is "CH=true".
            string filter = m_CheckColumnName + "=true";
            string oldfilter = view.RowFilter;

            // The view is filtered to ticked rows while reading, and the old filter is restored
            // afterwards.
            view.RowFilter = filter;
            foreach (DataRowView row in view)
            {
                InspectionTest test = this.GetInspectionsMethodId(row, bReadPatients);
                // INSPECTIONS_ID holds the parent inspection.
                int inspection_id = (int)row["INSPECTIONS_ID"];
                Inspection inspection = new Inspection();
                inspection.start = test.start;
                inspection.finish = test.finish;
                // The inspection's set_id is the test's method code.
                inspection.set_id = test.method_id;
                if (bReadPatients)
                {
                    // Patients of the parent inspection, looked up again for each test.
                    inspection.patients = GetPatients(inspection_id);
                }
                inspection.tests = new InspectionTest[] { test };
                list.Add(inspection);
            }
            // Restores the grid filter in use before.
            view.RowFilter = oldfilter;


            // Null when no row is ticked.
            Inspection[] inspections = null;
            if (list.Count > 0)
            {
                inspections = (Inspection[])list.ToArray(typeof(Inspection));
            }
            return inspections;

        }

        /// <summary>
        /// Sorts the patient grid by ID; this also changes the visible order of that grid.
        /// </summary>
        private void PreparePatientsView()
        {
            DataView view = this.m_PatientsList.DataSource as DataView;
            if (view != null)
            {
                view.Sort = "ID";
            }
        }

        private Inspection GetInspectionsBySetId(DataRowView row, bool bReadPatients)
        {
            Inspection inspection = new Inspection();
            // ID is read as int; a missing value would throw.
            int nID = (int)row["ID"];
            object o = row["START_DATE"];
            if (o != null && DBNull.Value != o)
            {
                inspection.start = (DateTime)o;
            }
            o = row["FINISH_DATE"];
            if (o != null && DBNull.Value != o)
            {
                inspection.finish = (DateTime)o;
            }
            o = row["SET_ID"];
            if (o != null && DBNull.Value != o)
            {
                inspection.set_id = o.ToString();
            }
            o = row["TYPE_ID"];
            if (o != null && DBNull.Value != o)
            {
                inspection.type = (int)o;
            }
            o = row["PLACE_ID"];
            if (o != null && DBNull.Value != o)
            {
                inspection.place = (int)o;
            }
            if (bReadPatients)
            {
                // Patients are read only on request.
                inspection.patients = GetPatients(nID);
            }
            // All tests of the inspection are loaded, whatever the method filter was.
            inspection.tests = GetTests(nID);

            return inspection;
        }

        /// <summary>
        /// Builds one Inspection per ticked inspection row, including all of its tests and, when
        /// asked, its patients.
        /// </summary>
        private Inspection[] GetSelectedInspectionsBySetId(bool bReadPatients)
        {
            DbGrid grid = this.m_InspectionsList;
            // The inspections grid is bound to a DataView; null means it was never bound.
            DataView view = grid.DataSource as DataView;
            if (view == null)
            {
                return null;
            }
            // Commits a pending edit first.
            grid.EndEdit(null, grid.CurrentRowIndex, false);
            PreparePatientsView();
            ArrayList list = new ArrayList(view.Count);
            string filter = m_CheckColumnName + "=true";
            string oldfilter = view.RowFilter;
            // Only ticked rows are read.
            view.RowFilter = filter;
            foreach (DataRowView row in view)
            {

                Inspection inspection = this.GetInspectionsBySetId(row, bReadPatients);

                list.Add(inspection);
            }
            // Restores the earlier filter.
            view.RowFilter = oldfilter;

            Inspection[] inspections = null;
            if (list.Count > 0)
            {
                inspections = (Inspection[])list.ToArray(typeof(Inspection));
            }
            return inspections;
        }


        /// <summary>
        /// Ticked rows in the active result grid.
        /// </summary>
        public int GetSelectedCount()
        {
            return nSelectedCount;
        }

        /// <summary>
        /// The radio buttons decide which grid is read.
        /// </summary>
        protected Inspection[] GetSelectedInspections(bool bReadPatients)
        {
            if (IsUseInspectionsFilter())
            {
                return this.GetSelectedInspectionsBySetId(bReadPatients);
            }
            else
            {
                return GetSelectedInspectionsMethodId(bReadPatients);
            }
        }

        /// <summary>
        /// The public version always reads patients too.
        /// </summary>
        public Inspection[] GetSelectedInspections()
        {
            return this.GetSelectedInspections(true);
        }

        /// <summary>
        /// Moves the whole search area into a new panel sized to the form minus the button bar, so
        /// a caller can host it elsewhere. The control leaves this form.
        /// </summary>
        public Panel GetWorkPanel()
        {

            // The new panel takes the form width and the form height minus the button bar.
            Panel newpanel = new Panel();
            newpanel.Width = this.Width;
            int nButtonBarHeight = panelButtons.Height;
            newpanel.Height = this.Height - nButtonBarHeight;
            // Adding splitTopBottom to another parent removes it from this form.
            newpanel.Controls.Add(splitTopBottom);

            return newpanel;
        }
        /// <summary>
        /// Attaches the handler to every control at every depth.
        /// </summary>
        private void SelectInspections_SetKeyUp(Control.ControlCollection controls, KeyEventHandler keyUpHandler)
        {
            foreach (Control control in controls)
            {
                control.KeyUp += keyUpHandler;
                SelectInspections_SetKeyUp(control.Controls, keyUpHandler);
            }
        }

        /// <summary>
        /// Keys other than Escape are ignored.
        /// </summary>
        private void SelectInspections_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode != Keys.Escape))
            {
                return;
            }
            if (bEnableClosing)
            {
                // Escape closes the form only while closing is enabled.
                Close();
            }
        }

        #region Selected rows count logic

        private void AfterSelectedCountChanged()
        {
            // The handler is skipped when nobody subscribes.
            if (AfterSelectedCountChanged_Event != null)
            {
                AfterSelectedCountChanged_Event(this, nSelectedCount);
            }
            // OK is enabled only while at least one result row is ticked.
            buttonOK.Enabled = !(0 == nSelectedCount);
        }

        /// <summary>
        /// In single-selection mode, the select/unselect menu is disabled for the two result grids,
        /// since ticking many rows there would break the one-row rule.
        /// </summary>
        private void SelectContextMenu_Popup(object sender, System.EventArgs e)
        {
            // In multi-selection mode every menu item keeps its state.
            if (m_bEnableMultiSelection)
            {
                return;
            }
            bool bEnabled = true;
            // Only the result grids are blocked; the patient grid, tree and list stay enabled.
            if (this.m_SelectContextMenu.SourceControl == m_InspectionsList || this.m_SelectContextMenu.SourceControl == m_InspectionsTestsList)
            {
                bEnabled = false;
            }
            // Sets the state of every item of the menu.
            foreach (MenuItem menuitem in this.m_SelectContextMenu.MenuItems)
            {
                menuitem.Enabled = bEnabled;
            }
        }

        #endregion
        #region Delegates
        /// <summary>
        /// Backing field of FileSelected; receives the path array from the file dialog.
        /// </summary>
        private SelectInspectionsParams.ResultsFileSelectedDelegate FileSelected_Event;

        /// <summary>
        /// Handler of buttonProcessFromFile. Lets the user pick files, then hands their paths to
        /// the handler given in scb.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.AddExtension = false;
            fd.CheckFileExists = true;
            fd.CheckPathExists = true;
            fd.DereferenceLinks = true;
            // Three filter entries joined with "|".
            fd.Filter = strings.Filter_Pds2Files + "|" + strings.Filter_PdsFiles + "|" + strings.Filter_AllFiles;
            // Multiple files only in multi-selection mode.
            fd.Multiselect = m_bEnableMultiSelection;
             
            if(fd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (FileSelected_Event != null)
            {
                // FileNames holds one path per chosen file.
                FileSelected_Event(fd.FileNames);
            }
        }

        /// <summary>
        /// Private event backed by FileSelected_Event; init attaches the handler from scb to it.
        /// </summary>
        private event SelectInspectionsParams.ResultsFileSelectedDelegate FileSelected
        {
            add
            {
                this.FileSelected_Event += value;
            }
            remove
            {
                this.FileSelected_Event -= value;
            }
        }
        #endregion

        #region Selection
        /// <summary>
        /// Returns the rows highlighted in the active result grid, in view order.
        /// </summary>
        private DataRowView[] GetSelectedRows()
        {
            // The mode picks the grid and its view.
            DataGrid datagrid;
            DataView view;

            bool bUseInspections = IsUseInspectionsFilter();
            if (bUseInspections)
            {
                datagrid = this.m_InspectionsList;
                view = m_InspectionsList.DataSource as DataView;

            }
            else
            {
                datagrid = this.m_InspectionsTestsList;
                view = this.m_InspectionsTestsList.CurrentView;

            }
            // The list starts with room for every row of the view.
            List<DataRowView> list = new List<DataRowView>(view.Count);
            if (view != null && view.Count > 0)
            {

                for (int i = 0, nCount = view.Count; i < nCount; i++)
                {

                    // IsSelected reports whether the grid row is highlighted.
                    if(datagrid.IsSelected(i))
                    {
                        list.Add(view[i]);

                    }

                }
            }
            return list.ToArray();
        }

        private DataRowView GetFirstSelectedRow()
        {
            // The first highlighted row in view order.
            DataRowView[] rows = GetSelectedRows();
            if (rows != null && rows.Length > 0)
            {
                return rows[0];
            }
            return null;
        }

        #endregion


        #region Export Import

        /// <summary>
        /// Kinds of data exchange; only pds writes data.
        /// </summary>
        private enum ExchangeType
        {
            pds =1,
            wave_channel =2
        }

        /// <summary>
        /// Import modes passed by the menu handlers.
        /// </summary>
        private enum ImportMode
        {
            ReplaceAll=1,
            ReplaceChannel=2,
            AddNewChannels=3
        }
    
        
        /// <summary>
        /// Replaces the recording data of the first selected test from a chosen file. In
        /// inspections mode the test with the lowest ID of the inspection is used. Only the pds
        /// type writes data; the other type returns false.
        /// </summary>
        private bool Import(ExchangeType type, ImportMode mode)
        {

            // Only the first highlighted row is used.
            DataRowView rowfirst = GetFirstSelectedRow();
            if (rowfirst == null)
            {
                WarningMessage(strings.DbForm_SelectInspections_NoSelectedInspection);
                return false;
            }

            bool bUseInspections = IsUseInspectionsFilter();

            // The dialog is created once and kept.
            if (m_OpenFileDialog == null)
            {
                m_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
                m_OpenFileDialog.AddExtension = true;
                m_OpenFileDialog.ShowHelp = true;
            }

            // The filter depends on the exchange type.
            switch (type)
            {
                case ExchangeType.pds:
                    m_OpenFileDialog.Filter = strings.Filter_PdsFiles + "|" + strings.Filter_AllFiles;
                    break;
                case ExchangeType.wave_channel:
                    m_OpenFileDialog.Filter = strings.Filter_WaveFiles + "|" + strings.Filter_AllFiles;
                    break;
                default:
                    break;

            }
            // FilterIndex is set before showing the dialog.
            m_OpenFileDialog.FilterIndex = 0;
            if (DialogResult.OK != m_OpenFileDialog.ShowDialog())
            {
                return false;
            }

            string fname = m_OpenFileDialog.FileName;
            // An empty name stops the import.
            if (fname == null || fname.Length == 0)
            {
                return false;
            }
        
            int nTestId = 0;
            if (bUseInspections)
            {
                // MIN(ID) picks one test per inspection.
                nTestId = (int)DbConnectionFactory.SelectSingleValue(m_Connection, "SELECT MIN(ID) FROM INSPECTIONS_TESTS WHERE INSPECTIONS_ID=" + rowfirst["ID"]);
            }
            else
            {
                // In tests mode the row itself is the test.
                nTestId = (int)rowfirst["ID"];
            }

            bool bOk = false;
            switch (type)
            {
                case ExchangeType.pds:
                    {
                        // Writes the chosen file into the test data.
                        DbDataProvider.SetTestData(nTestId, fname, m_DatabaseConnector);
                        bOk = true;
                        break;
                    }
                // The wave type leaves bOk false.
                case ExchangeType.wave_channel:
                    break;

                default:
                    break;

            }
            return bOk;
        }





        /// <summary>
        /// Writes each selected row to its own file. The name is built from the template the user
        /// confirmed. A failing row is counted and logged, and the rest still run; one message
        /// reports the number of failures.
        /// </summary>
        private bool Export(ExchangeType type)
        {

            // Highlighted rows, not ticked rows.
            DataRowView[] selected = GetSelectedRows();
            if (selected == null || selected.Length == 0)
            {
                WarningMessage(strings.DbForm_SelectInspections_NoSelectedInspection);
                
                return false;
            }

            // The placeholders are replaced per row by Export_GetFileNameFromTemplate.
            string base_template = "{{patient_name}}_{{inspect_date_time}}_{{method_id}}_{{inspect_id}}";
            // A cancelled dialog ends the export.
            if (!AskFileNameTemplate(type, ref base_template))
            {
                return false;
            }

            int nFailure = 0;

            foreach (DataRowView row in selected)
            {
                try
                {
                    // An exception from one row is counted and logged; the loop continues.
                    ExportOneRow(type, row, base_template);
                }
                catch (Exception e)
                {
                    nFailure++;
                    log.Error(e);
                }
            }
            if (0 < nFailure)
            {
                // The count is the first format argument, and the second is empty.
                TorreNia.LanveMex.common.gui.messagebox.MessageBox.Show(String.Format(strings.ErrorsOccuredDuringExportSeeLogFileTemplate, nFailure, string.Empty), MessageBoxIcon.Hand);
            }
            return true;
        }

        /// <summary>
        /// Shows the save dialog prefilled with the placeholder template. On OK the full chosen
        /// path becomes the template, so the user may edit the placeholders.
        /// </summary>
        private bool AskFileNameTemplate(ExchangeType type, ref string base_template)
        {
            // Set by the switch below.
            string lastFile = string.Empty;
            if (m_SaveFileDialog == null )
            {
                m_SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
                m_SaveFileDialog.FilterIndex = 0;
                m_SaveFileDialog.AddExtension = true;
                m_SaveFileDialog.ShowHelp = true;
            }

            // For pds the proposal is the template plus ".pds2"; for wave it is "audio_" plus the
            // template plus ".wav".
            switch (type)
            {
                case ExchangeType.pds:
                    m_SaveFileDialog.Filter = strings.Filter_Pds2Files;
                    m_SaveFileDialog.DefaultExt = "pds2";
                    lastFile = base_template + ".pds2";
                    break;
                case ExchangeType.wave_channel:
                    m_SaveFileDialog.Filter = strings.Filter_WaveFiles;
                    m_SaveFileDialog.DefaultExt = "wav";
                    lastFile = "audio_" + base_template + ".wav";
                    break;
            }
            // FilterIndex is 1-based here.
            m_SaveFileDialog.FilterIndex = 1;
            // The dialog does not add an extension; the template already has one.
            m_SaveFileDialog.AddExtension = false;
            m_SaveFileDialog.FileName = lastFile;
            if (DialogResult.OK != m_SaveFileDialog.ShowDialog())
            {
                return false;
            }
            lastFile = m_SaveFileDialog.FileName;
            if (lastFile == null || lastFile.Length == 0)
            {
                return false;
            }
            // The full path, folder included.
            base_template = m_SaveFileDialog.FileName;
            return true;
        }

        private bool ExportOneRow(ExchangeType type, DataRowView row, string filename_template)
        {
            bool bUseInspections = IsUseInspectionsFilter();
            int nTestId = 0;
            int nInspectionId = 0;
            if (bUseInspections)
            {
                // Inspections mode uses the first test of the inspection.
                nInspectionId = (int)row["ID"];

                nTestId = (int)DbConnectionFactory.SelectSingleValue(m_Connection, "SELECT MIN(ID) FROM INSPECTIONS_TESTS WHERE INSPECTIONS_ID=" + nInspectionId);
            }
            else
            {
                // Tests mode uses the row and its parent inspection.
                nInspectionId = (int)row["INSPECTIONS_ID"];
                nTestId = (int)row["ID"];
            }

            // Null data skips the row and returns false.
            byte[] data = DbDataProvider.GetRawDataByteArray(nTestId, m_Connection);
            if (data == null)
            {
                return false;
            }

            // The placeholders are filled in only in the file name part; the chosen folder is kept
            // as it is.
            string folder = Path.GetDirectoryName(filename_template);
            // Only the file name holds placeholders.
            string filename = Path.GetFileName(filename_template);
            // The filled name is placed in the chosen folder.
            string fullname = Path.Combine(folder, Export_GetFileNameFromTemplate(filename, row));
            bool bOk = false;
            switch (type)
            {
                case ExchangeType.pds:
                    {
                        // FileMode.Create replaces an existing file of that name.
                        using (Stream outFile = new FileStream(fullname, FileMode.Create))
                        {
                            outFile.Write(data, 0, data.Length);
                            bOk = true;
                        }


                    }
                    break;
                case ExchangeType.wave_channel:
                    {
                        // bOk is still false for the wave type, so the warning is shown and the
                        // row returns false.
                        if (!bOk)
                        {
                            WarningMessage(strings.DbForm_SelectInspections_AudioChannelIsNotFound_Warning);
                        }
                    }
                    break;
            }
            return bOk;
        }
        /// <summary>
        /// Fills the template placeholders from the row. The date is taken from FINISH_DATE, or the
        /// current time when that is empty. Patient names are joined with ", ". Characters not
        /// allowed in file names are then replaced by '.', since the short time text may contain
        /// ':'.
        /// </summary>
        private string Export_GetFileNameFromTemplate(string filename_template, DataRowView row)
        {

            int nInspectionId = 0;
            int nTest =0;
            string s_method_id = string.Empty;
            // Used when FINISH_DATE is empty.
            DateTime dt_export_date_time = DateTime.Now;

            bool bUseInspections = IsUseInspectionsFilter();
            string date_field ="FINISH_DATE";
            string method_id_field;
            // Inspections mode uses SET_ID; tests mode uses METHOD_ID.
            if (bUseInspections)
            {
                nInspectionId = (int)row["ID"];
                nTest = (int)DbConnectionFactory.SelectSingleValue(m_Connection, "SELECT MIN(ID) FROM INSPECTIONS_TESTS WHERE INSPECTIONS_ID=" + nInspectionId);
                method_id_field = "SET_ID";
            }
            else
            {
                nInspectionId = (int)row["INSPECTIONS_ID"];
                nTest = (int)row["ID"];
                method_id_field = "METHOD_ID";
            }

            // Empty text when the method column is null.
            object o = row[method_id_field];
            if (o != null && o!=System.DBNull.Value)
            {
                s_method_id = o.ToString();
            }
            o = row[date_field];
            if (o != null && o!= System.DBNull.Value)
            {
                dt_export_date_time = (DateTime)o;
            }


            // Patient names of the inspection, read from the database per row.
            Patient[] patients = GetPatients(nInspectionId);
            string patient_names = string.Empty;
            if (patients != null)
            {
                foreach (Patient patient in patients)
                {
                    if (patient_names.Length > 0)
                    {
                        patient_names += ", ";
                    }
                    patient_names += patient.Name;
                }
            }


            string fileout = filename_template;
            fileout = fileout.Replace("{{patient_name}}",patient_names);
            // The date is written as yyyy-MM-dd, then "_" and the short time, for example "14:05",
            // whose ':' is replaced with '.' below.
            fileout = fileout.Replace("{{inspect_date_time}}", dt_export_date_time.ToString("yyyy-MM-dd") +"_"+ dt_export_date_time.ToShortTimeString());
            fileout = fileout.Replace("{{method_id}}", s_method_id);
            fileout = fileout.Replace("{{inspect_id}}", nInspectionId.ToString());

            // Characters not allowed in a file name on this system.
            char[] invalidFileChars = Path.GetInvalidFileNameChars();
            if (fileout.IndexOfAny(invalidFileChars) >= 0)
            {
                string prevfileout = fileout;
                foreach (char c in invalidFileChars)
                {
                    // Replaces every such character with '.'.
                    fileout = fileout.Replace(c, '.');
                }
                // Logs the name before and after replacement.
                log.InfoFormat(StringsVerifier.LoggedString("Invalid filename '{0}' transformed into valid file name '{1}'"), prevfileout,fileout);
            }
            return fileout;
        }
        #endregion

        #region Export
        private void menuItemExportPds_Click(object sender, System.EventArgs e)
        {
            // Exports the highlighted rows as pds files.
            this.Export(ExchangeType.pds);
        }
        #endregion


        #region Import
        private void menuItemImportPds_Click(object sender, System.EventArgs e)
        {

            // Replaces the first highlighted test's data from a file.
            Import(ExchangeType.pds, ImportMode.ReplaceAll);
        }
        #endregion

        #region Wave

        private void menuItemExportWave_Click(object sender, System.EventArgs e)
        {
            // Runs the export with the wave type.
            this.Export(ExchangeType.wave_channel);
        }

        private void menuItemReplaceWaveChannel_Click(object sender, System.EventArgs e)
        {
            // Runs the import with the wave type.
            Import(ExchangeType.wave_channel, ImportMode.ReplaceChannel);
        }
        #endregion
        #region  Export ToolBar
        private void toolBarExport_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Only the exchange button opens its menu.
            if (e.Button == this.toolBarExchangeButton)
            {
                ToolBar bar = e.Button.Parent;
                // The drop-down menu is shown just under the button.
                e.Button.DropDownMenu.GetContextMenu().Show(bar, new Point(0, e.Button.Rectangle.Bottom));
            }

        }
        #endregion

        private void SelectInspections_Load(object sender, EventArgs e)
        {
            // Outside the designer the first search runs on load; the null arguments are not read.
            if (!DesignMode)
            {
                m_ExecuteButton_Click(null, null);
            }
        }

        private void groupBoxSelectMode_Enter(object sender, EventArgs e)
        {

        }

        #region Save dialog configuration

        /// <summary>
        /// OK closes only when a custom hook allows it and at least one inspection is ticked.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // OnOkClicked is a hook of the base form; a false result keeps the form open.
            if (this.OnOkClicked())
            {
                // Reads the ticked rows with their patients.
                Inspection[] selected = GetSelectedInspections();
                if (selected != null && selected.Length != 0)
                {
                    // The result is set before closing, so the caller sees OK.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // Shown when no row is ticked.
                    WarnAboutEmptySelection();
                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The cancel hook decides whether to close.
            if (this.OnCancelClicked())
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Warns through XMessageBox with a fixed key string as second argument.
        /// </summary>
        private void WarnAboutEmptySelection()
        {
            TorreNia.LanveMex.common.gui.messagebox.XMessageBox.ShowDialog(
                strings.DbForm_SelectInspections_NoInspectionSelectedWarning,
                "TorreNia.LanveMex.database.gui.Selectinspections.NoInspectionselectedWarning_393696E9-283C-4976-81C6-B8B433E08ACE", 
                MessageBoxIcon.Warning);
        }
        #endregion

        private void m_InspectionsTestsList_DoubleClick(object sender, EventArgs e)
        {
            // Null when nothing is ticked; then the hook is not called.
            if(null !=GetSelectedInspections())
            {
                // Calls the OK hook only; the form is not closed here.
                OnOkClicked();
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void contextMenuExchange_Popup(object sender, EventArgs e)
        {

        }

        private void m_InspectionsTestsList_DataSourceChanged(object sender, EventArgs e)
        {
            // Logs each change of the tests grid's data source.
            log4net.LogManager.GetLogger(typeof(SelectInspections)).Debug("m_InspectionsTestsList_DataSourceChanged");
        }

        private void SelectInspections_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void m_RadioButtonOrdinalMethodic_CheckedChanged(object sender, EventArgs e)
        {

        }

        #region Windows Form Designer generated code

        private TorreNia.LanveMex.common.gui.controls.CheckedListBox m_MethodicsListBox;
        /// <summary>
        /// Patient filter grid, bound to the default view of PATIENTS.
        /// </summary>
        private DbGrid m_PatientsList;
        private System.Windows.Forms.ContextMenu m_SelectContextMenu;
        private System.Windows.Forms.MenuItem m_MenuItemUnSelectAll;
        private System.Windows.Forms.MenuItem m_MenuItemSelectAll;
        private System.Windows.Forms.TreeView m_DepartmentsTreeView;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel m_ChangedPanel;
        private System.Windows.Forms.Button m_DeleteINspection_Button;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabControl m_TabControlFilters;
        private System.Windows.Forms.TabPage m_tabPageDates;
        private System.Windows.Forms.DateTimePicker m_EndDateDateTimePicker;
        private System.Windows.Forms.DateTimePicker m_BeginDateDateTimePicker;
        private System.Windows.Forms.Label m_EndDateLabel;
        private System.Windows.Forms.Label m_BeginDateLabel;
        private System.Windows.Forms.CheckBox m_UseFilterDatesCheckBox;
        private System.Windows.Forms.TabPage m_tabPageDepartments;
        private System.Windows.Forms.CheckBox m_UseFilterDepartmentsCheckBox;
        private System.Windows.Forms.TabPage m_tabPagePatients;
        private System.Windows.Forms.CheckBox m_UseFilterPatientsCheckBox;
        private System.Windows.Forms.TabPage m_tabMethodics;
        private System.Windows.Forms.CheckBox m_UseFilterMethodicsCheckBox;
        protected System.Windows.Forms.Button m_ExecuteButton;
        private System.Windows.Forms.GroupBox groupBoxSelectMode;
        private System.Windows.Forms.RadioButton m_RadioButtonOrdinalMethods;
        private System.Windows.Forms.RadioButton m_RadioButtonComplexMethods;
        private System.Windows.Forms.Panel m_ControlPanel;
        private System.Windows.Forms.Panel m_DepartmentsPanel;
        private System.Windows.Forms.Panel m_PanelPatients;
        private System.Windows.Forms.Panel m_PanelMethodics;
        private System.Windows.Forms.Panel m_PanelFilters;
        private System.Windows.Forms.ImageList m_TabControlmageList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.MenuItem menuItemExportPds;
        private System.Windows.Forms.MenuItem menuItemExportWave;
        private System.Windows.Forms.MenuItem menuItemImportPds;
        private System.Windows.Forms.ToolBar toolBarExchange;
        private System.Windows.Forms.ToolBarButton toolBarExchangeButton;
        private System.Windows.Forms.ContextMenu contextMenuExchange;
        private System.Windows.Forms.ImageList imageListExchangeToolbar;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemReplaceWaveChannel;
        private System.Windows.Forms.RadioButton radioButtonLastWeekInspections;
        private System.Windows.Forms.RadioButton radioButtonOtherPeriodInspections;
        private System.Windows.Forms.RadioButton radioButtonLastMonthInspections;
        private System.Windows.Forms.SplitContainer splitTopBottom;
        private System.Windows.Forms.SplitContainer splitBottomLeftRight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button buttonProcessFromFile;
        private System.Windows.Forms.Button button2;
        /// <summary>
        /// The side list and the two result grids are protected so subclasses can reach them.
        /// </summary>
        protected DbGrid m_InspectionsPatientsList;
        protected DbGrid m_InspectionsList;
        protected DbGrid m_InspectionsTestsList;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Builds the controls. Each filter checkbox is tagged "FILTER" and shares one
        /// CheckedChanged handler; the patient grid and both result grids send MouseDown to
        /// GridListMouseDown; the shared select menu serves the grids, tree and list. Grid column
        /// setup uses SetDefaultColumnsProperties and MakeDefaultDataGridColumnStyle, except the
        /// tests grid, which has its own handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectInspections));
            this.splitTopBottom = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_PanelFilters = new System.Windows.Forms.Panel();
            this.m_TabControlFilters = new System.Windows.Forms.TabControl();
            this.m_tabPagePatients = new System.Windows.Forms.TabPage();
            this.m_PanelPatients = new System.Windows.Forms.Panel();
            this.m_PatientsList = new DbGrid();
            this.m_SelectContextMenu = new System.Windows.Forms.ContextMenu();
            this.m_MenuItemSelectAll = new System.Windows.Forms.MenuItem();
            this.m_MenuItemUnSelectAll = new System.Windows.Forms.MenuItem();
            this.m_UseFilterPatientsCheckBox = new System.Windows.Forms.CheckBox();
            this.m_tabPageDepartments = new System.Windows.Forms.TabPage();
            this.m_DepartmentsPanel = new System.Windows.Forms.Panel();
            this.m_DepartmentsTreeView = new System.Windows.Forms.TreeView();
            this.m_UseFilterDepartmentsCheckBox = new System.Windows.Forms.CheckBox();
            this.m_tabPageDates = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonOtherPeriodInspections = new System.Windows.Forms.RadioButton();
            this.radioButtonLastMonthInspections = new System.Windows.Forms.RadioButton();
            this.radioButtonLastWeekInspections = new System.Windows.Forms.RadioButton();
            this.m_EndDateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.m_BeginDateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.m_EndDateLabel = new System.Windows.Forms.Label();
            this.m_BeginDateLabel = new System.Windows.Forms.Label();
            this.m_UseFilterDatesCheckBox = new System.Windows.Forms.CheckBox();
            this.m_tabMethodics = new System.Windows.Forms.TabPage();
            this.m_PanelMethodics = new System.Windows.Forms.Panel();
            this.m_MethodicsListBox = new TorreNia.LanveMex.common.gui.controls.CheckedListBox();
            this.m_UseFilterMethodicsCheckBox = new System.Windows.Forms.CheckBox();
            this.m_ControlPanel = new System.Windows.Forms.Panel();
            this.m_ExecuteButton = new System.Windows.Forms.Button();
            this.groupBoxSelectMode = new System.Windows.Forms.GroupBox();
            this.m_RadioButtonOrdinalMethods = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonComplexMethods = new System.Windows.Forms.RadioButton();
            this.splitBottomLeftRight = new System.Windows.Forms.SplitContainer();
            this.m_ChangedPanel = new System.Windows.Forms.Panel();
            this.m_InspectionsTestsList = new DbGrid();
            this.m_InspectionsList = new DbGrid();
            this.m_InspectionsPatientsList = new DbGrid();
            this.m_TabControlmageList = new System.Windows.Forms.ImageList(this.components);
            this.panelButtons = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.m_DeleteINspection_Button = new System.Windows.Forms.Button();
            this.imageListExchangeToolbar = new System.Windows.Forms.ImageList(this.components);
            this.button2 = new System.Windows.Forms.Button();
            this.buttonProcessFromFile = new System.Windows.Forms.Button();
            this.toolBarExchange = new System.Windows.Forms.ToolBar();
            this.toolBarExchangeButton = new System.Windows.Forms.ToolBarButton();
            this.contextMenuExchange = new System.Windows.Forms.ContextMenu();
            this.menuItemExportPds = new System.Windows.Forms.MenuItem();
            this.menuItemImportPds = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemExportWave = new System.Windows.Forms.MenuItem();
            this.menuItemReplaceWaveChannel = new System.Windows.Forms.MenuItem();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.splitTopBottom.Panel1.SuspendLayout();
            this.splitTopBottom.Panel2.SuspendLayout();
            this.splitTopBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.m_PanelFilters.SuspendLayout();
            this.m_TabControlFilters.SuspendLayout();
            this.m_tabPagePatients.SuspendLayout();
            this.m_PanelPatients.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PatientsList)).BeginInit();
            this.m_tabPageDepartments.SuspendLayout();
            this.m_DepartmentsPanel.SuspendLayout();
            this.m_tabPageDates.SuspendLayout();
            this.m_tabMethodics.SuspendLayout();
            this.m_PanelMethodics.SuspendLayout();
            this.m_ControlPanel.SuspendLayout();
            this.groupBoxSelectMode.SuspendLayout();
            this.splitBottomLeftRight.Panel1.SuspendLayout();
            this.splitBottomLeftRight.Panel2.SuspendLayout();
            this.splitBottomLeftRight.SuspendLayout();
            this.m_ChangedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_InspectionsTestsList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InspectionsList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InspectionsPatientsList)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitTopBottom
            // 
            resources.ApplyResources(this.splitTopBottom, "splitTopBottom");
            this.splitTopBottom.Name = "splitTopBottom";
            this.splitTopBottom.Panel1.Controls.Add(this.panel1);
            this.splitTopBottom.Panel2.Controls.Add(this.splitBottomLeftRight);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_PanelFilters);
            this.panel1.Controls.Add(this.m_ControlPanel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // m_PanelFilters
            // 
            resources.ApplyResources(this.m_PanelFilters, "m_PanelFilters");
            this.m_PanelFilters.Controls.Add(this.m_TabControlFilters);
            this.m_PanelFilters.Name = "m_PanelFilters";
            // 
            // m_TabControlFilters
            // 
            this.m_TabControlFilters.Controls.Add(this.m_tabPagePatients);
            this.m_TabControlFilters.Controls.Add(this.m_tabPageDepartments);
            this.m_TabControlFilters.Controls.Add(this.m_tabPageDates);
            this.m_TabControlFilters.Controls.Add(this.m_tabMethodics);
            resources.ApplyResources(this.m_TabControlFilters, "m_TabControlFilters");
            this.m_TabControlFilters.Name = "m_TabControlFilters";
            this.m_TabControlFilters.SelectedIndex = 0;
            this.m_TabControlFilters.Tag = "FILTER";
            this._toolTip.SetToolTip(this.m_TabControlFilters, resources.GetString("m_TabControlFilters.ToolTip"));
            // 
            // m_tabPagePatients
            // 
            this.m_tabPagePatients.Controls.Add(this.m_PanelPatients);
            this.m_tabPagePatients.Controls.Add(this.m_UseFilterPatientsCheckBox);
            resources.ApplyResources(this.m_tabPagePatients, "m_tabPagePatients");
            this.m_tabPagePatients.Name = "m_tabPagePatients";
            this._toolTip.SetToolTip(this.m_tabPagePatients, resources.GetString("m_tabPagePatients.ToolTip"));
            this.m_tabPagePatients.UseVisualStyleBackColor = true;
            // 
            // m_PanelPatients
            // 
            this.m_PanelPatients.Controls.Add(this.m_PatientsList);
            resources.ApplyResources(this.m_PanelPatients, "m_PanelPatients");
            this.m_PanelPatients.Name = "m_PanelPatients";
            // 
            // m_PatientsList
            // 
            this.m_PatientsList.AutoSearch = true;
            this.m_PatientsList.CaptionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_PatientsList.CaptionVisible = false;
            this.m_PatientsList.ContextMenu = this.m_SelectContextMenu;
            this.m_PatientsList.CurrentView = null;
            this.m_PatientsList.DatabaseConnector = null;
            this.m_PatientsList.DataMember = "";
            resources.ApplyResources(this.m_PatientsList, "m_PatientsList");
            this.m_PatientsList.GuiManager = null;
            this.m_PatientsList.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_PatientsList.Name = "m_PatientsList";
            this.m_PatientsList.ReadOnly = true;
            this._toolTip.SetToolTip(this.m_PatientsList, resources.GetString("m_PatientsList.ToolTip"));
            this.m_PatientsList.SetColumnsPropertiesEvent += new DbGrid.SetColumnsPropertiesDelegate(this.SetDefaultColumnsProperties);
            this.m_PatientsList.MakeDataGridColumnStyleEvent += new DbGrid.MakeDataGridColumnStyleDelegate(this.MakeDefaultDataGridColumnStyle);
            this.m_PatientsList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridListMouseDown);
            this.m_PatientsList.OnAddGridColumnStylesCollectionEvent += new DbGrid.OnAddGridColumnStylesCollectionDelegate(this.OnAddGridColumnStylesCollectionDefault);
            // 
            // m_SelectContextMenu
            // 
            this.m_SelectContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_MenuItemSelectAll,
            this.m_MenuItemUnSelectAll});
            this.m_SelectContextMenu.Popup += new System.EventHandler(this.SelectContextMenu_Popup);
            // 
            // m_MenuItemSelectAll
            // 
            this.m_MenuItemSelectAll.Index = 0;
            resources.ApplyResources(this.m_MenuItemSelectAll, "m_MenuItemSelectAll");
            this.m_MenuItemSelectAll.Click += new System.EventHandler(this.OnMenuItemSelectAllClick);
            // 
            // m_MenuItemUnSelectAll
            // 
            this.m_MenuItemUnSelectAll.Index = 1;
            resources.ApplyResources(this.m_MenuItemUnSelectAll, "m_MenuItemUnSelectAll");
            this.m_MenuItemUnSelectAll.Click += new System.EventHandler(this.OnMenuItemUnSelectAllClick);
            // 
            // m_UseFilterPatientsCheckBox
            // 
            resources.ApplyResources(this.m_UseFilterPatientsCheckBox, "m_UseFilterPatientsCheckBox");
            this.m_UseFilterPatientsCheckBox.Name = "m_UseFilterPatientsCheckBox";
            this.m_UseFilterPatientsCheckBox.Tag = "FILTER";
            this.m_UseFilterPatientsCheckBox.CheckedChanged += new System.EventHandler(this.UseFiltedCheckBox_CheckedChanged);
            // 
            // m_tabPageDepartments
            // 
            this.m_tabPageDepartments.Controls.Add(this.m_DepartmentsPanel);
            this.m_tabPageDepartments.Controls.Add(this.m_UseFilterDepartmentsCheckBox);
            resources.ApplyResources(this.m_tabPageDepartments, "m_tabPageDepartments");
            this.m_tabPageDepartments.Name = "m_tabPageDepartments";
            this._toolTip.SetToolTip(this.m_tabPageDepartments, resources.GetString("m_tabPageDepartments.ToolTip"));
            this.m_tabPageDepartments.UseVisualStyleBackColor = true;
            // 
            // m_DepartmentsPanel
            // 
            this.m_DepartmentsPanel.Controls.Add(this.m_DepartmentsTreeView);
            resources.ApplyResources(this.m_DepartmentsPanel, "m_DepartmentsPanel");
            this.m_DepartmentsPanel.Name = "m_DepartmentsPanel";
            // 
            // m_DepartmentsTreeView
            // 
            this.m_DepartmentsTreeView.CheckBoxes = true;
            this.m_DepartmentsTreeView.ContextMenu = this.m_SelectContextMenu;
            resources.ApplyResources(this.m_DepartmentsTreeView, "m_DepartmentsTreeView");
            this.m_DepartmentsTreeView.FullRowSelect = true;
            this.m_DepartmentsTreeView.HideSelection = false;
            this.m_DepartmentsTreeView.ItemHeight = 16;
            this.m_DepartmentsTreeView.Name = "m_DepartmentsTreeView";
            this.m_DepartmentsTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("m_DepartmentsTreeView.Nodes")))});
            this.m_DepartmentsTreeView.ShowRootLines = false;
            this.m_DepartmentsTreeView.Sorted = true;
            this._toolTip.SetToolTip(this.m_DepartmentsTreeView, resources.GetString("m_DepartmentsTreeView.ToolTip"));
            this.m_DepartmentsTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.DepartmentsTreeViewAfterCheck);
            this.m_DepartmentsTreeView.DoubleClick += new System.EventHandler(this.DepartmentsTreeView_DoubleClick);
            // 
            // m_UseFilterDepartmentsCheckBox
            // 
            resources.ApplyResources(this.m_UseFilterDepartmentsCheckBox, "m_UseFilterDepartmentsCheckBox");
            this.m_UseFilterDepartmentsCheckBox.Name = "m_UseFilterDepartmentsCheckBox";
            this.m_UseFilterDepartmentsCheckBox.Tag = "FILTER";
            this.m_UseFilterDepartmentsCheckBox.CheckedChanged += new System.EventHandler(this.UseFiltedCheckBox_CheckedChanged);
            // 
            // m_tabPageDates
            // 
            this.m_tabPageDates.Controls.Add(this.label1);
            this.m_tabPageDates.Controls.Add(this.radioButtonOtherPeriodInspections);
            this.m_tabPageDates.Controls.Add(this.radioButtonLastMonthInspections);
            this.m_tabPageDates.Controls.Add(this.radioButtonLastWeekInspections);
            this.m_tabPageDates.Controls.Add(this.m_EndDateDateTimePicker);
            this.m_tabPageDates.Controls.Add(this.m_BeginDateDateTimePicker);
            this.m_tabPageDates.Controls.Add(this.m_EndDateLabel);
            this.m_tabPageDates.Controls.Add(this.m_BeginDateLabel);
            this.m_tabPageDates.Controls.Add(this.m_UseFilterDatesCheckBox);
            resources.ApplyResources(this.m_tabPageDates, "m_tabPageDates");
            this.m_tabPageDates.Name = "m_tabPageDates";
            this.m_tabPageDates.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.MaximumSize = new System.Drawing.Size(500, 0);
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // radioButtonOtherPeriodInspections
            // 
            resources.ApplyResources(this.radioButtonOtherPeriodInspections, "radioButtonOtherPeriodInspections");
            this.radioButtonOtherPeriodInspections.Name = "radioButtonOtherPeriodInspections";
            this.radioButtonOtherPeriodInspections.UseVisualStyleBackColor = true;
            // 
            // radioButtonLastMonthInspections
            // 
            resources.ApplyResources(this.radioButtonLastMonthInspections, "radioButtonLastMonthInspections");
            this.radioButtonLastMonthInspections.Name = "radioButtonLastMonthInspections";
            this.radioButtonLastMonthInspections.UseVisualStyleBackColor = true;
            // 
            // radioButtonLastWeekInspections
            // 
            resources.ApplyResources(this.radioButtonLastWeekInspections, "radioButtonLastWeekInspections");
            this.radioButtonLastWeekInspections.Checked = true;
            this.radioButtonLastWeekInspections.Name = "radioButtonLastWeekInspections";
            this.radioButtonLastWeekInspections.TabStop = true;
            this.radioButtonLastWeekInspections.UseVisualStyleBackColor = true;
            // 
            // m_EndDateDateTimePicker
            // 
            this.m_EndDateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.m_EndDateDateTimePicker, "m_EndDateDateTimePicker");
            this.m_EndDateDateTimePicker.MinDate = new System.DateTime(1901, 1, 1, 0, 0, 0, 0);
            this.m_EndDateDateTimePicker.Name = "m_EndDateDateTimePicker";
            // 
            // m_BeginDateDateTimePicker
            // 
            this.m_BeginDateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.m_BeginDateDateTimePicker, "m_BeginDateDateTimePicker");
            this.m_BeginDateDateTimePicker.MinDate = new System.DateTime(1901, 1, 1, 0, 0, 0, 0);
            this.m_BeginDateDateTimePicker.Name = "m_BeginDateDateTimePicker";
            // 
            // m_EndDateLabel
            // 
            resources.ApplyResources(this.m_EndDateLabel, "m_EndDateLabel");
            this.m_EndDateLabel.Name = "m_EndDateLabel";
            // 
            // m_BeginDateLabel
            // 
            resources.ApplyResources(this.m_BeginDateLabel, "m_BeginDateLabel");
            this.m_BeginDateLabel.Name = "m_BeginDateLabel";
            // 
            // m_UseFilterDatesCheckBox
            // 
            this.m_UseFilterDatesCheckBox.Checked = true;
            this.m_UseFilterDatesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_UseFilterDatesCheckBox, "m_UseFilterDatesCheckBox");
            this.m_UseFilterDatesCheckBox.Name = "m_UseFilterDatesCheckBox";
            this.m_UseFilterDatesCheckBox.Tag = "FILTER";
            this.m_UseFilterDatesCheckBox.CheckedChanged += new System.EventHandler(this.UseFiltedCheckBox_CheckedChanged);
            // 
            // m_tabMethodics
            // 
            this.m_tabMethodics.Controls.Add(this.m_PanelMethodics);
            this.m_tabMethodics.Controls.Add(this.m_UseFilterMethodicsCheckBox);
            resources.ApplyResources(this.m_tabMethodics, "m_tabMethodics");
            this.m_tabMethodics.Name = "m_tabMethodics";
            this._toolTip.SetToolTip(this.m_tabMethodics, resources.GetString("m_tabMethodics.ToolTip"));
            this.m_tabMethodics.UseVisualStyleBackColor = true;
            // 
            // m_PanelMethodics
            // 
            this.m_PanelMethodics.Controls.Add(this.m_MethodicsListBox);
            resources.ApplyResources(this.m_PanelMethodics, "m_PanelMethodics");
            this.m_PanelMethodics.Name = "m_PanelMethodics";
            // 
            // m_MethodicsListBox
            // 
            this.m_MethodicsListBox.CheckOnClick = true;
            this.m_MethodicsListBox.ContextMenu = this.m_SelectContextMenu;
            resources.ApplyResources(this.m_MethodicsListBox, "m_MethodicsListBox");
            this.m_MethodicsListBox.Name = "m_MethodicsListBox";
            this._toolTip.SetToolTip(this.m_MethodicsListBox, resources.GetString("m_MethodicsListBox.ToolTip"));
            // 
            // m_UseFilterMethodicsCheckBox
            // 
            resources.ApplyResources(this.m_UseFilterMethodicsCheckBox, "m_UseFilterMethodicsCheckBox");
            this.m_UseFilterMethodicsCheckBox.Name = "m_UseFilterMethodicsCheckBox";
            this.m_UseFilterMethodicsCheckBox.Tag = "FILTER";
            this.m_UseFilterMethodicsCheckBox.CheckedChanged += new System.EventHandler(this.UseFiltedCheckBox_CheckedChanged);
            // 
            // m_ControlPanel
            // 
            resources.ApplyResources(this.m_ControlPanel, "m_ControlPanel");
            this.m_ControlPanel.Controls.Add(this.m_ExecuteButton);
            this.m_ControlPanel.Controls.Add(this.groupBoxSelectMode);
            this.m_ControlPanel.Name = "m_ControlPanel";
            // 
            // m_ExecuteButton
            // 
            this.m_ExecuteButton.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_ExecuteButton, "m_ExecuteButton");
            this.m_ExecuteButton.Name = "m_ExecuteButton";
            this._toolTip.SetToolTip(this.m_ExecuteButton, resources.GetString("m_ExecuteButton.ToolTip"));
            this.m_ExecuteButton.UseVisualStyleBackColor = false;
            this.m_ExecuteButton.Click += new System.EventHandler(this.m_ExecuteButton_Click);
            // 
            // groupBoxSelectMode
            // 
            this.groupBoxSelectMode.Controls.Add(this.m_RadioButtonOrdinalMethods);
            this.groupBoxSelectMode.Controls.Add(this.m_RadioButtonComplexMethods);
            resources.ApplyResources(this.groupBoxSelectMode, "groupBoxSelectMode");
            this.groupBoxSelectMode.Name = "groupBoxSelectMode";
            this.groupBoxSelectMode.TabStop = false;
            this.groupBoxSelectMode.Enter += new System.EventHandler(this.groupBoxSelectMode_Enter);
            // 
            // m_RadioButtonOrdinalMethods
            // 
            resources.ApplyResources(this.m_RadioButtonOrdinalMethods, "m_RadioButtonOrdinalMethods");
            this.m_RadioButtonOrdinalMethods.Name = "m_RadioButtonOrdinalMethods";
            this.m_RadioButtonOrdinalMethods.TabStop = true;
            this.m_RadioButtonOrdinalMethods.CheckedChanged += new System.EventHandler(this.m_RadioButtonOrdinalMethodic_CheckedChanged);
            // 
            // m_RadioButtonComplexMethods
            // 
            resources.ApplyResources(this.m_RadioButtonComplexMethods, "m_RadioButtonComplexMethods");
            this.m_RadioButtonComplexMethods.Name = "m_RadioButtonComplexMethods";
            this.m_RadioButtonComplexMethods.TabStop = true;
            // 
            // splitBottomLeftRight
            // 
            resources.ApplyResources(this.splitBottomLeftRight, "splitBottomLeftRight");
            this.splitBottomLeftRight.Name = "splitBottomLeftRight";
            this.splitBottomLeftRight.Panel1.Controls.Add(this.m_ChangedPanel);
            this.splitBottomLeftRight.Panel2.Controls.Add(this.m_InspectionsPatientsList);
            // 
            // m_ChangedPanel
            // 
            this.m_ChangedPanel.Controls.Add(this.m_InspectionsTestsList);
            this.m_ChangedPanel.Controls.Add(this.m_InspectionsList);
            resources.ApplyResources(this.m_ChangedPanel, "m_ChangedPanel");
            this.m_ChangedPanel.Name = "m_ChangedPanel";
            this._toolTip.SetToolTip(this.m_ChangedPanel, resources.GetString("m_ChangedPanel.ToolTip"));
            // 
            // m_InspectionsTestsList
            // 
            this.m_InspectionsTestsList.AutoSearch = true;
            this.m_InspectionsTestsList.CaptionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_InspectionsTestsList.CaptionVisible = false;
            this.m_InspectionsTestsList.ContextMenu = this.m_SelectContextMenu;
            this.m_InspectionsTestsList.CurrentView = null;
            this.m_InspectionsTestsList.DatabaseConnector = null;
            this.m_InspectionsTestsList.DataMember = "";
            resources.ApplyResources(this.m_InspectionsTestsList, "m_InspectionsTestsList");
            this.m_InspectionsTestsList.GuiManager = null;
            this.m_InspectionsTestsList.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_InspectionsTestsList.Name = "m_InspectionsTestsList";
            this.m_InspectionsTestsList.PreferredRowHeight = 28;
            this._toolTip.SetToolTip(this.m_InspectionsTestsList, resources.GetString("m_InspectionsTestsList.ToolTip"));
            this.m_InspectionsTestsList.DataSourceChanged += new System.EventHandler(this.m_InspectionsTestsList_DataSourceChanged);
            this.m_InspectionsTestsList.SetColumnsPropertiesEvent += new DbGrid.SetColumnsPropertiesDelegate(this.m_InspectionsTestsList_SetColumnsPropertiesEvent);
            this.m_InspectionsTestsList.MakeDataGridColumnStyleEvent += new DbGrid.MakeDataGridColumnStyleDelegate(this.m_InspectionsTestsList_MakeDataGridColumnStyleEvent);
            this.m_InspectionsTestsList.AfterChangeFilter += new DbGrid.OnAfterChangeFilter(this.m_InspectionsTestsList_AfterChangeFilter);
            this.m_InspectionsTestsList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridListMouseDown);
            this.m_InspectionsTestsList.OnAddGridColumnStylesCollectionEvent += new DbGrid.OnAddGridColumnStylesCollectionDelegate(this.OnAddGridColumnStylesCollectionDefault);
            // 
            // m_InspectionsList
            // 
            this.m_InspectionsList.AutoSearch = true;
            this.m_InspectionsList.CaptionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_InspectionsList.CaptionVisible = false;
            this.m_InspectionsList.ContextMenu = this.m_SelectContextMenu;
            this.m_InspectionsList.CurrentView = null;
            this.m_InspectionsList.DatabaseConnector = null;
            this.m_InspectionsList.DataMember = "";
            resources.ApplyResources(this.m_InspectionsList, "m_InspectionsList");
            this.m_InspectionsList.GuiManager = null;
            this.m_InspectionsList.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_InspectionsList.Name = "m_InspectionsList";
            this.m_InspectionsList.PreferredRowHeight = 24;
            this._toolTip.SetToolTip(this.m_InspectionsList, resources.GetString("m_InspectionsList.ToolTip"));
            this.m_InspectionsList.SetColumnsPropertiesEvent += new DbGrid.SetColumnsPropertiesDelegate(this.SetDefaultColumnsProperties);
            this.m_InspectionsList.MakeDataGridColumnStyleEvent += new DbGrid.MakeDataGridColumnStyleDelegate(this.MakeDefaultDataGridColumnStyle);
            this.m_InspectionsList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridListMouseDown);
            this.m_InspectionsList.OnAddGridColumnStylesCollectionEvent += new DbGrid.OnAddGridColumnStylesCollectionDelegate(this.OnAddGridColumnStylesCollectionDefault);
            // 
            // m_InspectionsPatientsList
            // 
            this.m_InspectionsPatientsList.AutoSearch = true;
            this.m_InspectionsPatientsList.CaptionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_InspectionsPatientsList.CaptionVisible = false;
            this.m_InspectionsPatientsList.ContextMenu = this.m_SelectContextMenu;
            this.m_InspectionsPatientsList.CurrentView = null;
            this.m_InspectionsPatientsList.DatabaseConnector = null;
            this.m_InspectionsPatientsList.DataMember = "";
            resources.ApplyResources(this.m_InspectionsPatientsList, "m_InspectionsPatientsList");
            this.m_InspectionsPatientsList.GuiManager = null;
            this.m_InspectionsPatientsList.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_InspectionsPatientsList.Name = "m_InspectionsPatientsList";
            this.m_InspectionsPatientsList.PreferredRowHeight = 24;
            this.m_InspectionsPatientsList.SetColumnsPropertiesEvent += new DbGrid.SetColumnsPropertiesDelegate(this.SetDefaultColumnsProperties);
            this.m_InspectionsPatientsList.MakeDataGridColumnStyleEvent += new DbGrid.MakeDataGridColumnStyleDelegate(this.MakeDefaultDataGridColumnStyle);
            this.m_InspectionsPatientsList.OnAddGridColumnStylesCollectionEvent += new DbGrid.OnAddGridColumnStylesCollectionDelegate(this.OnAddGridColumnStylesCollectionDefault);
            // 
            // m_TabControlmageList
            // 
            this.m_TabControlmageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.m_TabControlmageList, "m_TabControlmageList");
            this.m_TabControlmageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.flowLayoutPanel1);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.m_DeleteINspection_Button);
            this.flowLayoutPanel1.Controls.Add(this.button2);
            this.flowLayoutPanel1.Controls.Add(this.buttonProcessFromFile);
            this.flowLayoutPanel1.Controls.Add(this.toolBarExchange);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // m_DeleteINspection_Button
            // 
            resources.ApplyResources(this.m_DeleteINspection_Button, "m_DeleteINspection_Button");
            this.m_DeleteINspection_Button.ImageList = this.imageListExchangeToolbar;
            this.m_DeleteINspection_Button.Name = "m_DeleteINspection_Button";
            this._toolTip.SetToolTip(this.m_DeleteINspection_Button, resources.GetString("m_DeleteINspection_Button.ToolTip"));
            this.m_DeleteINspection_Button.Click += new System.EventHandler(this.DeleteINspection_Button_Click);
            // 
            // imageListExchangeToolbar
            // 
            this.imageListExchangeToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListExchangeToolbar.ImageStream")));
            this.imageListExchangeToolbar.TransparentColor = System.Drawing.Color.Teal;
            this.imageListExchangeToolbar.Images.SetKeyName(0, "file_open.bmp");
            this.imageListExchangeToolbar.Images.SetKeyName(1, "exchange.bmp");
            this.imageListExchangeToolbar.Images.SetKeyName(2, "delete_16.bmp");
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // buttonProcessFromFile
            // 
            resources.ApplyResources(this.buttonProcessFromFile, "buttonProcessFromFile");
            this.buttonProcessFromFile.ImageList = this.imageListExchangeToolbar;
            this.buttonProcessFromFile.Name = "buttonProcessFromFile";
            this._toolTip.SetToolTip(this.buttonProcessFromFile, resources.GetString("buttonProcessFromFile.ToolTip"));
            this.buttonProcessFromFile.Click += new System.EventHandler(this.button1_Click);
            // 
            // toolBarExchange
            // 
            resources.ApplyResources(this.toolBarExchange, "toolBarExchange");
            this.toolBarExchange.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarExchangeButton});
            this.toolBarExchange.Divider = false;
            this.toolBarExchange.ImageList = this.imageListExchangeToolbar;
            this.toolBarExchange.Name = "toolBarExchange";
            this.toolBarExchange.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarExport_ButtonClick);
            // 
            // toolBarExchangeButton
            // 
            this.toolBarExchangeButton.DropDownMenu = this.contextMenuExchange;
            resources.ApplyResources(this.toolBarExchangeButton, "toolBarExchangeButton");
            this.toolBarExchangeButton.Name = "toolBarExchangeButton";
            this.toolBarExchangeButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            // 
            // contextMenuExchange
            // 
            this.contextMenuExchange.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemExportPds,
            this.menuItemImportPds,
            this.menuItem1,
            this.menuItemExportWave,
            this.menuItemReplaceWaveChannel});
            this.contextMenuExchange.Popup += new System.EventHandler(this.contextMenuExchange_Popup);
            // 
            // menuItemExportPds
            // 
            this.menuItemExportPds.Index = 0;
            resources.ApplyResources(this.menuItemExportPds, "menuItemExportPds");
            this.menuItemExportPds.Click += new System.EventHandler(this.menuItemExportPds_Click);
            // 
            // menuItemImportPds
            // 
            this.menuItemImportPds.Index = 1;
            resources.ApplyResources(this.menuItemImportPds, "menuItemImportPds");
            this.menuItemImportPds.Click += new System.EventHandler(this.menuItemImportPds_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItemExportWave
            // 
            this.menuItemExportWave.Index = 3;
            resources.ApplyResources(this.menuItemExportWave, "menuItemExportWave");
            this.menuItemExportWave.Click += new System.EventHandler(this.menuItemExportWave_Click);
            // 
            // menuItemReplaceWaveChannel
            // 
            this.menuItemReplaceWaveChannel.Index = 4;
            resources.ApplyResources(this.menuItemReplaceWaveChannel, "menuItemReplaceWaveChannel");
            this.menuItemReplaceWaveChannel.Click += new System.EventHandler(this.menuItemReplaceWaveChannel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // _toolTip
            // 
            this._toolTip.AutoPopDelay = 5000;
            this._toolTip.InitialDelay = 500;
            this._toolTip.ReshowDelay = 100;
            this._toolTip.ShowAlways = true;
            // 
            // SelectInspections
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitTopBottom);
            this.Controls.Add(this.panelButtons);
            this.Name = "SelectInspections";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SelectInspections_FormClosed);
            this.Load += new System.EventHandler(this.SelectInspections_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SelectInspections_KeyUp);
            this.splitTopBottom.Panel1.ResumeLayout(false);
            this.splitTopBottom.Panel2.ResumeLayout(false);
            this.splitTopBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.m_PanelFilters.ResumeLayout(false);
            this.m_TabControlFilters.ResumeLayout(false);
            this.m_tabPagePatients.ResumeLayout(false);
            this.m_PanelPatients.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_PatientsList)).EndInit();
            this.m_tabPageDepartments.ResumeLayout(false);
            this.m_DepartmentsPanel.ResumeLayout(false);
            this.m_tabPageDates.ResumeLayout(false);
            this.m_tabPageDates.PerformLayout();
            this.m_tabMethodics.ResumeLayout(false);
            this.m_PanelMethodics.ResumeLayout(false);
            this.m_ControlPanel.ResumeLayout(false);
            this.groupBoxSelectMode.ResumeLayout(false);
            this.splitBottomLeftRight.Panel1.ResumeLayout(false);
            this.splitBottomLeftRight.Panel2.ResumeLayout(false);
            this.splitBottomLeftRight.ResumeLayout(false);
            this.m_ChangedPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_InspectionsTestsList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InspectionsList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InspectionsPatientsList)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
	}
}

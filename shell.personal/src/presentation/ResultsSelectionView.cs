/*
 * Embeds the database layer's inspection-selection form inside this control's panel, restricted to
 * the cardio method with multi-selection and processing from file enabled. The form is created in
 * Load, which depends on the DbManager and access controller from the four-argument constructor.
 * Its OK, cancel and file-selected callbacks are turned into this control's ResultsSelectedEvent,
 * UserCancelledEvent and FileSelectedEvent. OK stores the chosen inspections for
 * SelectedInspections before the event fires. DisposeResultsSelectionForm closes and releases the
 * embedded form; the file path and Dispose both call it.
 */
using System;
using System.Windows.Forms;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.gui;
using TorreNia.LanveMex.security;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.factory;
using TorreNia.LanveMex.common.data;

namespace TorreNia.LanveMex.shell.personal.presentation {
    public partial class ResultsSelectionView : UserControl {
        public delegate void ResultsSelectedDelegate();
        public delegate void FileSelectedDelegate(String[] filenames);
        private Form m_MainForm;
        /// <summary>
        /// Passed through to the selection parameters in Load and not used anywhere else.
        /// </summary>
        private bool m_EnableExportImportButton;

        private IAccessController m_AccessController;
        private DbManager m_DbManager;
        /// <summary>
        /// Null before Load and again after DisposeResultsSelectionForm.
        /// </summary>
        private SelectInspections m_ResultsSelectionForm;
        /// <summary>
        /// Stays null until OK has been clicked at least once.
        /// </summary>
        private Inspection[] m_SelectedInspections;

        public ResultsSelectionView() {
            InitializeComponent();
        }

        public ResultsSelectionView(DbManager DbManager, IAccessController AccessController, Form MainForm, bool EnableExportImportButton)
            : this() {
            m_DbManager = DbManager; 
            m_AccessController = AccessController;
            m_MainForm = MainForm;
            m_EnableExportImportButton = EnableExportImportButton;
        }

        private void ResultsSelectionView_Load(object sender, EventArgs e) {
            //открыть окно выбора результатов
            SelectInspectionsParams selectInspectionsParams = new SelectInspectionsParams(new DbMethodData[0], true, String.Empty);
            // Filters, patient display, complex methods and sound import/export are switched off.
            // Multi-selection and processing from file are switched on.
            selectInspectionsParams.AllowedFilters = FiltersEnum.None;
            selectInspectionsParams.m_bDisplayPatientsInSelectedInspection = false;
            selectInspectionsParams.m_bEnableComplexMethods = false;
            selectInspectionsParams.m_bEnableExportImportButton = m_EnableExportImportButton;
            selectInspectionsParams.m_bEnableSoundExportImportOperations = false;
            selectInspectionsParams.m_bEnableMultiSelection = true;
            selectInspectionsParams.m_bEnableProcessFromFile = true;
            selectInspectionsParams.m_FileSelectedEventHandler = new SelectInspectionsParams.ResultsFileSelectedDelegate(FileSelected);

            IMethodInfo cardioMethodInfoOnlyCard = MethodFactory.GetInstance().GetCardioMethodInfo();
            // Replaces the empty method array given to the parameters constructor with a single
            // cardio entry.
            selectInspectionsParams.m_MethodsInfo = new DbMethodData[] { new DbMethodData(cardioMethodInfoOnlyCard.id, cardioMethodInfoOnlyCard.Alias, false) };

            IDbForm InspectionsFormWrapper = m_DbManager.GetFormManager().CreateForm(
                DbFormType.ResultsSelectionForm,
                GuiAccessMode.Read,
                m_AccessController,
                null,
                selectInspectionsParams
            );

            m_ResultsSelectionForm = (SelectInspections)InspectionsFormWrapper.Form;
            // A Form must stop being top-level before WinForms accepts it as a child control of
            // the panel.
            m_ResultsSelectionForm.TopLevel = false;
            m_ResultsSelectionForm.Dock = DockStyle.Fill;
            m_ResultsSelectionForm.ShowInTaskbar = false;
            m_ResultsSelectionForm.FormBorderStyle = FormBorderStyle.None;
            panelResultsSelection.Controls.Add(m_ResultsSelectionForm);
            // Both handlers always return true.
            InspectionsFormWrapper.OkClicked += new OnEndDialogButtonClickedDelegate(m_ResultsSelectionForm_BeforeOkPressed);
            InspectionsFormWrapper.CancelClicked += new OnEndDialogButtonClickedDelegate(m_ResultsSelectionForm_CancelClicked);

            m_ResultsSelectionForm.EnableClosingWithEscape(false);
            m_ResultsSelectionForm.Show();
        }

        bool m_ResultsSelectionForm_CancelClicked(object sender) {
            if(UserCancelledEvent != null) {
                UserCancelledEvent(this, new EventArgs());
            }

            return true;
        }

        /// <summary>
        /// Unlike OK and cancel, this path tears down the embedded form after notifying
        /// subscribers.
        /// </summary>
        private void FileSelected(String[] filenames) {
            if(FileSelectedEvent != null) {
                FileSelectedEvent(filenames);
            }
            DisposeResultsSelectionForm();
        }

        bool m_ResultsSelectionForm_BeforeOkPressed(object sender) {
            // Stored before the event fires, so handlers can read SelectedInspections.
            m_SelectedInspections = m_ResultsSelectionForm.GetSelectedInspections();

            if(ResultsSelectedEvent != null) {
                ResultsSelectedEvent();
            }

            return true;
        }

        public Inspection[] SelectedInspections {
            get { return m_SelectedInspections; }
        }

        public event ResultsSelectedDelegate ResultsSelectedEvent;
        public event FileSelectedDelegate FileSelectedEvent;
        public event EventHandler UserCancelledEvent;

        /// <summary>
        /// Because this hides Component.Dispose instead of overriding it, it runs only on calls
        /// through a ResultsSelectionView-typed reference. Calls through Control or IDisposable
        /// skip DisposeResultsSelectionForm.
        /// </summary>
        public new void Dispose() {
            DisposeResultsSelectionForm();
            base.Dispose();
        }

        void DisposeResultsSelectionForm() {
            // The null check and the reset below make repeated calls harmless.
            if(m_ResultsSelectionForm != null) {
                m_ResultsSelectionForm.Close();
                m_ResultsSelectionForm.Dispose();
                m_ResultsSelectionForm = null;
            }
        }
    }
}

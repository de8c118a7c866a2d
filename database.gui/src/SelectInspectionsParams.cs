using System;
using TorreNia.LanveMex.database.gui;


namespace TorreNia.LanveMex.database.gui
{
    /// <summary>
    /// The parameters for passing in select inspections dialog.
    /// </summary>
    public class SelectInspectionsParams
    {
		/// <summary>
		/// Receives the names of the selected files, and may be given several at once.
		/// </summary>
		public delegate void ResultsFileSelectedDelegate(string[] FileNames);
		/// <summary>
		/// Array of methods type to display inspections of these method types.
		/// </summary>
		public TorreNia.LanveMex.database.DbMethodData[] m_MethodsInfo;

		/// <summary>
		/// m_bEnableMultiSelection enables multiSelection TreeView.
		/// </summary>
		public bool m_bEnableMultiSelection = true;

        /// <summary>
        /// Controls enable "Drag&amp;Drop" and "Compare" for complex methods.
        /// </summary>
        public bool m_bEnableComplexMethods = true;

        /// <summary>
        /// Controls enable export/import buttons depends of the mode (true for edit mode,
        /// false for view mode).
        /// </summary>
        public bool m_bEnableExportImportButton = true;

        /// <summary>
        /// Controls enable/disable sound export and oprations (copy/cut/paste)
        /// with files in attachments tree.
        /// </summary>
        public bool m_bEnableSoundExportImportOperations = true;

        /// <summary>
        /// Controls enable/disable deleting inspections.
        /// </summary>
        public bool m_bEnableDeleteButton = true;

		/// <summary>
		/// Event is generated when in tree of the inspections table 
		/// one or more references to audio files has been selected and closed.
		/// </summary>
		public ResultsFileSelectedDelegate m_FileSelectedEventHandler;

		/// <summary>
		/// Flag for enables process results from file.
		/// </summary>
		public bool m_bEnableProcessFromFile = true;

        /// <summary>
        /// Absolute path of the data folder, set only through the constructor.
        /// </summary>
        public string m_DataFolder;

        /// <summary>
        /// Displays patients in selected table.
        /// </summary>
        public bool m_bDisplayPatientsInSelectedInspection = true;
        /// <summary>
        /// Filters allowed in dialog.
        /// </summary>
        public FiltersEnum AllowedFilters = FiltersEnum.All;
		
        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="methodsInfo">Array of methods type.</param>
		/// <param name="bEnableMultiSelection">Flag for enables multiSelection TreeView.</param>
        /// <param name="dataFolder">Absolute path of LanveMex data folder</param>
        public SelectInspectionsParams(TorreNia.LanveMex.database.DbMethodData[] methodsInfo, bool bEnableMultiSelection, string dataFolder)
		{
            // The array is stored by reference, not copied, so later changes made by the caller
            // are visible to the dialog.
            m_MethodsInfo = methodsInfo;
            // This overrides the field's default of true. The other flags keep their defaults
            // until the caller sets them after construction.
            m_bEnableMultiSelection = bEnableMultiSelection;
            m_DataFolder = dataFolder;
		}
			

    }// ------ End of SelectInspectionsParams class -----
}// ------ End of TorreNia.LanveMex.database.gui NameSpace -----

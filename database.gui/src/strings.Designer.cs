namespace TorreNia.LanveMex.database.gui {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorreNia.LanveMex.database.gui.strings", typeof(strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Audio channel is not found. Cannot play: {0}.
        /// </summary>
        internal static string DbForm_SelectInspections_AudioChannelIsNotFound_Warning {
            get {
                return ResourceManager.GetString("DbForm_SelectInspections_AudioChannelIsNotFound_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Begin date greater than End date. Cannot apply filter.
        /// </summary>
        internal static string DbForm_SelectInspections_BeginDateGreaterEndDateError {
            get {
                return ResourceManager.GetString("DbForm_SelectInspections_BeginDateGreaterEndDateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Will you delete the selected inspection?.
        /// </summary>
        internal static string DbForm_SelectInspections_DeleteInpspection_Question1 {
            get {
                return ResourceManager.GetString("DbForm_SelectInspections_DeleteInpspection_Question1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Will you delete the selected {0} inspections?.
        /// </summary>
        internal static string DbForm_SelectInspections_DeleteInpspection_Question2 {
            get {
                return ResourceManager.GetString("DbForm_SelectInspections_DeleteInpspection_Question2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection of inspections is not allowed.
        /// </summary>
        internal static string DbForm_SelectInspections_NoInspectionSelectedWarning {
            get {
                return ResourceManager.GetString("DbForm_SelectInspections_NoInspectionSelectedWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inspection isn&apos;t selected. Cannot play an audio.
        /// </summary>
        internal static string DbForm_SelectInspections_NoSelectedInspection {
            get {
                return ResourceManager.GetString("DbForm_SelectInspections_NoSelectedInspection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Will you delete the selected inspection?.
        /// </summary>
        internal static string DeleteOpenInspections_DeleteInspectionsQuestion {
            get {
                return ResourceManager.GetString("DeleteOpenInspections_DeleteInspectionsQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errors occured during export. See log file: {0}.
        /// </summary>
        internal static string ErrorsOccuredDuringExportSeeLogFileTemplate {
            get {
                return ResourceManager.GetString("ErrorsOccuredDuringExportSeeLogFileTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All files (*.*)|*.*.
        /// </summary>
        internal static string Filter_AllFiles {
            get {
                return ResourceManager.GetString("Filter_AllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LanveMex.Pds2 Files|*.pds2|LanveMex.Pds Files|*.pds.
        /// </summary>
        internal static string Filter_Pds2Files {
            get {
                return ResourceManager.GetString("Filter_Pds2Files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LanveMex.Pds Files|*.pds|LanveMex.Pds2 Files|*.pds2.
        /// </summary>
        internal static string Filter_PdsFiles {
            get {
                return ResourceManager.GetString("Filter_PdsFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Microsoft wave files|*.wav.
        /// </summary>
        internal static string Filter_WaveFiles {
            get {
                return ResourceManager.GetString("Filter_WaveFiles", resourceCulture);
            }
        }
    }
}

namespace TorreNia.LanveMex.shell.physio.common.methods
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class strings
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal strings()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("TorreNia.LanveMex.shell.physio.common.methods.strings", typeof(strings).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string FinishedLoadingSettingsForMethods
        {
            get { return ResourceManager.GetString("FinishedLoadingSettingsForMethods", resourceCulture); }
        }

        internal static string InitializingComplexMethods
        {
            get { return ResourceManager.GetString("InitializingComplexMethods", resourceCulture); }
        }

        internal static string InitializingMethods
        {
            get { return ResourceManager.GetString("InitializingMethods", resourceCulture); }
        }

        internal static string InitializingUserDefinedMethodSets
        {
            get { return ResourceManager.GetString("InitializingUserDefinedMethodSets", resourceCulture); }
        }

        internal static string LoadingSettingsForComplexMethods
        {
            get { return ResourceManager.GetString("LoadingSettingsForComplexMethods", resourceCulture); }
        }

        internal static string LoadingSettingsForOrdinaryMethods
        {
            get { return ResourceManager.GetString("LoadingSettingsForOrdinaryMethods", resourceCulture); }
        }

        internal static string LoadingSettingsForOrdinaryMethodsInUserDefinedSets
        {
            get { return ResourceManager.GetString("LoadingSettingsForOrdinaryMethodsInUserDefinedSets", resourceCulture); }
        }

        internal static string method_not_found_reinstall_software
        {
            get { return ResourceManager.GetString("method_not_found_reinstall_software", resourceCulture); }
        }

        internal static string raw_method_set_alias
        {
            get { return ResourceManager.GetString("raw_method_set_alias", resourceCulture); }
        }

        internal static string raw_method_set_comment
        {
            get { return ResourceManager.GetString("raw_method_set_comment", resourceCulture); }
        }

        internal static string raw_method_set_name
        {
            get { return ResourceManager.GetString("raw_method_set_name", resourceCulture); }
        }
    }
}

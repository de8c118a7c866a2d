namespace TorreNia.LanveMex.methods.core.presentation.script.standard {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TorreNia.LanveMex.methods.core.presentation.script.standard.strings", typeof(strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string default_script_file_filter_string {
            get { return ResourceManager.GetString("default_script_file_filter_string", resourceCulture); }
        }
        
        internal static string default_script_not_defined_or_not_found {
            get { return ResourceManager.GetString("default_script_not_defined_or_not_found", resourceCulture); }
        }
        
        internal static string ScriptFileNotFoundRemoveFromListConfirm {
            get { return ResourceManager.GetString("ScriptFileNotFoundRemoveFromListConfirm", resourceCulture); }
        }
        
        internal static string standard_script {
            get { return ResourceManager.GetString("standard_script", resourceCulture); }
        }
        
        internal static string Unknown {
            get { return ResourceManager.GetString("Unknown", resourceCulture); }
        }
    }
}

namespace TorreNia.LanveMex.methods.core.presentation.script {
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
                    resourceMan = new global::System.Resources.ResourceManager("TorreNia.LanveMex.methods.core.presentation.script.strings", typeof(strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string builtin_abbreviated {
            get { return ResourceManager.GetString("builtin_abbreviated", resourceCulture); }
        }
        
        internal static string default_abbreviated {
            get { return ResourceManager.GetString("default_abbreviated", resourceCulture); }
        }
        
        internal static string EmptyExposedObjectsList {
            get { return ResourceManager.GetString("EmptyExposedObjectsList", resourceCulture); }
        }
        
        internal static string NullReferenceWarning {
            get { return ResourceManager.GetString("NullReferenceWarning", resourceCulture); }
        }
        
        internal static string RunFailedModuleNotFound {
            get { return ResourceManager.GetString("RunFailedModuleNotFound", resourceCulture); }
        }
        
        internal static string RunFailedNoEntryPoint {
            get { return ResourceManager.GetString("RunFailedNoEntryPoint", resourceCulture); }
        }
        
        internal static string RunSucceeded {
            get { return ResourceManager.GetString("RunSucceeded", resourceCulture); }
        }
        
        internal static string standard_abbreviated {
            get { return ResourceManager.GetString("standard_abbreviated", resourceCulture); }
        }
    }
}

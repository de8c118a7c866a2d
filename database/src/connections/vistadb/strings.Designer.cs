namespace TorreNia.LanveMex.database.connections.vistadb {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorreNia.LanveMex.database.connections.vistadb.strings", typeof(strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string VistaDb3FileFilter {
            get {
                return ResourceManager.GetString("VistaDb3FileFilter", resourceCulture);
            }
        }

        internal static string VistaDb3FriendlyDescription {
            get {
                return ResourceManager.GetString("VistaDb3FriendlyDescription", resourceCulture);
            }
        }

        internal static string DirectoryNotFoundExceptionMessageFormat {
            get {
                return ResourceManager.GetString("DirectoryNotFoundExceptionMessageFormat", resourceCulture);
            }
        }

        internal static string FileNotFoundExceptionMessageFormat {
            get {
                return ResourceManager.GetString("FileNotFoundExceptionMessageFormat", resourceCulture);
            }
        }
    }
}

namespace TorreNia.LanveMex.database.actions {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorreNia.LanveMex.database.actions.strings", typeof(strings).Assembly);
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

        internal static string DbSecurityActionGroupTitle {
            get {
                return ResourceManager.GetString("DbSecurityActionGroupTitle", resourceCulture);
            }
        }

        internal static string DbSecurityActionGroupComment {
            get {
                return ResourceManager.GetString("DbSecurityActionGroupComment", resourceCulture);
            }
        }

        internal static string DeleteTestResultsActionTitle {
            get {
                return ResourceManager.GetString("DeleteTestResultsActionTitle", resourceCulture);
            }
        }

        internal static string DeleteTestResultsActionComment {
            get {
                return ResourceManager.GetString("DeleteTestResultsActionComment", resourceCulture);
            }
        }
    }
}

namespace TorreNia.LanveMex.methods.physio.cardio.test.home {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class HomeTestControlFormStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal HomeTestControlFormStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorreNia.LanveMex.methods.physio.cardio.test.home.HomeTestControlFormStrings", typeof(HomeTestControlFormStrings).Assembly);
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

        internal static string Distribution_Axis_X_Text {
            get {
                return ResourceManager.GetString("Distribution_Axis_X_Text", resourceCulture);
            }
        }

        internal static string Distribution_Axis_Y_Text {
            get {
                return ResourceManager.GetString("Distribution_Axis_Y_Text", resourceCulture);
            }
        }

        internal static string Distribution_Chart_Title {
            get {
                return ResourceManager.GetString("Distribution_Chart_Title", resourceCulture);
            }
        }

        internal static string Scatter_Axis_X_Text {
            get {
                return ResourceManager.GetString("Scatter_Axis_X_Text", resourceCulture);
            }
        }

        internal static string Scatter_Axis_Y_Text {
            get {
                return ResourceManager.GetString("Scatter_Axis_Y_Text", resourceCulture);
            }
        }

        internal static string Scatter_Chart_Title {
            get {
                return ResourceManager.GetString("Scatter_Chart_Title", resourceCulture);
            }
        }

        internal static string Tachogramm_Axis_X_Text {
            get {
                return ResourceManager.GetString("Tachogramm_Axis_X_Text", resourceCulture);
            }
        }

        internal static string Tachogramm_Axis_Y_Text {
            get {
                return ResourceManager.GetString("Tachogramm_Axis_Y_Text", resourceCulture);
            }
        }

        internal static string Tachogramm_Chart_Title {
            get {
                return ResourceManager.GetString("Tachogramm_Chart_Title", resourceCulture);
            }
        }
    }
}

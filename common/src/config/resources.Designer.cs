namespace TorreNia.LanveMex.common.config {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorreNia.LanveMex.common.config.resources", typeof(resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to This file holds the program settings. It is written by the program; edit it only while the program is not running..
        /// </summary>
        internal static string XmlConfigFileComment {
            get {
                return ResourceManager.GetString("XmlConfigFileComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings file: node '{0}' has more than one child element named '{1}'; only the first one is used..
        /// </summary>
        internal static string XmlConfigFileWarningMultipleElementsOfTheSameNameFormat {
            get {
                return ResourceManager.GetString("XmlConfigFileWarningMultipleElementsOfTheSameNameFormat", resourceCulture);
            }
        }
    }
}

namespace TorreNia.LanveMex.methods.core.presentation.script.controls {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TableCtrlStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TableCtrlStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TorreNia.LanveMex.methods.core.presentation.script.controls.TableCtrlStrings", typeof(TableCtrlStrings).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string AtLeastOneColumnMustHaveNonZeroWidth {
            get { return ResourceManager.GetString("AtLeastOneColumnMustHaveNonZeroWidth", resourceCulture); }
        }
        
        internal static string NumberOfColumnsCannotBeLessThanZero {
            get { return ResourceManager.GetString("NumberOfColumnsCannotBeLessThanZero", resourceCulture); }
        }
        
        internal static string NumberOfRowsCannotBeLessThanZero {
            get { return ResourceManager.GetString("NumberOfRowsCannotBeLessThanZero", resourceCulture); }
        }
    }
}

namespace TorreNia.LanveMex.common.gui.messagebox {
	using System.Reflection;

	/// <summary>
	///    A strongly-typed and parameterized string resource class.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class strings 
	{
		
		internal strings()
		{
		}

		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager 
		{
			get 
			{
				if (object.ReferenceEquals(resourceMan, null)) 
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorreNia.LanveMex.common.gui.messagebox.strings", typeof(strings).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture 
		{
			get 
			{
				return resourceCulture;
			}
			set 
			{
				resourceCulture = value;
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Copy message to clipboard.
		/// </summary>
		internal static string CopyMessage {
			get {
				return ResourceManager.GetString("CopyMessage", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error details.
		/// </summary>
		internal static string ErrorDetailsButtonText {
			get {
				return ResourceManager.GetString("ErrorDetailsButtonText", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Fatal Error.
		/// </summary>
		internal static string FatalErrorCaption {
			get {
				return ResourceManager.GetString("FatalErrorCaption", resourceCulture);
			}
		}
	}
}

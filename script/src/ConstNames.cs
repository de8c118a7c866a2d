/*
 * Holds the element names, attribute names and literal values of the script and parameter XML as
 * static readonly strings, grouped into nested classes. Callers refer to them as
 * ConstNames.NodeNames.nPackage and similar.
 */
namespace TorreNia.LanveMex.script
{
	/// <summary>
	/// Summary description for ConstNames.
	/// </summary>
	public class ConstNames
	{
		#region Файл сценария и параметров
		public class EmptyScript
		{
		}
		/// <summary>
		/// Compiler compares XmlNode.Name and tag names with these strings exactly, so any change
		/// of spelling or case here stops Package, Module and Reference elements from being found.
		/// </summary>
		public class NodeNames
		{
			public static readonly string nScript = "Script";
			public static readonly string nPackage = "Package";
			public static readonly string nModule = "Module";
			public static readonly string nModules = "Modules";

			public static readonly string nReferences = "References";
			public static readonly string nReference = "Reference";
		}

		/// <summary>
		/// Compiler reads ID to pick a package, File to locate a module's source and Ref to follow
		/// a reference. It reads each Value without a null check, so every Package needs ID and
		/// every Module needs File.
		/// </summary>
		public class AttributeNames
		{
			public static readonly string aVendor = "Vendor";
			public static readonly string aRef = "Ref";
			public static readonly string aFile = "File";
			public static readonly string aID = "ID";
			public static readonly string aName = "Name";
			public static readonly string aComment = "Comment";
			public static readonly string aDefault = "Default";
			public static readonly string aFriendlyName = "FriendlyName";
			public static readonly string aLock = "Lock";
		}

		public class Values
		{
			public static readonly string vTrue = "True";
			public static readonly string vFalse = "False";
		}
		#endregion

		public ConstNames()
		{
		}
	}
}

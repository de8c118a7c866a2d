using System.Xml;

namespace TorreNia.LanveMex.script.editor
{
	/// <summary>
	/// Builds the XML of a script package file: Script, holding Package elements, each holding its
	/// Module (code as inner text, or in the file named by File) and Reference (Ref = package ID)
	/// elements.
	/// </summary>
	public static class ScriptEditHelper
	{
		public static XmlDocument CreateNewScript(string id, string vendor)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
			XmlElement script = doc.CreateElement(ConstNames.NodeNames.nScript);
			script.SetAttribute(ConstNames.AttributeNames.aID, id);
			script.SetAttribute(ConstNames.AttributeNames.aVendor, vendor);
			doc.AppendChild(script);
			return doc;
		}

		/// <summary>
		/// File is always written (empty when the code is inline), since the compiler reads it.
		/// </summary>
		public static XmlNode CreateModule(string id, string name, string fileName, string code, XmlDocument doc)
		{
			XmlElement module = doc.CreateElement(ConstNames.NodeNames.nModule);
			module.SetAttribute(ConstNames.AttributeNames.aID, id);
			module.SetAttribute(ConstNames.AttributeNames.aName, name);
			module.SetAttribute(ConstNames.AttributeNames.aFile, fileName == null ? string.Empty : fileName);
			if (code != null)
				module.InnerText = code;
			return module;
		}

		public static XmlNode CreatePackage(string id, string name, XmlDocument doc)
		{
			XmlElement package = doc.CreateElement(ConstNames.NodeNames.nPackage);
			package.SetAttribute(ConstNames.AttributeNames.aID, id);
			package.SetAttribute(ConstNames.AttributeNames.aName, name);
			return package;
		}

		public static XmlNode CreateReference(string id, string refPackageId, XmlDocument doc)
		{
			XmlElement reference = doc.CreateElement(ConstNames.NodeNames.nReference);
			reference.SetAttribute(ConstNames.AttributeNames.aID, id);
			reference.SetAttribute(ConstNames.AttributeNames.aRef, refPackageId);
			return reference;
		}

		public static void XmlAddPackage(XmlNode package, XmlDocument doc)
		{
			doc.DocumentElement.AppendChild(package);
		}

		public static void XmlAddModule(XmlNode module, string packageId, XmlDocument doc)
		{
			GetPackage(packageId, doc).AppendChild(module);
		}

		public static void XmlAddRef(XmlNode reference, string packageId, XmlDocument doc)
		{
			GetPackage(packageId, doc).AppendChild(reference);
		}

		private static XmlNode GetPackage(string packageId, XmlDocument doc)
		{
			foreach (XmlNode pkg in doc.GetElementsByTagName(ConstNames.NodeNames.nPackage))
			{
				if (pkg.Attributes[ConstNames.AttributeNames.aID].Value == packageId)
					return pkg;
			}
			throw new System.ArgumentException("Package not found: " + packageId, "packageId");
		}
	}
}

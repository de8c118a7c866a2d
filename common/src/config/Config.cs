/*
 * Stores named XML fragments in one file, each marked by a ConfigGUID attribute and placed under a
 * Configuration/section/subsection layout. The SaveXmlString, SaveString and SaveObject overloads
 * turn raw XML, plain text or XmlSerializer output into an element stamped with the GUID and hand
 * it to Save, which rewrites the whole file. The Load variants call Load, which finds the one
 * element holding the GUID, and convert it back. A per-instance ReaderWriterLock orders access,
 * and the static configs dictionary gives one Config per path so callers share that lock.
 */
using System;
using log4net;
using System.Collections;
using System.Threading;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using TorreNia.LanveMex.common.verification ;

namespace TorreNia.LanveMex.common.config
{
	public class Config
	{
		private static readonly string sDefSection = "BaseSection";
		private static readonly string sDefSubSection = "BaseSubSect";
		private static readonly string sRootName = "Configuration";
		private static readonly string sStringNodeName = "StringNode";
		private static readonly string sConfigGuidName = "ConfigGUID";
		private static readonly string sDeclPresent = "DeclarationPresent";
		private static readonly string sXmlDeclaration = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>";
		/// <summary>
		/// This lock only orders threads that use the same Config object, which is why configs
		/// hands out shared instances.
		/// </summary>
		protected ReaderWriterLock rwlock = new ReaderWriterLock ();
		
		private string sCfgPath;
		static private log4net.ILog log =
			log4net.LogManager.GetLogger (typeof (Config));
		
		public static ConfigDictionary configs = new ConfigDictionary ();
		
		public Config (string filename)
		{
			sCfgPath = filename;
		}
		public void SaveXmlString (string sXml,
		                           string sCfgGUID)
		{
			SaveXmlString (sXml, sCfgGUID, sDefSection, sDefSubSection);
		}
		public void SaveXmlString (string sXml,
		                           string sCfgGUID,
		                           string sSect)
		{
			SaveXmlString (sXml, sCfgGUID, sSect, sDefSubSection);
		}
		/// <summary>
		/// Parses sXml, flags its root when the text began with an XML declaration, stamps the GUID
		/// and saves. Malformed sXml throws from LoadXml before any lock is taken.
		/// </summary>
		public void SaveXmlString (string sXml,
		                           string sCfgGUID,
		                           string sSect,
		                           string sSubSect)
		{
			if (sSect == null || sSect == "")
			{
				sSect = sDefSection;
			}
			if (sSubSect == null || sSubSect == "")
			{
				sSubSect = sDefSubSection;
			}
			
			XmlDocument doc = new XmlDocument ();
			doc.XmlResolver = null;
			doc.LoadXml (sXml);
			XmlElement newNode = doc.DocumentElement;
			// Save imports only the root element, so the declaration itself is lost; this
			// attribute is the only record LoadXmlString has of it.
			if (doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
			{
				newNode.SetAttribute (sDeclPresent, "true");
			}
			newNode.SetAttribute (sConfigGuidName, sCfgGUID);
			Save (newNode, sCfgGUID, sSect, sSubSect);
		}
		public void SaveString (string s, string sCfgGUID)
		{
			SaveString (s, sCfgGUID, sDefSection, sDefSubSection);
		}
		public void SaveString (string s,
		                        string sCfgGUID,
		                        string sSect)
		{
			SaveString (s, sCfgGUID, sSect, sDefSubSection);
		}
		/// <summary>
		/// Stores s as the text of a StringNode element; LoadString accepts only elements with that
		/// name, so entries saved as XML or objects give null there.
		/// </summary>
		public void SaveString (string s,
		                        string sCfgGUID,
		                        string sSect,
		                        string sSubSect)
		{
			if (sSect == null || sSect == "")
			{
				sSect = sDefSection;
			}
			if (sSubSect == null || sSubSect == "")
			{
				sSubSect = sDefSubSection;
			}
			
			XmlDocument doc = new XmlDocument ();
			XmlElement newNode = doc.CreateElement (sStringNodeName);
			doc.AppendChild (newNode);
			newNode.SetAttribute (sConfigGuidName, sCfgGUID);
			newNode.InnerText = s;
			Save (doc.DocumentElement, sCfgGUID, sSect, sSubSect);
		}
		public void SaveObject (object obj, string sCfgGUID)
		{
			SaveObject (obj, sCfgGUID, sDefSection, sDefSubSection);
		}
		public void SaveObject (object obj, string sCfgGUID, string sSect)
		{
			SaveObject (obj, sCfgGUID, sSect, sDefSubSection);
		}
		public void SaveObject (object obj,
		                        string sCfgGUID,
		                        string sSect,
		                        string sSubSect)
		{
			if (sSect == null || sSect == "")
			{
				sSect = sDefSection;
			}
			if (sSubSect == null || sSubSect == "")
			{
				sSubSect = sDefSubSection;
			}
			
			XmlSerializer ser = new XmlSerializer (obj.GetType ());
			StringWriter stringWriter = new StringWriter ();
			XmlSerializerNamespaces xmlNamespaces = new XmlSerializerNamespaces ();
			xmlNamespaces.Add ("ns", "urn:Srlz");
			ser.Serialize (stringWriter, obj, xmlNamespaces);
			String strObjectXml = stringWriter.ToString ();
			System.Xml.XmlDocument newDocument = new System.Xml.XmlDocument ();
			newDocument.LoadXml (strObjectXml);
			newDocument.DocumentElement.SetAttribute (sConfigGuidName, sCfgGUID);
			Save (newDocument.DocumentElement, sCfgGUID, sSect, sSubSect);
		}
		public string LoadXmlString (string sCfgGUID)
		{
			XmlNode node = Load (sCfgGUID);
			if (node == null)
			{
				return null;
			}
			XmlElement element = node as XmlElement;
			if (element == null)
			{
				return null;
			}
			StringBuilder sBld = new StringBuilder (element.OuterXml.Length + 32);
			bool declPresent =
				(element.GetAttribute (sDeclPresent) == "true");
			// These removals edit a copy that Load parsed for this call only, so the file keeps
			// both attributes.
			element.RemoveAttribute (sDeclPresent);
			element.RemoveAttribute (sConfigGuidName);
			if (declPresent)
			{
				sBld.Append (sXmlDeclaration);
			}
			sBld.Append (element.OuterXml);
			return sBld.ToString ();
		}
		public string LoadString (string sCfgGUID)
		{
			XmlNode node = Load (sCfgGUID);
			if (node == null || node.Name != sStringNodeName)
			{
				return null;
			}
			return node.InnerText;
		}
		/// <summary>
		/// File.Delete does nothing when the file is absent; the next Save then builds a fresh
		/// layout.
		/// </summary>
		public void Clear ()
		{
			File.Delete (sCfgPath);
		}
		/// <summary>
		/// Deserializes the GUID's element with an XmlSerializer for type; an element whose name
		/// differs from what the type expects makes Deserialize throw.
		/// </summary>
		public object LoadObject (string sCfgGUID, Type type)
		{
			XmlNode node = Load (sCfgGUID);
			if (node == null)
			{
				return null;
			}
			
			XmlTextReader objectReader =
				new XmlTextReader (new System.IO.StringReader (node.OuterXml));
			XmlSerializer ser = new XmlSerializer (type);
			object res = ser.Deserialize (objectReader);
			objectReader.Close ();
			return res;
		}
		/// <summary>
		/// Loads the file under the writer lock, places the node, and writes the document back
		/// through the same stream. An element already holding the GUID anywhere in the file is
		/// replaced where it stands, even if the requested section differs. Otherwise the node goes
		/// under Configuration/sSect/sSubSect, creating the subsection or section when missing.
		/// Errors, including a duplicated GUID, are logged and not rethrown.
		/// </summary>
		protected void Save (XmlNode node,
		                     string sCfgGUID,
		                     string sSect,
		                     string sSubSect)
		{
			XmlDocument newDocument = new XmlDocument ();
			newDocument.XmlResolver = null;
			// ImportNode copies the node into this document so it can be inserted; the caller's
			// document is not modified.
			XmlNode saved = newDocument.ImportNode (node, true);
			
			FileStream stream = null;
			try
			{
				rwlock.AcquireWriterLock (-1);
				bool bOldNodePresent = File.Exists (sCfgPath);
				stream = new FileStream (sCfgPath,
				                         FileMode.OpenOrCreate,
				                         FileAccess.ReadWrite,
				                         FileShare.Read);
				// Files under 20 bytes are treated as absent and rebuilt from scratch.
				if (stream.Length < 20)
				{
					bOldNodePresent = false;
				}
				if (bOldNodePresent)
				{
					newDocument.Load (stream);
				}
				if (bOldNodePresent &&
				    newDocument.DocumentElement != null &&
				    newDocument.DocumentElement.Name == sRootName)
				{
					string sPath = string.Format ("//*[@{0}=\"{1}\"]",
					                              sConfigGuidName,
					                              sCfgGUID);
					XmlNodeList list = newDocument.SelectNodes (sPath);
					if (list.Count > 1)
						throw new Exception (string.Format (StringsVerifier.ExceptionComment("Duplicated {0} {1} in {2}"),
						                                    sConfigGuidName,
						                                    sCfgGUID,
						                                    sCfgPath));
					if (list.Count == 1)
					{
						XmlNode oldNode = list.Item (0);
						XmlNode parent = oldNode.ParentNode;
						parent.ReplaceChild (saved, oldNode);
					}
					else
					{
						sPath = string.Format ("/{0}/{1}/{2}",
						                       sRootName,
						                       sSect,
						                       sSubSect);
						list = newDocument.SelectNodes (sPath);
						if (list.Count >= 1)
						{
							list.Item (0).AppendChild (saved);
						}
						else
						{
							XmlElement subsect = newDocument.CreateElement (sSubSect);
							subsect.AppendChild (saved);
							sPath = string.Format ("/{0}/{1}",
							                       sRootName,
							                       sSect);
							list = newDocument.SelectNodes (sPath);
							if (list.Count >= 1)
							{
								list.Item (0).AppendChild (subsect);
							}
							else
							{
								XmlElement sectionElement = newDocument.CreateElement (sSect);
								sectionElement.AppendChild (subsect);
								newDocument.DocumentElement.AppendChild (sectionElement);
							}
						}
					}
				}
				else
				{
					// Reached for a missing, short or foreign-rooted file; RemoveAll drops
					// anything already loaded so the new declaration and root are the only
					// top-level nodes.
					newDocument.RemoveAll ();
					
					XmlDeclaration xmldecl =
						newDocument.CreateXmlDeclaration ("1.0", "utf-8", "yes");
					newDocument.AppendChild (xmldecl);
					
					XmlNode root = newDocument.CreateElement (sRootName);
					newDocument.AppendChild (root);
					
					XmlNode section = newDocument.CreateElement (sSect);
					root.AppendChild (section);
					
					XmlNode subsect = newDocument.CreateElement (sSubSect);
					section.AppendChild (subsect);
					
					subsect.AppendChild (saved);
				}
				// Rewinding and then truncating at the written length keeps a shorter document
				// from leaving old bytes at the end.
				stream.Position = 0;
				newDocument.Save (stream);
				stream.SetLength (stream.Position);
			}
			catch (XmlException e)
			{
				log.Error (e);
			}
			catch (Exception e1)
			{
				log.Error (e1);
			}
			finally
			{
				// Released only if held, so a failure before acquisition does not throw again from
				// finally.
				if (rwlock.IsWriterLockHeld)
				{
					rwlock.ReleaseWriterLock ();
				}
				if (stream != null)
				{
					stream.Close ();
				}
			}
		}
		/// <summary>
		/// Returns the element carrying the GUID, or null when the path is empty, the file is
		/// missing, under 20 bytes, unreadable or not rooted at Configuration. A duplicated GUID
		/// throws here instead of being logged as in Save.
		/// </summary>
		protected XmlNode Load (string sCfgGUID)
		{
			if (sCfgPath == null || sCfgPath.Length == 0)
			{
				return null;
			}
			if (!File.Exists (sCfgPath))
			{
				return null;
			}
			
			XmlDocument doc = new XmlDocument ();
			doc.XmlResolver = null;
			FileStream stream = null;
			try
			{
				rwlock.AcquireReaderLock (-1);
				stream = new FileStream (sCfgPath,
				                         FileMode.Open,
				                         FileAccess.Read,
				                         FileShare.Read);
				if (stream.Length < 20)
				{
					// Returning inside try still runs finally, which releases the lock and closes
					// the stream.
					return null;
				}
				doc.Load (stream);
			}
			catch (XmlException e)
			{
				log.Error (e);
				return null;
			}
			catch (Exception e1)
			{
				log.Error (e1);
				return null;
			}
			finally
			{
				if (rwlock.IsReaderLockHeld)
				{
					rwlock.ReleaseReaderLock ();
				}
				if (stream != null)
				{
					stream.Close ();
				}
			}
			if (doc.DocumentElement.Name != sRootName)
			{
				return null;
			}
			
			string sPath = string.Format ("//*[@{0}=\"{1}\"]",
			                              sConfigGuidName,
			                              sCfgGUID);
			XmlNodeList list = doc.SelectNodes (sPath);
			if (list.Count > 1)
				throw new Exception (string.Format (StringsVerifier.ExceptionComment("Duplicated {0} {1}"),
				                                    sConfigGuidName,
				                                    sCfgGUID));
			if (list.Count == 0)
			{
				return null;
			}
			return list.Item (0);
		}
	}
	/// <summary>
	/// Lowercases keys so paths differing only in case share one Config, while the Config keeps the
	/// path as given. A missing entry is created on first access, so the indexer never returns
	/// null.
	/// </summary>
	public class ConfigDictionary : DictionaryBase
	{
		public Config this [string key]
		{
			get
			{
				bool hasDir = Path.GetDirectoryName (key) == string.Empty;
				string path = key;
				key = key.ToLower ();
				if (!Dictionary.Contains (key))
				{
					Config config = new Config (path);
					Dictionary [key] = config;
					return config;
				}
				return (Config)Dictionary [key];
			}
		}
	}
}

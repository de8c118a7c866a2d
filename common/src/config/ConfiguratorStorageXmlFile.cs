/*
 * Keeps a configuration tree in one XML file. The constructor loads the file, creating it when it
 * is missing or empty and replacing it when it is malformed. It wraps each element in an
 * XmlConfigNode and caches the nodes in a dictionary keyed by slash-separated path. MakeNode
 * serves later lookups from that cache and creates missing XML elements along the path,
 * RemoveNodeFromStorage drops a subtree from both cache and document, and Save or Dispose writes
 * the document back. Changes to the cache and document, and saving, take a lock on the instance;
 * that lock is reentrant, so MakeNode can call GetNodeNoCreate while holding it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using TorreNia.LanveMex.common.utils;
using log4net;
using System.Text;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.common.config
{
	public class ConfiguratorStorageXmlFile: IConfiguratorStorage, IDisposable
	{
		/// <summary>
		/// Normalizes a path for use as a cache key: backslashes become '/', then leading and
		/// trailing '/' or '\' are trimmed, so \config\a\ becomes config/a; null passes through as
		/// null.
		/// </summary>
		internal static string FixupPath( string source ) 
		{
			source = source == null ? null : source.Replace("\\", pathDelimiterS);
			source = source == null ? null : source.Trim(pathDelimiterChars);
			return source;
		}

		#region Initialization

		private ILog log = LogManager.GetLogger( typeof(ConfiguratorStorageXmlFile) );

		Encoding m_Encoding = Encoding.UTF8;
		public Encoding Encoding
		{
			get { return m_Encoding; }
			set { m_Encoding = value; }
		}

		private const char pathDelimiter = '/';
		private static readonly char[] pathDelimiterChars = new char[] { '/', '\\' };
		internal static readonly string pathDelimiterS = new string( pathDelimiter, 1);

		private static readonly string RootName = "config";

		/// <summary>
		/// sharedAmongUsers grants full-control permissions for everyone on the file once it has
		/// loaded; if loading fails, the instance ends up with no file name and Save does nothing.
		/// </summary>
		public ConfiguratorStorageXmlFile( string fileName, bool sharedAmongUsers )
		{
			Init( fileName, sharedAmongUsers );
		}

		private void Init( string filename, bool addFullControlPermissionsForEveryone )
		{
			FileInfo fileInfo = new FileInfo( filename );

			// A missing or zero-length file is replaced by a fresh one holding only the empty root
			// element, so the load below always has something to parse.
			if( !fileInfo.Exists || 0 == fileInfo.Length ) 
			{
				CreateNewConfigFile( filename );
			}

			try 
			{
				try 
				{
					// m_FileName is set only after the load and the permission change succeed; it
					// is the value Save checks before writing.
					OpenExistingConfigFile( filename );

					if( addFullControlPermissionsForEveryone ) 
					{
						FileHelpers.AddFullControlPermissionsForEveryone( filename );
					}

					m_FileName = filename;

					FileHelpers.BackupExistingFile( filename, "lastgood", true );

				} 
				catch (XmlException x) 
				{
					LogManager.GetLogger( typeof(XmlConfigNode) ).Error(x);

					// An unparsable file is backed up with the 'malformed' tag, overwritten with
					// an empty root and reloaded; doc.Load throws before any node is cached, so
					// the cache is still empty for this second parse.
					FileHelpers.BackupExistingFile( filename, "malformed", true );
					CreateNewConfigFile( filename );
					OpenExistingConfigFile( filename );
					m_FileName = filename;
				}
				catch ( IOException )
				{
					// After an IO failure the name stays null, so Save later returns without
					// writing.
					m_FileName = null;
				}
			}
			catch ( Exception x )
			{
				// Any other failure, including one from the recovery steps above, is logged and
				// also leaves the storage without a file name.
				this.log.Error( x );
				m_FileName = null;
			}
		}

		/// <summary>
		/// Replaces the document and the root node; ParseExistingElement fills the node cache for
		/// the whole tree.
		/// </summary>
		private void OpenExistingConfigFile( string filename )
		{
			XmlDocument doc = new XmlDocument();
			doc.Load( filename );
			
			m_Doc = doc;

			m_RootNode = ParseExistingElement( doc.DocumentElement, null );
		}

		/// <summary>
		/// Depth-first: each element is wrapped, cached under its path, and then its child elements
		/// are visited. Text and comment nodes are ignored, and the root gets a null parent node.
		/// </summary>
		private XmlConfigNode ParseExistingElement( XmlElement xmlElement, XmlConfigNode parentNode ) 
		{
			XmlConfigNode node = new XmlConfigNode( xmlElement, parentNode, this );

			if( openNodes.ContainsKey( node.Path ) ) 
			{
				//merging is not supported
				this.log.ErrorFormat( StringsVerifier.LoggedString( resources.XmlConfigFileWarningMultipleElementsOfTheSameNameFormat ), node.Parent.Path, node.Name );
				// The repeated sibling and its subtree are skipped: the first element of the name
				// is used, as MakeNode does.
				return node;
			}

			openNodes.Add( node );

			foreach( XmlNode xmlNode in xmlElement.ChildNodes ) 
			{
				if( xmlNode is XmlElement ) 
				{
					XmlElement xmlChildElement = (XmlElement)xmlNode;
					ParseExistingElement( xmlChildElement, node );
				}
			}

			return node;
		}

		/// <summary>
		/// Writes an XML declaration and an empty 'config' root element containing a resource
		/// comment, replacing any existing content of the file.
		/// </summary>
		private void CreateNewConfigFile( string filename )
		{
			using( XmlTextWriter textWriter = GetXmlTextWriter( filename ) ) 
			{
				textWriter.WriteStartDocument();
				textWriter.WriteStartElement( RootName );
				textWriter.WriteComment( resources.XmlConfigFileComment );
				textWriter.WriteEndElement();
				textWriter.WriteEndDocument();
				textWriter.Close();
			}
		}

		private XmlTextWriter GetXmlTextWriter( string filename ) 
		{
			XmlTextWriter writer = new XmlTextWriter( filename, m_Encoding );

			writer.Formatting = Formatting.Indented;

			return writer;
		}


		#endregion

		#region IConfiguratorStorage Members

		public INode RootNode
		{
			get { return m_RootNode; }
		}

		/// <summary>
		/// Holds the instance lock so that MakeNode or RemoveNodeFromStorage can't change the
		/// document mid-write; a failure is logged and rethrown to the caller.
		/// </summary>
		public void Save() 
		{
			if( m_FileName == null ) 
			{
				return;
			}

			try 
			{
				lock( this ) 
				{
					m_Doc.Save( m_FileName );
				}
			} 
			catch( Exception x ) 
			{
				log.ErrorFormat( StringsVerifier.LoggedString( "Error saving file '{0}'" ), m_FileName );
				log.Error( x );
				throw;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposing saves, so a save failure surfaces from Dispose.
		/// </summary>
		public void Dispose()
		{
			Save();
		}

		#endregion


		#region Node cache management

		/// <summary>
		/// Set by OpenExistingConfigFile; it stays null if the file never loaded.
		/// </summary>
		XmlConfigNode m_RootNode;

		// cache
		class NodeCache 
		{
			private log4net.ILog log = log4net.LogManager.GetLogger(typeof(NodeCache));
			Dictionary<string, XmlConfigNode> m_Dictionary = new Dictionary<string, XmlConfigNode>( 10 );

			/// <summary>
			/// Every key passes through FixupPath, so paths that differ only in slash style or
			/// outer delimiters reach the same node. The getter throws when the path is absent, so
			/// callers check ContainsKey first.
			/// </summary>
			public XmlConfigNode this[string path]
			{
				get { return m_Dictionary[ConfiguratorStorageXmlFile.FixupPath( path )]; }
				set { m_Dictionary[ConfiguratorStorageXmlFile.FixupPath( path )] = value; }
			}

			public bool ContainsKey( string path ) 
			{
				return m_Dictionary.ContainsKey( ConfiguratorStorageXmlFile.FixupPath( path ) );
			}

			/// <summary>
			/// A second node under the same path is logged and the ArgumentException is rethrown;
			/// ParseExistingElement and MakeNode check ContainsKey beforehand to avoid this.
			/// </summary>
			public void Add( XmlConfigNode node ) 
			{
				try 
				{
					log.DebugFormat( StringsVerifier.LoggedDebugString("Adding node ('{0}') to cache...") , node.Path );
					m_Dictionary.Add( ConfiguratorStorageXmlFile.FixupPath( node.Path ), node );
				} 
				catch ( ArgumentException x )
				{
					log.ErrorFormat( StringsVerifier.LoggedString("Error adding config node '{0}' to cache. Node already added to the cache.") , node.Path );
					log.Error( x );
					throw;
				}
			}

			/// <summary>
			/// Returns a copy, so callers can remove entries while looping over the result.
			/// </summary>
			public string[] Keys
			{
				get 
				{ 
					List<string> result = new List<string>( m_Dictionary.Keys.Count );
					result.AddRange( m_Dictionary.Keys );
					return result.ToArray(); 
				}
			}

			/// <summary>
			/// Unlike the other members, the key isn't passed through FixupPath; callers pass keys
			/// taken from Keys, which are already normalized.
			/// </summary>
			internal void Remove( string key )
			{
				m_Dictionary.Remove( key );
			}
		}

		XmlDocument m_Doc;

		string      m_FileName;
		NodeCache   openNodes = new NodeCache();

		/// <summary>
		/// Returns the cached node or null and never touches the XML document.
		/// </summary>
		internal XmlConfigNode GetNodeNoCreate( string fullPath )
		{
			lock ( this )
			{
				if( openNodes.ContainsKey( fullPath ) ) 
				{
					return openNodes[fullPath];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Example: if config/a is cached and config/a/b/c is requested, the closest ancestor is
		/// config/a, which has 2 segments. The loop then runs for i = 2 and 3, finding or creating
		/// element b under a and then c under b, caching a node for each and returning the one for
		/// c.
		/// </summary>
		internal XmlConfigNode MakeNode( string fullPath ) 
		{
			lock( this )
			{
				fullPath = FixupPath( fullPath );

				XmlConfigNode xmlConfigNode = GetNodeNoCreate(fullPath);
				
				if ( xmlConfigNode != null )
				{
					return xmlConfigNode; // configuration node already exists
				}

				// 2. we need to create the node
				// 2.1 find closest PARENT and open configuration section
				xmlConfigNode = GetClosestOpenAncestor( fullPath );
				log.DebugFormat( StringsVerifier.LoggedDebugString("Need to make node:   {0}") , fullPath );
				log.DebugFormat( StringsVerifier.LoggedDebugString("Found open ancestor: {0}") , xmlConfigNode.Path );

				// 2.2 create XML elements
				string[] ancestorSubpaths = xmlConfigNode.Path.Split( pathDelimiterChars );
				string crawlingPath = xmlConfigNode.Path;
				XmlElement crawlingXmlElement = xmlConfigNode.XmlElement;
				string[] nodeSubpaths = fullPath.Split( pathDelimiterChars );

				// Starts at the first segment below the ancestor; existing child elements are
				// reused, so only missing ones are appended to the document.
				for( int i = ancestorSubpaths.Length; i < nodeSubpaths.Length; ++i ) 
				{
					// The segment is evaluated as an XPath expression relative to the current
					// element, so a plain name selects the child elements of that name.
					XmlNodeList matchingNodes                        = crawlingXmlElement.SelectNodes( nodeSubpaths[i] );
					List<XmlElement> matchingElements                = new List<XmlElement>( 2 );

					foreach( XmlNode node in matchingNodes )
					{
						if( node is XmlElement )
						{
							matchingElements.Add( (XmlElement)node );
						}
					}

					if( matchingElements.Count == 0 )
					{
						XmlElement newElement = m_Doc.CreateElement( nodeSubpaths[i] ); // make new element
						crawlingXmlElement.AppendChild( newElement );
						crawlingXmlElement = newElement;
					}
					else
					{
						// When several siblings share the name, the fact is logged and the first
						// is used, which matches ParseExistingElement keeping the first one.
						if( 1 < matchingElements.Count )
						{
							log.ErrorFormat( StringsVerifier.LoggedString(resources.XmlConfigFileWarningMultipleElementsOfTheSameNameFormat), crawlingPath, nodeSubpaths[i] );
						}
						crawlingXmlElement = matchingElements[0];
					}

					
					crawlingPath = crawlingPath + pathDelimiter + nodeSubpaths[i];
					// Each new node is parented to the previous one, so the chain of nodes mirrors
					// the XML nesting.
					xmlConfigNode = new XmlConfigNode( crawlingXmlElement, xmlConfigNode, this );
					openNodes.Add( xmlConfigNode );				
				}
				
				return xmlConfigNode;
			}
		}

		/// <summary>
		/// Walks the requested path one segment at a time from the root and returns the deepest
		/// node already cached. Index 0 is skipped because the first segment is taken to be the
		/// root's own. If every prefix is cached, the node for the whole path is returned.
		/// </summary>
		private XmlConfigNode GetClosestOpenAncestor( string fullPath )
		{
			string[] nodeSubpaths = fullPath.Split( pathDelimiterChars );

			XmlConfigNode ancestor = m_RootNode;
			for( int i = 1; i < nodeSubpaths.Length; ++i )
			{
				string lookingForPath = ancestor.Path + pathDelimiter + nodeSubpaths[i]; 
				if( !openNodes.ContainsKey(lookingForPath) )
				{
					return ancestor;
				}
				else
				{
					ancestor = openNodes[lookingForPath];
				}
			}

			// must be the last node - leaf
			return ancestor;
		}

		/// <summary>
		/// Null and the root are rejected. Cache entries whose key starts with the node's path are
		/// dropped first, then the XML element is detached from its parent, so a later MakeNode for
		/// that path creates a new element.
		/// </summary>
		internal void RemoveNodeFromStorage( XmlConfigNode iNode )
		{
			if( iNode == null ) 
			{
				throw new ArgumentNullException();
			}

			if( iNode == m_RootNode ) 
			{
				throw new ArgumentException( "cannot remove root node!" );
			}

			lock( this )
			{
				XmlConfigNode node = iNode;

				string fullPath = FixupPath( node.Path );

				// remove all the child nodes
				string[] keys = openNodes.Keys;
				// Iterates the array snapshot returned by Keys, so removing entries inside the
				// loop is allowed.
				foreach( string path in openNodes.Keys ) 
				{
					if( path.StartsWith( fullPath ) )
					{
						openNodes.Remove( path );
					}
				}

				// remove the node itself
				XmlElement parentElement = ((XmlConfigNode)node.Parent).XmlElement;
				XmlNodeList childNodesList = parentElement.ChildNodes;
				foreach( XmlNode xmlNode in childNodesList ) 
				{
					if( xmlNode is XmlElement ) 
					{
						XmlElement thisElement = xmlNode as XmlElement;

						// Matching is by element name under the parent, not by the node's own
						// element instance.
						if( thisElement.Name == node.Name ) 
						{
							parentElement.RemoveChild( thisElement );
						}
					}
				}
			} //lock
		}
		#endregion

	}
}

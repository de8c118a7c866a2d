/*
 * Wraps XML elements as a tree of configuration nodes. Each XmlConfigNode holds one XmlElement and
 * a ConfiguratorStorageXmlFile, and finds, creates or removes children through that storage by
 * joining its own Path with the child name. Plain values are the element's inner text. Objects are
 * stored as XmlSerializer output inside a child element and read back the same way. A Changed flag
 * is kept on each node but read across the parent chain, and Save hands off to the shared storage.
 * The file also holds Context types whose Fix rewrites a string in place, and an enumerator that
 * turns an array of names into RegistryNode objects one at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;
using log4net;


namespace TorreNia.LanveMex.common.config
{
    public class XmlConfigNode : Node
    {
        /// <summary>
        /// The element whose name and inner text this node exposes; children are found through the
        /// storage, not through this element.
        /// </summary>
        private XmlElement m_Element;
        /// <summary>
        /// Storage that resolves paths to nodes; GetChildNoCreate, MakeChild and Remove all go
        /// through it.
        /// </summary>
        ConfiguratorStorageXmlFile m_ConfiguratorStorageXmlFile;
        public XmlConfigNode(XmlElement element, XmlConfigNode parent, ConfiguratorStorageXmlFile storage)
            : base(parent, storage)
        {
            m_ConfiguratorStorageXmlFile = storage;
            m_Element = element;
        }
        /// <summary>
        /// Builds a node with no storage attached.
        /// </summary>
        public XmlConfigNode(XmlElement element, XmlConfigNode parent)
            : this(element, parent, null)
        {
        }
        private XmlConfigNode GetRoot()
        {
            // Follows m_Parent links upward and returns the first node whose parent is null, which
            // is the top of the chain.
            for (XmlConfigNode node = this; node != null; node = (XmlConfigNode)node.m_Parent)
            {
                if (node.m_Parent == null)
                    return node;
            }
            return null;
        }

        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(XmlConfigNode));
        private bool m_bChanged = false;

        /// <summary>
        /// Reads true when this node or any ancestor has its own flag set. Setting true marks only
        /// this node; setting false clears this node and every ancestor. For example, with root, A
        /// and child B: setting B true makes B read true, but root does not. Setting A true makes
        /// both A and B read true. Setting B false then clears B, A and root.
        /// </summary>
        public bool Changed
        {
            get
            {
                bool bChanged = false;
                XmlConfigNode curNode = this;
                while (curNode != null)
                {
                    if (curNode.m_bChanged)
                    {
                        bChanged = true;
                        break;
                    }
                    curNode = (XmlConfigNode)curNode.m_Parent;
                }
                return bChanged;
            }
            set
            {
                if (value)
                    m_bChanged = true;
                else
                {   // We hope it to be rare...
                    XmlConfigNode curNode = this;
                    while (curNode != null)
                    {
                        curNode.m_bChanged = false;
                        curNode = (XmlConfigNode)curNode.m_Parent;
                    }
                }
            }
        }
        private XmlNode SelectSingleNode(XmlNode node, string xpath)
        {
            return node.SelectSingleNode(xpath);
        }
        /// <summary>
        /// Per-instance lock guarding Value, SaveObject and LoadObject, so different nodes never
        /// block each other.
        /// </summary>
        object value_lock = new object();

        #region INode members

        override public INode GetChildNoCreate(string name)
        {
            // A null name throws ArgumentException instead of building a path.
            if (name == null)
                throw new ArgumentException("name");

            Check();
            // The child path is this node's Path, a backslash and the name, normalised by
            // FixupPath; a null result means no such child, which GetValue, Remove and MakeChild
            // rely on.
            return m_ConfiguratorStorageXmlFile.GetNodeNoCreate(
                ConfiguratorStorageXmlFile.FixupPath(Path + "\\" + name));
        }

        /// <summary>
        /// Full internal access to m_Element
        /// </summary>
        internal XmlElement XmlElement
        {
            get { return m_Element; }
        }

        override public INode MakeChild(string name)
        {
            Check();

            // Looks for an existing child first, so calling MakeChild twice with one name returns
            // what the storage finds rather than a second element.
            INode res = GetChildNoCreate(name);
            if (res == null)    // No such Node so we have to make it
                res = m_ConfiguratorStorageXmlFile.MakeNode(
                    ConfiguratorStorageXmlFile.FixupPath(Path + ConfiguratorStorageXmlFile.pathDelimiterS + name));
            return res;
        }
        override public string Name
        {
            get
            {
                if (m_Element != null)
                    return m_Element.Name;
                return null;
            }
        }
        override public IEnumerator GetEnumerator()
        {
            Check();
            return new XMLNodeEnumerator(m_Element.GetEnumerator(), this);
        }
        override public void Remove(string name)
        {
            // A name with no child is ignored.
            XmlConfigNode node = (XmlConfigNode)GetChildNoCreate(name);
            if (node != null)
                m_ConfiguratorStorageXmlFile.RemoveNodeFromStorage(node);
        }

        override public string GetValue(string name)
        {
            // A missing child gives null, which callers can tell apart from a child holding empty
            // text.
            XmlConfigNode node = (XmlConfigNode)GetChildNoCreate(name);
            if (node == null)
                return null;
            return node.Value;
        }

        override public void SetValue(string name, string value)
        {
            Check();

            // Creates the child when absent, so SetValue always leaves a child named name holding
            // value.
            XmlConfigNode node = (XmlConfigNode)MakeChild(name);
            node.Value = value;
        }

        public string Value
        {
            get
            {
                string Res;
                lock (this.value_lock)
                {
                    Res = m_Element.InnerText;
                }
                return Res;
            }
            set
            {
                lock (this.value_lock)
                {
                    // Only a value that differs marks the node Changed; reading Value here takes
                    // value_lock again on the same thread, which a Monitor lock allows.
                    if (Value != value)
                    {
                        Changed = true;
                        m_Element.InnerText = value;
                    }
                }
            }
        }

        /// <summary>
        /// If any changes in this node or it's children (at any deep) this procedure saves it to the storage!
        /// </summary>
        override public void Save()
        {
            // Saves through the storage shared by every node, so this writes the whole storage,
            // not just this subtree.
            m_Storage.Save();
        }

        override public void SaveObject(string name, object value)
        {
            lock (this.value_lock)
            {
                // serialize object to XML
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(value.GetType());
                StringWriter mss = new StringWriter();
                System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
                ser.Serialize(mss, value);

                // convert object XML to DOM
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // Re-parsing into a document lets DocumentElement.OuterXml give the serialized
                // element without the XML declaration that the serializer writes first.
                doc.LoadXml(mss.ToString());

                // write DOM tree to config XML file
                Save();
                XmlConfigNode node = (XmlConfigNode)MakeChild(name);
                // The child's whole content is replaced by the serialized element, discarding any
                // earlier text or object.
                node.m_Element.InnerXml = doc.DocumentElement.OuterXml;
                node.Changed = true;
                node.Save();
            }
        }

        override public object LoadObject(string name, object default_value)
        {
            lock (this.value_lock)
            {
                try
                {
                    // Any failure, from a missing name resolution to bad XML, is logged as a
                    // warning and default_value is returned.
                    XmlConfigNode node = (XmlConfigNode)GetChildNoCreate(name);
                    if (node == null)
                        return default_value;

                    // The inner XML is the element written by SaveObject, fed straight to the
                    // deserializer.
                    string arrayData = node.m_Element.InnerXml;

                    System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new StringReader(arrayData));
                    // The target type is the runtime type of default_value, so the default must be
                    // a non-null instance of the stored type.
                    System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(default_value.GetType());
                    object obj = ser.Deserialize(reader);
                    reader.Close();
                    return obj;
                }
                catch (Exception ex)
                {
                    log.Warn(ex);
                    return default_value;
                }
            }
        }
        #endregion

        #region Private

        private void Check()
        {

        }
        #endregion
    }

    /// <summary>
    /// Holds a path string and lets subclasses rewrite a string in place through Fix.
    /// </summary>
    public abstract class Context
    {
        protected string strPath;

        public abstract void Fix(ref string str);

        public string Path
        {
            get
            {
                return strPath;
            }
            set
            {
                strPath = value;
            }
        }

        protected Context(string strPath)
        {
            this.Path = strPath;
        }
    }

    public class FileContext : Context
    {
        public FileContext(string strPath)
            : base(strPath)
        {
        }

        /// <summary>
        /// Replaces each listed character with an underscore, so "C:\My (x)" becomes "C__My__x_".
        /// </summary>
        public override void Fix(ref string str)
        {
            str = str.Replace(" ", "_");
            str = str.Replace("\\", "_");
            str = str.Replace("/", "_");
            str = str.Replace(":", "_");
            str = str.Replace("?", "_");
            str = str.Replace("(", "_");
            str = str.Replace(")", "_");
            str = str.Replace("}", "_");
            str = str.Replace("{", "_");
            str = str.Replace(">", "_");
            str = str.Replace("<", "_");
            str = str.Replace("+", "_");
            str = str.Replace("-", "_");
            str = str.Replace("=", "_");
            str = str.Replace("&", "_");
            str = str.Replace("^", "_");
            str = str.Replace("%", "_");
        }
    }

    public class RegContext : Context
    {
        public RegContext(string strPath)
            : base(strPath)
        {
        }

        /// <summary>
        /// Leaves the string unchanged.
        /// </summary>
        public override void Fix(ref string str)
        {
        }
    }

    //------- Enumerator of nodes

    internal class RegistryNodeEnumerator : IEnumerator
    {
        /// <summary>
        /// Names to enumerate and the parent given to each RegistryNode built from them.
        /// </summary>
        string[] m_Nodes;
        RegistryNode m_Parent;

        /// <summary>
        /// Stays at -1 until the first MoveNext, so Current starts out null.
        /// </summary>
        int m_curIndex;

        public RegistryNodeEnumerator(string[] nodes, RegistryNode parent)
        {
            m_Nodes = nodes;
            m_Parent = parent;
            m_curIndex = -1;
        }

        public object Current
        {
            get
            {
                // Returns null before the start, past the end or with no array; each read builds a
                // new RegistryNode, so two reads give two objects.
                if (m_Nodes != null && m_curIndex >= 0 && m_curIndex < m_Nodes.Length)
                    return new RegistryNode(m_Nodes[m_curIndex], m_Parent);
                return null;
            }
        }

        public void Reset()
        {
            m_curIndex = -1;
        }

        public bool MoveNext()
        {
            // Advances only while a later name exists. With three names it returns true three
            // times, for indexes 0, 1 and 2, then false, and the index stays at 2. A null array
            // always gives false.
            if (m_Nodes != null && m_curIndex < m_Nodes.Length - 1)
            {
                m_curIndex++;
                return true;
            }
            return false;
        }
    }
}

/*
 * Adapts an enumerator over the XML child elements of a configuration node so that callers receive
 * configuration nodes instead. Each element is wrapped in a new XmlConfigNode tied to the same
 * parent storage. MoveNext and Reset are passed straight to the inner enumerator, and a null inner
 * enumerator behaves as an empty sequence.
 */
using System.Collections.Generic;
using System.Xml;
using System.Collections;

namespace TorreNia.LanveMex.common.config
{
    class XMLNodeEnumerator : IEnumerator
    {
        private IEnumerator m_ParentEnumerator;
        private XmlConfigNode m_ParentStorage;

        #region IEnumerator Members
        public XMLNodeEnumerator(IEnumerator parent, XmlConfigNode parentStorage)
        {
            m_ParentEnumerator = parent;
            m_ParentStorage = parentStorage;
        }

        /// <summary>
        /// A new wrapper is built on every read, so two reads at the same position give different
        /// objects; the inner enumerator must yield XmlElement items, or the cast throws.
        /// </summary>
        public object Current
        {
            get
            {
                XmlElement child = null;
                if (m_ParentEnumerator != null)
                {
                    child = (XmlElement)m_ParentEnumerator.Current;
                }
                if (child == null)
                {
                    return null;
                }
                return new XmlConfigNode(child, m_ParentStorage);
            }
        }

        public void Reset()
        {
            if (m_ParentEnumerator != null)
            {
                m_ParentEnumerator.Reset();
            }
        }

        public bool MoveNext()
        {
            if (m_ParentEnumerator != null)
            {
                return m_ParentEnumerator.MoveNext();
            }
            return false;
        }

        #endregion
    }
}

// Stand-in for PerpetuumSoft Reporting (commercial report engine), namespace PerpetuumSoft.Reporting.DOM.Serialization:
// reads report objects (a style sheet) from XML.
using System.Xml;
using PerpetuumSoft.Framework.Serialization;

namespace PerpetuumSoft.Reporting.DOM.Serialization {
  public class XSerializationManager : SerializationManager {
    protected override object Create(XmlElement root) { return root.LocalName == "StyleSheet" ? new StyleSheet(root) : null; }
  }
}

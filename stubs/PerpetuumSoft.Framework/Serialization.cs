// Stand-in for PerpetuumSoft Framework (part of a commercial report engine), namespace PerpetuumSoft.Framework.Serialization:
// the base of the XML reader that loads report objects.
using System.Xml;

namespace PerpetuumSoft.Framework.Serialization {
  public abstract class SerializationManager {
    /// <summary>Reads one XML document and builds the object its root element describes.</summary>
    public object Deserialize(XmlReader reader) {
      XmlDocument doc = new XmlDocument();
      doc.Load(reader);
      return doc.DocumentElement == null ? null : Create(doc.DocumentElement);
    }
    protected abstract object Create(XmlElement root);
  }
}

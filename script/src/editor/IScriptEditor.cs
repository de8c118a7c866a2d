/*
 * Contract for a form that edits a script project: it loads from a stream or an XmlDocument,
 * exposes the name, comment and file name, and returns the edited script as XmlGetSavedCode.
 */
using System.Windows.Forms;
using System.Xml;
using TorreNia.LanveMex.scripting.Resources;

namespace TorreNia.LanveMex.script.editor
{
  /// <summary>
  /// Отвечает за взаимодействие данных и интерфейса
  /// </summary>
  public interface IScriptEditor
  {
    void DoEdit ();
    
    string ScriptName {get; set;}
    string Comment { get; set; }
    string FileName { get; set; }

    void LoadProject(System.IO.Stream stream);
    string BaseFileNameForRelativePaths { get; set;}
    
    void LoadDocument(XmlDocument BaseDoc);

    XmlDocument XmlGetSavedCode { get;}
    
    Form Form { get;}
  }
}

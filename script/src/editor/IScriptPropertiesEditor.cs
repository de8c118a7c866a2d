/*
 * Edits a script's comment, ID, name, file name and vendor; DoEdit reports acceptance.
 */
namespace TorreNia.LanveMex.script.editor
{
  public interface IScriptPropertiesEditor
  {
    string Comment { get; set; }
    string ID { get; set; }
    string Name { get; set; }
    string FileName { get; set; }
    string Vendor { get; set; }

    bool DoEdit();
  }
}

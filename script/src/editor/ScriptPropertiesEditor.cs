/*
 * Adapts the Properties dialog to IScriptPropertiesEditor. Each property reads and writes the
 * matching property of the single dialog created in the constructor. Values set before DoEdit are
 * therefore shown in the dialog, and values read afterwards come from it.
 */
namespace TorreNia.LanveMex.script.editor
{
  class ScriptPropertiesEditor : IScriptPropertiesEditor
  {
    /// <summary>
    /// One dialog instance serves the editor for its whole life, so every DoEdit call shows the
    /// same form.
    /// </summary>
    private Properties prop_editor;

    public ScriptPropertiesEditor()
    {
      prop_editor = new Properties();
    }

    #region IScriptPropertiesEditor Members

    public string Comment
    {
      get
      {
        return prop_editor.Comment;
      }
      set
      {
        prop_editor.Comment = value;
      }
    }

    public string ID
    {
      get
      {
        return prop_editor.ID;
      }
      set
      {
        prop_editor.ID = value;
      }
    }

    public string Name
    {
      get
      {
        return prop_editor.Name;
      }
      set
      {
        prop_editor.Name = value;
      }
    }

    public string FileName
    {
      get
      {
        return prop_editor.FileName;
      }
      set
      {
        prop_editor.FileName = value;
      }
    }

    public string Vendor
    {
      get
      {
        return prop_editor.Vendor;
      }
      set
      {
        prop_editor.Vendor = value;
      }
    }

    /// <summary>
    /// True only when the modal dialog closes with DialogResult.OK; Cancel or any other result
    /// gives false. The properties still return whatever the dialog holds either way.
    /// </summary>
    public bool DoEdit()
    {
      return System.Windows.Forms.DialogResult.OK == prop_editor.ShowDialog();
    }

    #endregion
  }
}

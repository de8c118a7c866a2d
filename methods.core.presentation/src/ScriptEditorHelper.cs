/*
 * Opens a script in the editor supplied by ScriptEditorFactory and writes the edits back to the
 * script's record. It also edits a script's properties through a separate properties editor. For
 * scripts that are not standard, the file at the script's path is loaded as a project, and only
 * name and comment are copied back. For standard scripts, the document comes from the script's
 * handler and is saved through it only when the handler permits editing. Both methods throw
 * NotSupportedException when their factory returns no editor.
 */
using System;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.script.editor;

using TorreNia.LanveMex.methods.core.presentation.script.standard;

using log4net;
using System.IO;
using TorreNia.LanveMex.script;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.verification;
using System.Windows.Forms;
using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;

namespace TorreNia.LanveMex.methods.core.presentation.script {
  /// <summary>
  /// Запускает редактор сценариев
  /// </summary>
  internal static class ScriptEditorHelper {

    private static ILog log = LogManager.GetLogger(typeof(ScriptEditorHelper));

    public static void EditScript(ScriptChoice parent, ScriptInfo script, ParamArray Input,
                            ParamArray Output, ParamArray Globals, ParamArray References) {

      // The factory ignores the four parameter arrays and returns null while no
      // FactoryImplementation is set; the throw below sits outside the try, so it reaches the
      // caller.
      IScriptEditor scriptEditor = ScriptEditorFactory.GetScriptEditor(Input, Output, Globals, References);

      if (scriptEditor == null) {
        throw new NotSupportedException();
      }

      try {
        if (!script.is_standard) {
          scriptEditor.FileName = script.path;

          // Opening the file is where a missing or unreadable path raises IOException, which the
          // handler below turns into an offer to drop the script from the list.
          using (StreamReader f = new StreamReader(script.path)) {
            scriptEditor.LoadProject(f.BaseStream);
          }

          scriptEditor.Comment = script.comment;
          scriptEditor.ScriptName = script.name;

          // Открыть для редактирования.
          scriptEditor.DoEdit();

          script.comment = scriptEditor.Comment;
          script.name = scriptEditor.ScriptName;
        }
        else {
          ExternalScript extScript = script.handler.LoadExternalScript();

          if (!script.handler.CanEditScript) {
            MessageBox.Show(StringsVerifier.InvalidString("Возможен только просмотр сценария!"), MessageBoxIcon.Warning);
          }

          scriptEditor.BaseFileNameForRelativePaths = script.path;
          scriptEditor.LoadDocument(extScript.script);
          scriptEditor.Comment = script.comment;
          scriptEditor.ScriptName = script.name;

          // Открыть для редактирования.
          scriptEditor.DoEdit();

          // Skipping the save for read-only handlers discards whatever was changed in the editor.
          if (script.handler.CanEditScript) {
            extScript.script = scriptEditor.XmlGetSavedCode;
            script.handler.SaveExternalScript(extScript);
          }
        }
      }
      catch (IOException e) {
        // On Yes the script is removed from parent's list; on No nothing changes. Any other
        // exception is only logged, so the caller sees no failure.
        log.Warn(e);
        string message = String.Format(TorreNia.LanveMex.methods.core.presentation.script.standard.strings.ScriptFileNotFoundRemoveFromListConfirm,
                                        script.name, script.path, e.Message);
        DialogResult result = MessageBox.Show(message, MessageBoxButtons.YesNo,MessageBoxDefaultButton.Button1, MessageBoxIcon.Warning);

        if (DialogResult.Yes == result)
          parent.RemoveScript(script);
      }
      catch (Exception e) {
        log.Error(e);
      }
    }

    public static bool EditScriptProperties(ScriptInfo new_s) {

      IScriptPropertiesEditor scriptPropertiesEditor = ScriptEditorFactory.GetScriptPropertiesEditor();

      if (scriptPropertiesEditor == null) {
        throw new NotSupportedException();
      }

      scriptPropertiesEditor.ID = new_s.id;
      scriptPropertiesEditor.FileName = new_s.path;
      scriptPropertiesEditor.Name = new_s.name;
      scriptPropertiesEditor.Comment = new_s.comment;

      bool saved = scriptPropertiesEditor.DoEdit();

      // The four fields are copied back whatever DoEdit returned, so new_s holds the editor's
      // values even when the result is false.
      new_s.name = scriptPropertiesEditor.Name;
      new_s.comment = scriptPropertiesEditor.Comment;
      new_s.path = scriptPropertiesEditor.FileName;
      new_s.id = scriptPropertiesEditor.ID;

      return saved;
    }
  }//class
}

using System;

using TorreNia.LanveMex.script.editor;
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script {
  /// <summary>
  /// FactoryImplementation must be set before GetScriptEditor is called. Until then GetScriptEditor
  /// returns null, and EditScript turns that into NotSupportedException.
  /// </summary>
  public static class ScriptEditorFactory {

    /// <summary>
    /// Implementation for factory
    /// </summary>
    private static IScriptEditorFactoryImpl factoryImpl;

    /// <summary>
    /// Property, that can be used for setting Factory Implementation
    /// </summary>
    public static IScriptEditorFactoryImpl FactoryImplementation {
      get { return factoryImpl; }
      set { factoryImpl = value; }
    }

    /// <summary>
    /// Gets Script Editor
    /// </summary>
    public static IScriptEditor GetScriptEditor(ParamArray Input, ParamArray Output,
                                                ParamArray Globals, ParamArray References) {

      if (factoryImpl != null) {
        // The parameter arrays are not passed to the implementation.
        return factoryImpl.GetScriptEditor();
      }

      return null;
    }
    /// <summary>
    /// creates new empty instance of ScriptPropertiesEditor
    /// </summary>
    public static IScriptPropertiesEditor GetScriptPropertiesEditor() {
      // Properties editors come from a separate factory and do not depend on
      // FactoryImplementation.
      return ScriptPropertiesEditorFactory.GetNewEditor();
    }
  }
}

using System;

namespace TorreNia.LanveMex.methods.core.presentation.script.standard {
  [AttributeUsage(AttributeTargets.Class)]
  public class BuiltinScriptAttribute : Attribute {
    /// <summary>
    /// The identifier defaults to empty, not null, when the attribute does not set it.
    /// </summary>
    private string m_ScriptId = String.Empty;
    /// <summary>
    /// Идентификатор скрипта (хранится в базе данных)
    /// </summary>
    public string ScriptId {
      get { return m_ScriptId; }
      set { m_ScriptId = value; }
    }
    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public BuiltinScriptAttribute() {
      
    }
  }
}

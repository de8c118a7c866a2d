namespace TorreNia.LanveMex.script.editor
{
	/// <summary>
	/// Summary description for ScriptPropertiesEditorFactory.
	/// </summary>
	public static class ScriptPropertiesEditorFactory
	{
    /// <summary>
    /// Callers get an editor only through the interface, since the concrete class is internal.
    /// </summary>
    public static IScriptPropertiesEditor GetNewEditor()
    {
      return new ScriptPropertiesEditor();
    }
	}
}

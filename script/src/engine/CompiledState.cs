namespace TorreNia.LanveMex.script.engine
{
	/// <summary>
	/// Holds the engine of a successful compilation, so later runs reuse its assembly without
	/// compiling again.
	/// </summary>
	public class CompiledState
	{
		public ScriptingEngine engine;

		public CompiledState(ScriptingEngine engine)
		{
			this.engine = engine;
		}

		public void KillInternalState()
		{
			if (engine != null)
				engine.Close();
			engine = null;
		}
	}
}

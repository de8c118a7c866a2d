using System;

using TorreNia.LanveMex.script;

using TorreNia.LanveMex.script.engine;


namespace TorreNia.LanveMex.methods.core.presentation.script
{
	/// <summary>
	/// Результат компиляции скрипта, вызывающего страничку, предоставляющий возможность исполнить его с заранее определёнными параметрами.
	/// </summary>
	internal class ExternalScriptCompiled : IScript
	{
		#region Init
		/// <summary>
		/// Created by ExternalScriptHelper.CompileScript; with caching on, the same state is also
		/// held by its cache.
		/// </summary>
		private CompiledState m_compiledState;
		private string m_moduleName;

		internal ExternalScriptCompiled(CompiledState compiledState, string moduleName)
		{
			this.m_compiledState = compiledState;
			this.m_moduleName = moduleName;
		}
		#endregion

		#region IScript Members

		/// <summary>
		/// Запуск исполнения.
		/// </summary>
		/// <param name="parameters">Параметры исполнения.</param>
		public void Run(ParamArray parameters)
		{
			// A fresh Compiler binds this run's parameters to the stored state. RunScript's result
			// is ignored, so failures show only in the log.
			Compiler compiler = new Compiler(m_compiledState, parameters, Names.Namespaces.ScriptNameSpace);

			ExternalScriptHelper.RunScript(m_moduleName, compiler);
				
		}

		#endregion
	}
}

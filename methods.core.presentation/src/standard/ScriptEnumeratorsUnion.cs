/*
 * Merges several script enumerators into one list and picks a single default. Non-null enumerators
 * are walked in order: the first script flagged IsDefault becomes the default, and each later
 * flagged one is wrapped in DefaultOrNonDefaultScriptWrapper reporting false. As a result,
 * AllScripts shows at most one default. When no script is flagged, the first collected script is
 * wrapped as the default instead. The wrapper forwards every member to the wrapped script except
 * IsDefault.
 */
using System;
using System.Collections.Generic;

namespace TorreNia.LanveMex.methods.core.presentation.script.standard
{	
	public class ScriptEnumeratorsUnion : IStandardScriptEnumerator
	{
		IStandardScriptEnumerator[] m_enumerators;
		Dictionary<string,IScriptHandler> m_scriptsDictionary;
		List<IScriptHandler> m_scripts;
		IScriptHandler m_DefaultScript = null;

		public ScriptEnumeratorsUnion( IStandardScriptEnumerator[] enumerators )
		{
			m_enumerators = enumerators;
			EnumerateScriptsAndSelectDefaultOne();
		}

		void EnumerateScriptsAndSelectDefaultOne()
		{
			m_scripts = new List<IScriptHandler>(10);
			m_scriptsDictionary = new Dictionary<string, IScriptHandler>(10);
			bool bDefaultExists = false;
			for (int i = 0; i < m_enumerators.Length; i++)
			{
				IStandardScriptEnumerator enumerator = m_enumerators[i];
				if (enumerator == null)
					continue;
				for (int j = 0; j < enumerator.AllScripts.Length; j++)
				{
					IScriptHandler script = enumerator.AllScripts[j];
					IScriptHandler scriptForReturning = script;
					if (script.IsDefault)
					{
						if (!bDefaultExists)
						{
							bDefaultExists = true;
							m_DefaultScript = script;
						}
						else
						{
							scriptForReturning = new DefaultOrNonDefaultScriptWrapper(script, false);
						}
					}
					m_scripts.Add(scriptForReturning);
					// Ids must be unique across all enumerators, since Dictionary.Add throws
					// ArgumentException on a repeated key.
					m_scriptsDictionary.Add(scriptForReturning.Id, scriptForReturning); 
				}
			}

			// Fallback: with scripts A and B and neither flagged, A becomes the default. Its
			// entries in both the list and the dictionary become wrappers reporting true, while
			// m_DefaultScript holds the unwrapped A.
			if (m_DefaultScript == null && m_scripts.Count > 0)
			{
				m_DefaultScript = m_scripts[0];
				m_scripts[0] = new DefaultOrNonDefaultScriptWrapper(m_DefaultScript, true);
				m_scriptsDictionary[m_DefaultScript.Id] = new DefaultOrNonDefaultScriptWrapper(m_DefaultScript, true);
			}
		}

		#region IStandardScriptEnumerator Members

		public IScriptHandler[] AllScripts
		{
			get 
			{
				// A new array is returned each time, so changes to it leave m_scripts untouched.
				return m_scripts.ToArray();
			}
		}

		/// <summary>
		/// Queries the source enumerators in order and returns the first match as that enumerator
		/// supplies it, without the IsDefault wrapping applied in AllScripts.
		/// </summary>
		public IScriptHandler GetScriptById(string id)
		{
			IScriptHandler result = null;
			foreach (IStandardScriptEnumerator enumerator in m_enumerators)
			{
				if (enumerator == null)
					continue;
				result = enumerator.GetScriptById(id);
				if (result != null)
					return result;
			}
			return null;
		}

		public IScriptHandler DefaultScript
		{
			get { return m_DefaultScript; }
		}

		#endregion
	}

	class DefaultOrNonDefaultScriptWrapper : IScriptHandler
	{
		IScriptHandler m_wrappedScript;
		bool m_bIsDefault = true;

		internal DefaultOrNonDefaultScriptWrapper(IScriptHandler wrappedScript, bool IsDefault)
		{
			m_wrappedScript = wrappedScript;
			m_bIsDefault = IsDefault;
		}

		#region IScriptHandler Members

		public string FileName
		{
			get { return m_wrappedScript.FileName; }
		}

		public string Id
		{
			get { return m_wrappedScript.Id; }
		}

		public string Name
		{
			get { return m_wrappedScript.Name; }
		}

		public string Comment
		{
			get { return m_wrappedScript.Comment; }
		}

		public bool CanEditScript
		{
			get { return m_wrappedScript.CanEditScript; }
		}

		public bool IsDefault
		{
			get { return m_bIsDefault; }
		}

		public bool IsBuiltIn
		{
			get { return m_wrappedScript.IsBuiltIn; }
		}

		public ExternalScript LoadExternalScript()
		{
			return m_wrappedScript.LoadExternalScript();
		}

		public void SaveExternalScript(ExternalScript script)
		{
			m_wrappedScript.SaveExternalScript(script);
		}

		public IScript PrepareExecutableScript(string PackageId, string StartupModuleName, TorreNia.LanveMex.script.ParamArray parameters)
		{
			return m_wrappedScript.PrepareExecutableScript( PackageId, StartupModuleName, parameters );
		}

		#endregion
	}


}

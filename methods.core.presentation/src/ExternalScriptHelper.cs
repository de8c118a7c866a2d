/*
 * Compiles page-invoking scripts and runs their compiled entry point, keeping compiled states in a
 * static, process-wide table when caching is switched on in configuration. CompileScript first
 * asks GetCompiledScriptInfo for a cached state, and that method drops entries whose script file
 * has been rewritten. On a miss it compiles from source, logs every compiler error and stores the
 * new state through SaveCompiledScriptInfo. The returned object holds only the compiled state and
 * the module name; each Run builds a fresh Compiler from that state and hands it to RunScript,
 * which finds the module type and invokes its Main by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using log4net;

using TorreNia.LanveMex.common.config;

using TorreNia.LanveMex.script;
using TorreNia.LanveMex.script.engine;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	/// <summary>
	/// Загрузчик скриптов, вызывающих странички.
	/// Предоставляет API для скомпилирования, исполнения и кэширования скомпилированного кода.
	/// <para>см. <see cref="TorreNia.LanveMex.methods.core.session.script.ExternalScriptHelper"/></para>
	/// </summary>
	/// <seealso cref="TorreNia.LanveMex.methods.core.session.script.ExternalScriptHelper"/>
	public class ExternalScriptHelper
	{
		# region Script caching Helpers

		private static ILog log = LogManager.GetLogger(typeof(ExternalScriptHelper));

		/// <summary>
		/// Read from the shared configurator on every access, so a changed setting takes effect on
		/// the next compile. The default is false, and whenever the value is false it writes
		/// enabled=false back and saves, so the node exists in the configuration for later editing.
		/// </summary>
		private static bool IsScriptCachingEnabled
		{
			get
			{
				INode node = ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(ExternalScriptHelper), "cache");	
		
				bool enabled = node.GetValue("enabled", false);

				if(enabled == false)
				{
					// save any way to create the parameters neccessary for future changes
					node.SetValue("enabled", false);
					node.Save();
				}

				return enabled;
			}
		}

		/// <summary>
		/// Cache entry for one compiled script: its compiled state plus the script file's last
		/// write time, captured when the entry is created, so WasScriptModified can tell whether
		/// the file on disk changed since compilation.
		/// </summary>
		private class CompiledScriptInfo
		{
			public ExternalScript m_Script = new ExternalScript();
			public string m_strScriptPackageId = string.Empty;
			public string m_strScriptModuleName = string.Empty;
			public DateTime m_ModificationTime;
			public CompiledState m_CompiledState;

			public CompiledScriptInfo(ExternalScript script, string strPackageId, string strModuleName, CompiledState state)
			{
				m_Script = script;
				m_strScriptPackageId = strPackageId;
				m_strScriptModuleName = strModuleName;
				m_ModificationTime = File.GetLastWriteTime(m_Script.ReferenceFileName);
				m_CompiledState = state;
			}
	
			public string id
			{
				get
				{
					return GetId(m_Script.ReferenceFileName,
								 m_strScriptPackageId,
								 m_strScriptModuleName);
				}
			}

			/// <summary>
			/// Joins file name, package id and module name with dots; for example "page.lms", "pkg"
			/// and "Run" give the key "page.lms.pkg.Run".
			/// </summary>
			public static string GetId(string ReferenceFileName,
											   string strScriptPackageId,
											   string strScriptModuleName)
			{
				string s = string.Format("{0}.{1}.{2}",
												 ReferenceFileName,
												 strScriptPackageId,
												 strScriptModuleName);

				return s; 
			}

			public bool WasScriptModified
			{
				get
				{
					return m_ModificationTime != File.GetLastWriteTime(m_Script.ReferenceFileName);
				}
			}
		};

		private static Hashtable m_hash = new Hashtable();

		/// <summary>
		/// Returns null when caching is off, when nothing is stored under the key, or when the file
		/// changed. In the last case the stale state is torn down with KillInternalState and the
		/// entry is removed, so the caller recompiles and saves a fresh one.
		/// </summary>
		private static CompiledScriptInfo GetCompiledScriptInfo(ExternalScript script,
																						string strScriptPackageId, 
																						string strScriptModuleName)
		{
			if(IsScriptCachingEnabled == true)
			{
				string id = CompiledScriptInfo.GetId(script.ReferenceFileName,
												 strScriptPackageId,
												 strScriptModuleName);	

				CompiledScriptInfo info = (CompiledScriptInfo) m_hash[id];

				if (info != null)
				{
					if (info.WasScriptModified == false)
					{
						return info;
					}
					else
					{
						info.m_CompiledState.KillInternalState();
						info.m_CompiledState = null;

						m_hash.Remove(id);
					}
				}
			}
			
			return null;
		} 

		private static void SaveCompiledScriptInfo(ExternalScript script,
													CompiledState compiled_state,
													string strScriptPackageId, 
													string strScriptModuleName)
		{
			if(IsScriptCachingEnabled == true)
			{
				CompiledScriptInfo info = new CompiledScriptInfo(script, strScriptPackageId, strScriptModuleName, compiled_state);

				m_hash[info.id] = info;
			}
		}

		#endregion

		/// <summary>
		/// Компиляция скрипта с параметрами и автоматическое кеширование компилированного кода при повторной компиляции.
		/// Кеширование происходит на основании имени файла скрипта, идентификатора пакета и имени модуля.
		/// <para><i>см. <see cref="TorreNia.LanveMex.script.engine.Compiler"/></i></para>
		/// </summary>
		/// <param name="script">Скрипт</param>
		/// <param name="ExposedObjects">Параметры</param>
		/// <param name="strScriptPackageId">Идентификатор пакета (необходимо для кеширования)</param>
		/// <param name="strScriptModuleName">Имя модуля (необходимо для кеширования)</param>
		public static IScript CompileScript(ExternalScript script, ParamArray ExposedObjects,
			string strScriptPackageId, string strScriptModuleName)
		{
			// These checks only log: an empty list or an object parameter with a null link does
			// not stop compilation.
			if (ExposedObjects.Count == 0)                                                             
			{
				log.Error(strings.EmptyExposedObjectsList);
			}
			else
			{	
				foreach(ParamArray param in ExposedObjects)
				{
					if(param.IsObjectReference() && param.Link == null)
					{
						log.Warn(string.Format(strings.NullReferenceWarning, param.Name, param.LinkType));
				}
				}
			}

			Compiler compiler = null;

			CompiledScriptInfo info = GetCompiledScriptInfo(script, strScriptPackageId, strScriptModuleName);

			// On a cache hit nothing is compiled; the cached state is reused together with the new
			// exposed objects.
			if (info != null)
			{
				compiler = new Compiler(info.m_CompiledState, ExposedObjects, Names.Namespaces.ScriptNameSpace);
			}
			else
			{
				compiler = new Compiler(script.script, strScriptPackageId,
					ExposedObjects, Names.Namespaces.ScriptNameSpace, script.BaseReferencePath);


				bool res = compiler.Compile();

				foreach (ScriptError error in compiler.Errors)
				{
					error.Log(log);
				}

				if (res == false)
				{
					return null;
				}

				SaveCompiledScriptInfo(script, compiler.GetCompiledState(),
					strScriptPackageId, strScriptModuleName);
			}


			// The state is taken out before Dispose, because the returned wrapper keeps only this
			// state and the module name and builds a new Compiler from it on every Run.
			CompiledState state = compiler.GetCompiledState();

			compiler.Dispose();
			
			return new ExternalScriptCompiled(state, strScriptModuleName);
		}

		/// <summary>
		/// Looks up the module as a type in the compiled assembly and calls its static,
		/// parameterless Main. It returns false only when the type or Main is missing; an exception
		/// thrown by Main is logged, and the result is still true.
		/// </summary>
		public static bool RunScript(string strScriptModuleName, Compiler compiler)
		{
			Assembly asm = compiler.CompiledAssembly;

			Type type = asm.GetType(strScriptModuleName);

			if (type == null)
			{
				log.Error(string.Format(strings.RunFailedModuleNotFound, strScriptModuleName));
				return false;
			}

			System.Reflection.MethodInfo main = type.GetMethod(Names.Functions.Main);

			if (main == null)
			{
				log.Error(string.Format(strings.RunFailedNoEntryPoint, Names.Functions.Main, Names.Modules.Presentation));
				return false;
			}

			try
			{
				main.Invoke(null, null);
				log.Info(strings.RunSucceeded);
			}
			catch(TargetInvocationException e)
			{
				// Reflection wraps exceptions from Main in TargetInvocationException, so the inner
				// exception is logged too, plus one more level when that inner exception is itself
				// a TargetInvocationException, to reach the script's own error.
				log.Error(e);

				if (e.InnerException != null)
				{
					log.Error(e.InnerException);

					if (e.InnerException.GetType() == typeof(TargetInvocationException))
					{
						log.Error(e.InnerException.InnerException);
					}
				}
			}
			catch(Exception e)
			{
				log.Error(e);

				if (e.InnerException != null)
				{
					log.Error(e.InnerException);
				}
			}
			return true;
		}

	}
}

/*
 * Builds a table of built-in script handlers, keyed by script id, once in the constructor. It
 * loads the types that implement IBuiltInScript from a folder and keeps those that carry
 * BuiltinScriptAttribute, are not abstract and report a matching MethodId. Each kept type is
 * wrapped in a BuiltinStandardScriptHandler. AllScripts, GetScriptById and DefaultScript only read
 * that table, and nothing in the class changes it afterwards. A failure on one type is logged and
 * that type is skipped, so the others still load.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using log4net;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.plugins;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.methods.core.presentation.script.standard 
{
	/// <summary>
	/// Перечислитель встроенных в ПО сценариев (проводит инциализацию).
	/// </summary>
	public class BuiltinScriptEnumerator : IStandardScriptEnumerator {

        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(BuiltinScriptEnumerator));

        #region CustructorsAndFinalizers
        /// <summary>
        /// Конструктор
        /// </summary>
        public BuiltinScriptEnumerator(string MethodId, string path) 
        {
            // The table is filled here and stays fixed for the life of the object.
            m_Scripts = EnumerateScripts(MethodId, path);
        }
        #endregion

        /// <summary>
        /// Загружает (создаёт) все встроенные сценарии для данного плагина
        /// </summary>
        private Dictionary<string, IScriptHandler> EnumerateScripts(string MethodId, string path)
        {
            Dictionary<string, IScriptHandler> ret = new Dictionary<string, IScriptHandler>(10);

            TypeLoader tl = new TypeLoader();
            log.DebugFormat(StringsVerifier.LoggedDebugString("Looking for built-in scripts in the folder '{0}'."), path);
            // A path that Uri cannot parse throws here, outside the per-type try, so the
            // constructor fails.
            Type[] builtins = tl.GetTypesForInterface(new Uri(path), "", typeof(IBuiltInScript), true);
            // A null result is treated as no scripts, and the returned table is empty.
            if (builtins != null)
            {
                foreach (Type t in builtins)
                {
                    try
                    {
                        // Passing false reads only attributes declared on the type itself, not
                        // those inherited from base classes.
                        object[] attr = t.GetCustomAttributes(typeof(BuiltinScriptAttribute), false);
                        string sScriptId = String.Empty;
                        if (attr.Length > 0)
                        {
                            sScriptId = ((BuiltinScriptAttribute)attr[0]).ScriptId;
                            if (!t.IsAbstract)
                            {
                                // Every attributed, non-abstract type is instantiated just to read
                                // its MethodId, even when it belongs to another method. A type
                                // without a public parameterless constructor throws here and is
                                // only logged.
                                IBuiltInScript instance = (IBuiltInScript)Activator.CreateInstance(t);
                                if (instance.MethodId == MethodId)
                                {
                                    // A second type with the same script id makes Add throw; that
                                    // error is logged and the first handler stays.
                                    ret.Add(sScriptId, new BuiltinStandardScriptHandler(sScriptId, instance));
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error(e);
                    }
                }
            }
            return ret;
        }

        #region Properties
        /// <summary>
        /// Массив доступных встроенных сценариев
        /// </summary>
        public IScriptHandler[] AllScripts 
        {
            get 
            {
                // A new array is built on each call, so callers cannot change the table through
                // it.
                List<IScriptHandler> list = new List<IScriptHandler>(m_Scripts.Values.Count);
                foreach (IScriptHandler handler in m_Scripts.Values) 
                {
                    list.Add(handler);
                }
                return list.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// доступ к встроенному сценарию по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор сценария</param>
        /// <returns>Сценарий или null, если такого нет</returns>
        public IScriptHandler GetScriptById(string id)
        {
            // An unknown id gives null, while a null id makes ContainsKey throw.
            if (m_Scripts.ContainsKey(id))
                return m_Scripts[id];
            return null;
        }

        /// <summary>
        /// Сценарий по умолчанию
        /// </summary>
        public IScriptHandler DefaultScript 
        {
            get 
            {
                // Returns the first handler marked default in the dictionary's enumeration order,
                // or null when none is marked.
                foreach (IScriptHandler scriptHandler in m_Scripts.Values) 
                {
                    if (scriptHandler.IsDefault)
                        return scriptHandler;
                }
                return null;
            }
        }

        #region Data
        /// <summary>
        /// Внутренний список сценариев
        /// </summary>
        private Dictionary<string, IScriptHandler> m_Scripts;
        /// <summary>
        /// Сценарий, выбранный по умолчанию
        /// </summary>
        private IScriptHandler m_DefaultScript;
        #endregion

    }
}

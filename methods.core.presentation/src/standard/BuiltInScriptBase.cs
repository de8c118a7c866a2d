/*
 * Base for built-in scripts. A subclass registers module names with their types through AddModule,
 * and GetModule creates a new instance of the registered type on every call.
 */
using System;
using System.Collections.Generic;

namespace TorreNia.LanveMex.methods.core.presentation.script.standard
{
    public abstract class BuiltInScriptBase:IBuiltInScript
    {
        private Dictionary<string, Type> m_Modules = new Dictionary<string, Type>(5);

        public BuiltInScriptBase()
        {
        }

        protected void AddModule(string moduleName, Type type)
        {
            // Dictionary.Add throws ArgumentException for a duplicate name and
            // ArgumentNullException for a null name.
            this.m_Modules.Add(moduleName, type);
        }

        public IScript GetModule(string moduleName)
        {
            Type type;
            // An unknown name returns null instead of throwing. A registered type needs a
            // parameterless constructor and must implement IScript, or creation or the cast fails.
            m_Modules.TryGetValue(moduleName, out type);
            if (type != null)
            {
                return (IScript)Activator.CreateInstance(type);
            }
            return null;
        }

        public abstract string MethodId { get; }

        public abstract string Name { get; }

        public abstract string Comment { get; }
        
        public abstract bool IsDefault { get; }
    }
}

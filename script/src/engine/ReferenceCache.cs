using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace TorreNia.LanveMex.script.engine
{
	/// <summary>
	/// Collects, without repeats, the assemblies a script needs to see the exposed objects: the
	/// assembly of each type (and of its base types, element and generic argument types) with the
	/// assemblies these reference.
	/// </summary>
	public class ReferenceCache
	{
		private static ILog log = LogManager.GetLogger(typeof(ReferenceCache));
		private List<Assembly> m_Assemblies = new List<Assembly>();
		private List<Assembly> m_Expanded = new List<Assembly>();

		public IEnumerable<Assembly> Assemblies
		{
			get { return m_Assemblies; }
		}

		public void AddAssembly(Assembly assy)
		{
			if (assy != null && !m_Assemblies.Contains(assy))
				m_Assemblies.Add(assy);
		}

		public void AddReferencesForType(Type type)
		{
			if (type == null)
				return;
			if (type.HasElementType)
			{
				AddReferencesForType(type.GetElementType());
				return;
			}
			if (type.IsGenericType)
			{
				foreach (Type arg in type.GetGenericArguments())
					AddReferencesForType(arg);
			}
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (m_Expanded.Contains(t.Assembly))
					continue;
				m_Expanded.Add(t.Assembly);
				AddAssembly(t.Assembly);
				foreach (AssemblyName name in t.Assembly.GetReferencedAssemblies())
				{
					try
					{
						AddAssembly(Assembly.Load(name));
					}
					catch (Exception e)
					{
						log.Warn(e.Message);
					}
				}
			}
		}
	}
}

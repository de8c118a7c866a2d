using System;
using System.Reflection;

namespace TorreNia.LanveMex.common.plugins
{
	/// <summary>
	/// Interface to be implemented by classes that dynamically load types from assemblies specified by path
	/// </summary>
	public interface ITypeLoader
	{
		/// <summary>
		/// When bEatErrors is true, load failures are meant to be suppressed rather than thrown.
		/// </summary>
		Type[] GetTypesForInterface(Uri ClassPath, string AssemblyNamePrefix, System.Type InterfaceType, bool bEatErrors);
		Type[] GetTypesForInterface(Assembly assembly, System.Type InterfaceType, bool bEatErrors);
	}
}

using System;
using System.Runtime.Serialization;

namespace TorreNia.LanveMex.common.serialization.exception
{
	/// <summary>
	/// A type named in the stream could not be found.
	/// </summary>
	public class TypeNotFoundException : SerializationException
	{
		// for the Serializer, which reads exceptions back (RPC results)
		private TypeNotFoundException()
		{
		}

		public TypeNotFoundException(string typeName, string assemblyName)
			: base(string.Format("Type '{0}' was not found in assembly '{1}'.", typeName, assemblyName))
		{
		}
	}

	/// <summary>
	/// An assembly named in the stream could not be loaded.
	/// </summary>
	public class AssemblyNotFoundException : SerializationException
	{
		private AssemblyNotFoundException()
		{
		}

		public AssemblyNotFoundException(string assemblyName, Exception innerException)
			: base(string.Format("Assembly '{0}' could not be loaded.", assemblyName), innerException)
		{
		}
	}
}

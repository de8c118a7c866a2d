using System;
using System.Reflection;
using System.Resources;

namespace TorreNia.LanveMex.methods.core
{
	/// <summary>
	/// Error of a method's own code; the message is given or read from a resource of the method's assembly.
	/// </summary>
	public class MethodException : Exception
	{
		public MethodException( string message ) : base( message ) { }

		public MethodException( string resources, string string_id, Assembly assy )
			: base( new ResourceManager( resources, assy ).GetString( string_id ) ) { }
	}
}

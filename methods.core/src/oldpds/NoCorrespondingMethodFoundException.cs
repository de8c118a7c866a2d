/*
 * Declares this namespace's own Exception type and a derived exception thrown when an old method
 * id has no new id.
 */
using System;

namespace TorreNia.LanveMex.methods.core.oldpds
{
	/// <summary>
	/// Summary description for Exception.
	/// </summary>
	public class Exception : System.Exception
	{
		public Exception( string message ) : base( message )
		{
		}

		public Exception()
		{
		}
	}

	class NoCorrespondingMethodFoundException : Exception
	{
		public NoCorrespondingMethodFoundException( string message ) : base( message )
		{
		}
	}
}

/*
 * Defines a small exception hierarchy under LogicException, so a handler for ProtocolException
 * also catches both subclasses, which differ only by type.
 */
namespace TorreNia.LanveMex.device.hardware.rb_18
{
	#region Namespace dependencies
	using System;
	#endregion
	
	/// <summary>
	/// Every constructor passes its message and inner exception unchanged to the base class and
	/// adds no state.
	/// </summary>
	public class ProtocolException : LogicException
	{
		public ProtocolException()							: base()						{ }
		public ProtocolException(string message)			: base(message)					{ }
		public ProtocolException(string message, Exception e)	: base(message, e)				{ }

	}
	
	public class BadFormatException : ProtocolException
	{
		public BadFormatException()							: base()						{ }
		public BadFormatException(string message)			: base(message)					{ }
		public BadFormatException(string message, Exception e)	: base(message, e)				{ }
	}
	
	/// <summary>
	/// It adds no members, so callers can tell it from BadFormatException only by its type.
	/// </summary>
	public class DuplicateCommandException : ProtocolException
	{
		public DuplicateCommandException()							: base()					{ }
		public DuplicateCommandException(string message)			: base(message)				{ }
		public DuplicateCommandException(string message, Exception e)	: base(message, e)			{ }
	}

}

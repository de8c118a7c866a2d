using System;

namespace TorreNia.LanveMex.device.hardware
{
	/// <summary>
	/// Base of the device errors (timeouts, failed commands, protocol faults).
	/// </summary>
	public class LogicException : Exception
	{
		public LogicException() { }
		public LogicException(string message) : base(message) { }
		public LogicException(string message, Exception e) : base(message, e) { }
	}
}

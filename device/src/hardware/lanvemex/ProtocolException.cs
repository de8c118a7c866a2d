/*
 * Shared base of BadFormatException and DuplicateCommandException; it extends LogicException and
 * only forwards constructor arguments to it.
 */
namespace TorreNia.LanveMex.device.hardware.lanvemex
{
	public class ProtocolException : LogicException
	{
		public ProtocolException()
		{

		}
		
		public ProtocolException(string message)
            : base(message)
		{

		}

        public ProtocolException(string message, System.Exception e)
            : base(message, e)
        {

        }
	}
}

/*
 * A sibling of BadFormatException that can be caught on its own or through their shared
 * ProtocolException base.
 */
namespace TorreNia.LanveMex.device.hardware.lanvemex
{
	public class DuplicateCommandException : ProtocolException
	{
		public DuplicateCommandException()
		{

		}
		
		public DuplicateCommandException(string message)
            : base(message)
		{

		}

        /// <summary>
        /// Wraps an underlying cause.
        /// </summary>
        public DuplicateCommandException(string message, System.Exception e)
            : base(message, e)
        {

        }
	}
}

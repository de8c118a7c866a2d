/*
 * A ProtocolException subtype that adds no state or behaviour of its own.
 */
namespace TorreNia.LanveMex.device.hardware.lanvemex
{
	public class BadFormatException : ProtocolException
	{
		public BadFormatException()
		{

		}
		
		public BadFormatException(string message)
            : base(message)
		{

		}

        /// <summary>
        /// Passes the causing exception to the base as the inner exception.
        /// </summary>
        public BadFormatException(string message, System.Exception e)
            : base(message, e)
        {

        }

	}
}

/*
 * Declares an exception that derives from ProtocolException, adds no members, and passes each
 * constructor's arguments to its base.
 */
namespace TorreNia.LanveMex.device.hardware.rb_16
{
    public class BadFormatException : ProtocolException
    {
        public BadFormatException() { }
        public BadFormatException(string message) : base(message) { }
        public BadFormatException(string message, System.Exception e) : base(message, e) { }
    }
}

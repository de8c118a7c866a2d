/*
 * Base type for BadFormatException and DuplicateCommandException, derived from LogicException,
 * whose constructors only forward their arguments.
 */
namespace TorreNia.LanveMex.device.hardware.rb_16
{
    public class ProtocolException : LogicException
    {
        public ProtocolException() { }
        public ProtocolException(string message) : base(message) { }
        public ProtocolException(string message, System.Exception e) : base(message, e) { }
    }
}

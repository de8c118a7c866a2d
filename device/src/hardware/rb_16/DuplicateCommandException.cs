/*
 * Declares a ProtocolException subtype with no added state, so handlers for ProtocolException or
 * LogicException also catch it.
 */
namespace TorreNia.LanveMex.device.hardware.rb_16
{
    public class DuplicateCommandException : ProtocolException
    {
        public DuplicateCommandException() { }
        public DuplicateCommandException(string message) : base(message) { }
        public DuplicateCommandException(string message, System.Exception e) : base(message, e) { }
    }
}

/*
 * Reply type whose constructor passes the result and null to CommandReply.
 */
namespace TorreNia.LanveMex.device.hardware.rb_18
{
    public class StopReply : CommandReply
    {
        public StopReply(bool result) : base(result, null)
        {
        }
    }
}

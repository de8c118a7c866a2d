/*
 * A reply that carries only a result flag; the second base argument is always null.
 */
using TorreNia.LanveMex.common.rpc;

namespace TorreNia.LanveMex.device.hardware.rb_20
{
    public class StopReply : CommandReply
    {
        public StopReply(bool result) : base(result, null)
        {

        }
    }
}

/*
 * Channel contract combining four capability interfaces with a pump-activity flag, plus a State
 * enum of lifecycle states.
 */
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.common.rpc;

namespace TorreNia.LanveMex.device.hardware.channels
{
	public interface IOscChannel : IChannel, IControllable, IRpcable, IAdjustable
	{
		bool IsPumpActive { get; }
	}

	public enum State
	{
		enabled, disabled, closed, started, stopped
	}

}

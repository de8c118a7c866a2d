/*
 * Single-byte command codes sent to an rb_18 device.
 */
namespace TorreNia.LanveMex.device.hardware.rb_18
{
	public enum BM_COMMAND : byte
	{
		GET_VERSION = 0xda,
		START = 0x53,
		GET_PWM_VALUE = 0x44,
		STOP = 0xa0
	}
}

/*
 * Same ASCII control-code bytes as the rb_16 and rb_18 symbols enums.
 */
namespace TorreNia.LanveMex.device.hardware.rb_20
{
	enum symbols : byte
	{
		SYN = 0x16,
		ENQ = 0x05,
		NAK = 0x15,
		ACK = 0x06
	}
}

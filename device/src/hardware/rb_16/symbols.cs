/*
 * Byte values of the ASCII control codes SYN, ENQ, NAK and ACK.
 */
namespace TorreNia.LanveMex.device.hardware.rb_16
{
	enum symbols : byte
	{
		SYN = 0x16,
		ENQ = 0x05,
		NAK = 0x15,
		ACK = 0x06
	}
}

/*
 * Byte command codes in which GET_VERSION, START, GET_PWM_VALUE and STOP keep rb_18's values and
 * the rest are new.
 */
namespace TorreNia.LanveMex.device.hardware.rb_20
{
	public enum BM_COMMAND : byte
	{
		GET_VERSION		= 0xda,
		GET_IMAGE_QUALITY = 0x45,
		GET_REVISION_NUMBER  = 0x46,
		GET_OVERFLOW_COUNT   = 0x47,
		START			= 0x53,
		GET_PWM_VALUE	= 0x44,
		STOP			= 0xa0,
		SET_TRANS_LENGTH	= 0xb0,
		GET_TRANS_LENGTH	= 0xb1
	}
}

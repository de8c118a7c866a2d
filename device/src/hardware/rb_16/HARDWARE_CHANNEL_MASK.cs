/*
 * Bit masks selecting hardware outputs, where composites OR single bits together, e.g.
 * Mask_Default = 0x20 | 0x02 | 0x01 = 0x23.
 */
namespace TorreNia.LanveMex.device.hardware.rb_16
{
	enum HARDWARE_CHANNEL_MASK
	{
		Mask_PPG_Out                = 2,
		Mask_PPG_Light_Diod         = 0x10,
		Mask_SGR_Bridge_Balance     = 8,
		Mask_SGR_Amplifier_Balance  = 4,
		Mask_SGR_AC_Out             = 0x20,
		Mask_ESR_Out                = 1,
		Mask_PPG_ALL				= Mask_PPG_Out | Mask_PPG_Light_Diod,
		Mask_SGR_ALLV10				= Mask_SGR_AC_Out | Mask_SGR_Bridge_Balance | Mask_SGR_Amplifier_Balance | Mask_ESR_Out,
		/// <summary>
		/// Differs from Mask_SGR_ALLV10 only by leaving out the ESR bit 1, giving 0x2C instead of
		/// 0x2D.
		/// </summary>
		Mask_SGR_ALLV13				= Mask_SGR_AC_Out | Mask_SGR_Bridge_Balance | Mask_SGR_Amplifier_Balance,
		Mask_Default				= Mask_SGR_AC_Out | Mask_PPG_Out | Mask_ESR_Out
	}
}

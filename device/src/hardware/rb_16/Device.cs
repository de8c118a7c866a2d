namespace TorreNia.LanveMex.device.hardware.rb_16
{
	/// <summary>
	/// The old RB-16 sensor (PPG and skin-galvanic channels). Its driver is not part of this program; the type
	/// names the device of recordings imported from the old program's files.
	/// </summary>
	public class Device
	{
	}
}

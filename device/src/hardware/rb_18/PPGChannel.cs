using TorreNia.LanveMex.device.hardware.channels;

namespace TorreNia.LanveMex.device.hardware.rb_18
{
	/// <summary>
	/// The finger pulse wave of the RB-18/RB-20 sensors: 200 samples a second, 12 bits.
	/// </summary>
	public class PPGChannel : Channel, IPPGChannel
	{
		public const double SAMPLING_RATE = 200.0;
		public const int BITS_PER_SAMPLE = 12;

		public PPGChannel(IDevice device)
			: base(device, "PPG", SAMPLING_RATE, BITS_PER_SAMPLE)
		{
		}
	}
}

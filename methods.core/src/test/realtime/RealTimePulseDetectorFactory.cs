using log4net;

using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using IDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace TorreNia.LanveMex.methods.core.test.realtime
{
	/// <summary>
	/// Makes the live pulse detector of a test's device: it listens to the device's first pulse wave (PPG) channel.
	/// A device without one gives null (logged), and the test goes on without live beats.
	/// </summary>
	public static class RealTimePulseDetectorFactory
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(RealTimePulseDetectorFactory));

		public static IRealTimePulseDetector CreatePPGPulseDetector(IDevice device)
		{
			foreach (IChannel channel in device.GetChannels())
			{
				if (SignalNameProvider.GetPhysioDataType(channel) == typeof(IPPGChannel).FullName)
				{
					return new PPGRealtimePulseDetector(device, channel);
				}
			}
			log.Warn(strings.PPGChannelNotFoundInCurrentDevice);
			return null;
		}
	}
}

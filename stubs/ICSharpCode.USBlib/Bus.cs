// Stand-in for ICSharpCode.USBlib (USB access through libusb-win32): the simulated USB bus. It lists the one
// simulated sensor (SimulatedSensor) while LANVEMEX_SIM_RR names an RR-interval file, and nothing otherwise.
namespace ICSharpCode.USBlib
{
	public class Bus
	{
		public static Bus[] Busses
		{
			get { return new Bus[] { new Bus() }; }
		}

		public Descriptor[] Descriptors
		{
			get { return SimulatedSensor.IsAttached ? new Descriptor[] { new Descriptor(SimulatedSensor.ProductId) } : new Descriptor[0]; }
		}
	}

	public class UsbException : System.Exception
	{
		public UsbException(string message) : base(message) { }
	}
}

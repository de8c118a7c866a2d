// Stand-in for ICSharpCode.USBlib.Descriptor (a device found on the USB bus): describes the simulated sensor.
namespace ICSharpCode.USBlib
{
	public class Descriptor
	{
		private readonly int m_productId;

		internal Descriptor(int productId)
		{
			m_productId = productId;
		}

		public int VendorId
		{
			get { return SimulatedSensor.VendorId; }
		}

		public int ProductId
		{
			get { return m_productId; }
		}

		public string FileName
		{
			get { return string.Format("\\\\.\\libusb0-0001--0x{0:x4}-0x{1:x4}", VendorId, m_productId); }
		}

		/// <summary>
		/// Opens the given interface. The sensor answers only on its physiological-data interface.
		/// </summary>
		public Device OpenDevice(int interfaceNumber)
		{
			if (!SimulatedSensor.IsAttached || m_productId != SimulatedSensor.ProductId)
			{
				throw new UsbException("device not found: " + FileName);
			}
			if (interfaceNumber != SimulatedSensor.PhysioInterfaceNumber)
			{
				throw new UsbException(string.Format("interface {0} not found on {1}", interfaceNumber, FileName));
			}
			return new Device(new SimulatedSensor.Session());
		}
	}
}

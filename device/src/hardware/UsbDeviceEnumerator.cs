using System;
using System.Collections.Generic;
using ICSharpCode.USBlib;
using log4net;

namespace TorreNia.LanveMex.device.hardware
{
	/// <summary>
	/// Finds the sensors of one model on the USB busses by vendor and product id (the rb_18 and rb_20 families).
	/// </summary>
	public abstract class UsbDeviceEnumerator : IDeviceEnumerator
	{
		public static readonly int VENDOR_ID = 0x2A1E;

		private static readonly ILog log = LogManager.GetLogger(typeof(UsbDeviceEnumerator));

		protected abstract int GetProductId();

		/// <summary>
		/// Opens the device found at the descriptor.
		/// </summary>
		protected abstract IDevice CreateDevice(Descriptor descriptor);

		/// <summary>
		/// A device that cannot be opened is logged and left out.
		/// </summary>
		public IDevice[] EnumerateDevices()
		{
			List<IDevice> devices = new List<IDevice>();
			foreach (Bus bus in Bus.Busses)
			{
				foreach (Descriptor descriptor in bus.Descriptors)
				{
					if (descriptor.VendorId == VENDOR_ID && descriptor.ProductId == GetProductId())
					{
						try
						{
							devices.Add(CreateDevice(descriptor));
						}
						catch (Exception e)
						{
							log.Error(string.Format("Cannot open device {0}", descriptor.FileName), e);
						}
					}
				}
			}
			return devices.ToArray();
		}
	}
}

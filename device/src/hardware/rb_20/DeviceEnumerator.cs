using ICSharpCode.USBlib;

namespace TorreNia.LanveMex.device.hardware.rb_20
{
	/// <summary>
	/// Enumerator of the RB-20 family; each model (rb_20b, rb_20c, rb_20x) gives its product id and the USB
	/// interface that carries the physiological data.
	/// </summary>
	public abstract class DeviceEnumerator : UsbDeviceEnumerator
	{
		protected abstract int GetPhysioInterfaceNumber();

		protected override IDevice CreateDevice(Descriptor descriptor)
		{
			return new Device(descriptor, GetPhysioInterfaceNumber());
		}
	}
}

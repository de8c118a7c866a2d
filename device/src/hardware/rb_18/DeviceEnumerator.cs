using ICSharpCode.USBlib;

namespace TorreNia.LanveMex.device.hardware.rb_18
{
	/// <summary>
	/// Enumerator of the RB-18 family; each model (rb_18b, rb_18c) gives its product id.
	/// </summary>
	public abstract class DeviceEnumerator : UsbDeviceEnumerator
	{
		protected override IDevice CreateDevice(Descriptor descriptor)
		{
			return new Device(descriptor);
		}
	}
}

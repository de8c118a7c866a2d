/*
 * Parameterless, assembly-internal callback signature for a device disconnect notification.
 */
namespace TorreNia.LanveMex.device.hardware.rb_18
{
	delegate void DeviceDisconnectedDelegate();
}

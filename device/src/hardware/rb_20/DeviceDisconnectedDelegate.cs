/*
 * Parameterless, assembly-internal callback signature for a device disconnect notification.
 */
namespace TorreNia.LanveMex.device.hardware.rb_20
{
	delegate void DeviceDisconnectedDelegate( );
}

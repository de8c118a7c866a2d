/*
 * Parameterless, assembly-internal callback signature for a device disconnect notification.
 */
namespace TorreNia.LanveMex.device.hardware.rb_16
{
    delegate void DeviceDisconnectedDelegate( );

}

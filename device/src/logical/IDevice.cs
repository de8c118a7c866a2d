/*
 * Logical device contract that groups hardware devices and channels and runs them through Start,
 * Stop and Close. It raises HardwareDeviceEvent and routes each channel's data to the listeners
 * registered for that channel.
 */
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;

namespace TorreNia.LanveMex.device.logical
{
	/// <summary>
	/// Устройство клиента
	/// </summary>
	public interface IDevice
	{
		event LogicalDeviceEventHandler				HardwareDeviceEvent;

		void				Close();

		void				Start();
		void				Stop();

		/// <summary>
		/// The hardware prefix is needed because this interface's own name, IDevice, would
		/// otherwise hide the hardware type.
		/// </summary>
		hardware.IDevice[]	GetDevices();
		void				AddDevice( hardware.IDevice device );
		void				RemoveDevice( hardware.IDevice device );

		IChannel[]			GetChannels();
		string				GetFullyQualifiedChannelName( IChannel channel );
		void				AddChannel( IChannel channel );
		void				RemoveChannel( IChannel channel );

		void				RegisterDataListener( IDataListener listener, IChannel channel );
		void				UnregisterDataListener( IDataListener listener, IChannel channel );
	}
}

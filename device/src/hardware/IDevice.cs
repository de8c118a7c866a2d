using System;

namespace TorreNia.LanveMex.device.hardware
{
	public delegate void HardwareDeviceEventHandler( IDevice sender );

	/// <summary>
	/// A physical device (one sensor on one port) with its channels; a logical device joins one or more of them.
	/// </summary>
	public interface IDevice
	{
		event HardwareDeviceEventHandler DeviceDisconnected;
		event HardwareDeviceEventHandler DeviceDataFlowError;

		void				Close();
		void				Start();
		void				Stop();

		string				GetName();
		string				GetDescription();
		string				GetVersion();
		IChannel[]			GetChannels();
		IFunction[]			GetFunctions( Type functionType );
		ResourceDescriptor[] GetResources();
	}
}

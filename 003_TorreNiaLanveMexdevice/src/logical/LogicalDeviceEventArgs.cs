using TorreNia.LanveMex.device.hardware;

namespace TorreNia.LanveMex.device.logical
{
	public enum LogicalDeviceEventDetail
	{
		/// <summary>
		/// None is the default value of the enum.
		/// </summary>
		None,
		HardwareDeviceDisconnected,
		HardwareDeviceDataFlowError
	}
	
	public delegate void LogicalDeviceEventHandler( LogicalDeviceEventArgs args );
}

/*
 * Declares the detail codes a logical device event carries, the handler signature, and an event
 * argument holding one fixed code.
 */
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
		/// <summary>
		/// Alias of HardwareDeviceDisconnected: equal values, so both cannot be separate switch
		/// cases.
		/// </summary>
		Disconnected = HardwareDeviceDisconnected,
		HardwareDeviceDataFlowError
	}
	
	public delegate void LogicalDeviceEventHandler( LogicalDeviceEventArgs args );

	public class LogicalDeviceEventArgs : System.EventArgs
	{
		private readonly LogicalDeviceEventDetail m_EventDetail;

		public LogicalDeviceEventArgs( LogicalDeviceEventDetail detail )
		{
			m_EventDetail = detail;
		}

		public LogicalDeviceEventDetail EventDetail
		{
			get { return m_EventDetail; }
		}
	}
}

// Stand-in for ICSharpCode.USBlib.Device (an opened USB interface with bulk endpoints): talks to the simulated sensor.
namespace ICSharpCode.USBlib
{
	public class Device
	{
		private SimulatedSensor.Session m_session;

		internal Device(SimulatedSensor.Session session)
		{
			m_session = session;
		}

		/// <summary>
		/// Time in ms that BulkRead waits for data before it returns 0.
		/// </summary>
		public int Timeout = 1000;

		public int BulkWrite(int endpoint, byte[] data)
		{
			return Session.Write(data);
		}

		/// <summary>
		/// Returns the number of bytes read, 0 when nothing came within Timeout.
		/// Throws UsbException when the device is gone.
		/// </summary>
		public int BulkRead(int endpoint, byte[] buffer)
		{
			return Session.Read(buffer, Timeout);
		}

		public void Close()
		{
			if (m_session != null)
			{
				m_session.Close();
				m_session = null;
			}
		}

		private SimulatedSensor.Session Session
		{
			get
			{
				SimulatedSensor.Session s = m_session;
				if (s == null)
				{
					throw new UsbException("device is closed");
				}
				return s;
			}
		}
	}
}

using System.Collections.Generic;

namespace TorreNia.LanveMex.common.debug.signalmonitor
{
	/// <summary>
	/// One signal of a Monitor: data added from any thread waits here until the monitor's window
	/// thread takes it.
	/// </summary>
	public class Channel
	{
		private readonly double m_SamplingRate;
		private readonly string m_Title;
		private readonly List<double> m_Pending = new List<double>();

		public Channel(double samplingRate, string title)
		{
			m_SamplingRate = samplingRate;
			m_Title = title;
		}

		public void AddData(double[] data)
		{
			lock (m_Pending)
			{
				m_Pending.AddRange(data);
			}
		}

		/// <summary>
		/// Returns the data added since the last call and empties the queue.
		/// </summary>
		public double[] GetPendingData()
		{
			lock (m_Pending)
			{
				double[] data = m_Pending.ToArray();
				m_Pending.Clear();
				return data;
			}
		}
	}
}

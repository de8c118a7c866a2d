using System;
using log4net;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.common.rpc;

namespace TorreNia.LanveMex.device.hardware.rb_18
{
	/// <summary>
	/// A channel of the sensor. The protocol hands it the blocks of samples it reads; it stamps each block with the
	/// time of its last sample in microseconds, counted from Reset at the device's start at the sampling rate, and passes it to the listeners.
	/// </summary>
	public abstract class Channel : MarshalByRefObject, IChannel, IRpcable
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Channel));

		private readonly IDevice m_device;
		private readonly string m_name;
		private readonly double m_samplingRate;
		private readonly int m_bitsPerSample;
		private IDataListener[] m_listeners = new IDataListener[0];
		private long m_sampleCount;

		protected Channel(IDevice device, string name, double samplingRate, int bitsPerSample)
		{
			m_device = device;
			m_name = name;
			m_samplingRate = samplingRate;
			m_bitsPerSample = bitsPerSample;
		}

		public string GetName()
		{
			return m_name;
		}

		public double GetSamplingRate()
		{
			return m_samplingRate;
		}

		public int GetBitsPerSample()
		{
			return m_bitsPerSample;
		}

		public IDevice GetDevice()
		{
			return m_device;
		}

		public ResourceDescriptor[] GetResources()
		{
			return m_device.GetResources();
		}

		public void RegisterDataListener(IDataListener listener)
		{
			lock (this)
			{
				if (Array.IndexOf(m_listeners, listener) < 0)
				{
					IDataListener[] listeners = new IDataListener[m_listeners.Length + 1];
					m_listeners.CopyTo(listeners, 0);
					listeners[m_listeners.Length] = listener;
					m_listeners = listeners;
				}
			}
		}

		public void UnregisterDataListener(IDataListener listener)
		{
			lock (this)
			{
				m_listeners = Array.FindAll(m_listeners, delegate(IDataListener l) { return l != listener; });
			}
		}

		internal void Reset()
		{
			m_sampleCount = 0;
		}

		/// <summary>
		/// Called on the reader thread; listeners are called without a lock held.
		/// </summary>
		internal void PutData(int[] block)
		{
			m_sampleCount += block.Length;
			long raw_timestamp = (long)(m_sampleCount * 1000000.0 / m_samplingRate);
			long timestamp = raw_timestamp;
			foreach (IDataListener listener in m_listeners)
			{
				try
				{
					listener.OnData(this, block, 0, block.Length, timestamp, raw_timestamp);
				}
				catch (Exception e)
				{
					log.Error(e);
				}
			}
		}
	}
}

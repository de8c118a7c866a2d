/*
 * Feeds samples from one device channel into a PPG pulse detector and relays its heart-contraction
 * events as FrontDetected while Enabled is true. The constructor builds the detector from the
 * channel's sampling rate, bits per sample and the device's type name, subscribes to it, then
 * registers with the device so data can arrive right away; Dispose unregisters and disposes the
 * detector. Samples keep flowing into the detector while disabled; only forwarding stops.
 */
using System;

using log4net;

using TorreNia.LanveMex.device;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.methods.core.processing.pulse;
using TorreNia.LanveMex.math.psa.ppg;
using IDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace TorreNia.LanveMex.methods.core.test.realtime
{
	internal class PPGRealtimePulseDetector : IDataListener, IRealTimePulseDetector, IDisposable
	{
		#region Log

		private readonly ILog log = LogManager.GetLogger(typeof (PPGRealtimePulseDetector));

		#endregion

		#region IRealTimePulseDetector Members

		private IChannel m_Channel;

		private IDevice m_Device;

		private IPpgPulseDetector m_PpgPulseDetector;

		public event FrontDetectedDelegate FrontDetected;

		public IChannel Channel
		{
			get { return m_Channel; }
			// The channel is fixed because the detector was built from its rate and bit depth.
			set { throw new NotSupportedException(""); }
		}

		#endregion

		public PPGRealtimePulseDetector(IDevice aDevice, IChannel aChannel)
		{
			if (null == aChannel)
			{
				throw new ArgumentNullException("aChannel");
			}
			if (null == aDevice)
			{
				throw new ArgumentNullException("aDevice");
			}

			m_Channel = aChannel;
			m_Device = aDevice;

			m_PpgPulseDetector = PulseDetectorFactory.GetPpgPulseDetector(
				m_Channel.GetSamplingRate(),
				m_Channel.GetBitsPerSample(),
				aDevice.GetType().FullName);

			// Subscribing before registration means contractions found in the first data already
			// reach the handler.
			m_PpgPulseDetector.HeartContractionDetected += m_PpgPulseDetector_HeartContractionDetected;

			m_Device.RegisterDataListener(this, m_Channel);
		}

		private void m_PpgPulseDetector_HeartContractionDetected(double sample_count, long timestamp)
		{
			if (!m_bEnabled)
			{
				return;
			}

			if (null != FrontDetected)
			{
				FrontDetected(sample_count, timestamp);
			}
		}

		#region IDataListener Members

		public void OnData(IChannel channel, int[] data, int offset, int length, long timestamp, long raw_timestamp)
		{
			// Reference comparison: data for any other channel is ignored.
			if (channel == m_Channel)
			{
				if (length == 0)
				{
					return;
				}

				// Only the slice is copied, e.g. offset 10 and length 4 pass data[10] to data[13].
				int[] arr = new int[length];
				Array.Copy(data, offset, arr, 0, length);

				m_PpgPulseDetector.AddData(arr, timestamp);
			}
		}

		#endregion

		#region IRealTimePulseDetector Members

		private bool m_bEnabled;

		public bool Enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Unregistering first stops delivery to the detector about to be disposed.
			m_Device.UnregisterDataListener(this, m_Channel);
			((IDisposable)m_PpgPulseDetector).Dispose();
		}

		#endregion
	}
}

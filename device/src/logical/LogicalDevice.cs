/*
 * Joins hardware devices and the chosen channels into one device. AddDevice subscribes to each
 * hardware device's disconnect and data-flow-error events, and RaiseHardwareDeviceEvent reports
 * them as HardwareDeviceEvent carrying only the kind of event, not the sender. Start, Stop and
 * Close act on every hardware device under this object's lock, guarded by the started and closed
 * flags. Listener registration goes straight to the channel.
 */
using System;
using System.Collections.Generic;
using log4net;
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.device.hardware;

namespace TorreNia.LanveMex.device.logical
{
	/// <summary>
	/// The device a test works with: the channels it asked for, taken from one or more hardware devices.
	/// Start, Stop and Close may be called again and again; a failing hardware device is logged and the rest go on.
	/// </summary>
	public class LogicalDevice : MarshalByRefObject, IDevice, IRpcable
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(LogicalDevice));

		private readonly List<hardware.IDevice> m_devices = new List<hardware.IDevice>();
		private readonly List<IChannel> m_channels = new List<IChannel>();
		private bool m_started;
		private bool m_closed;

		public event LogicalDeviceEventHandler HardwareDeviceEvent;

		public void Start()
		{
			lock (this)
			{
				// A closed device is never started again. If a hardware Start throws, the
				// exception propagates and m_started stays false.
				if (m_started || m_closed)
				{
					return;
				}
				foreach (hardware.IDevice device in m_devices)
				{
					device.Start();
				}
				m_started = true;
			}
		}

		public void Stop()
		{
			lock (this)
			{
				if (!m_started)
				{
					return;
				}
				// The flag is cleared before stopping, so a hardware Stop that throws is only
				// logged and the device still counts as stopped.
				m_started = false;
				foreach (hardware.IDevice device in m_devices)
				{
					try
					{
						device.Stop();
					}
					catch (Exception e)
					{
						log.Error(e);
					}
				}
			}
		}

		public void Close()
		{
			lock (this)
			{
				if (m_closed)
				{
					return;
				}
				// The lock is re-entrant, so Stop may take it again while Close holds it.
				Stop();
				foreach (hardware.IDevice device in m_devices)
				{
					// Handlers are detached before each Close, so events raised while the hardware
					// closes are not forwarded.
					device.DeviceDisconnected -= OnDeviceDisconnected;
					device.DeviceDataFlowError -= OnDeviceDataFlowError;
					try
					{
						device.Close();
					}
					catch (Exception e)
					{
						log.Error(e);
					}
				}
				m_closed = true;
			}
		}

		public hardware.IDevice[] GetDevices()
		{
			lock (this)
			{
				// Returns a copy, so callers can iterate it while devices are added or removed.
				return m_devices.ToArray();
			}
		}

		public void AddDevice(hardware.IDevice device)
		{
			lock (this)
			{
				// MakeDevice calls this once per matching channel; the check keeps one entry and
				// one event subscription per hardware device.
				if (!m_devices.Contains(device))
				{
					m_devices.Add(device);
					device.DeviceDisconnected += OnDeviceDisconnected;
					device.DeviceDataFlowError += OnDeviceDataFlowError;
				}
			}
		}

		/// <summary>
		/// Its channels leave with it.
		/// </summary>
		public void RemoveDevice(hardware.IDevice device)
		{
			lock (this)
			{
				if (m_devices.Remove(device))
				{
					device.DeviceDisconnected -= OnDeviceDisconnected;
					device.DeviceDataFlowError -= OnDeviceDataFlowError;
					m_channels.RemoveAll(delegate(IChannel c) { return c.GetDevice() == device; });
				}
			}
		}

		public IChannel[] GetChannels()
		{
			lock (this)
			{
				return m_channels.ToArray();
			}
		}

		/// <summary>
		/// "device name/channel name", the key of the channel's data in the recording.
		/// </summary>
		public string GetFullyQualifiedChannelName(IChannel channel)
		{
			// With an RB-20 whose descriptor file name is "x", this gives "x\LanveMex
			// (RB-20)/PPG".
			return channel.GetDevice().GetName() + "/" + channel.GetName();
		}

		public void AddChannel(IChannel channel)
		{
			lock (this)
			{
				if (!m_channels.Contains(channel))
				{
					m_channels.Add(channel);
				}
			}
		}

		public void RemoveChannel(IChannel channel)
		{
			lock (this)
			{
				m_channels.Remove(channel);
			}
		}

		public void RegisterDataListener(IDataListener listener, IChannel channel)
		{
			// Does not check that the channel belongs to this device.
			channel.RegisterDataListener(listener);
		}

		public void UnregisterDataListener(IDataListener listener, IChannel channel)
		{
			channel.UnregisterDataListener(listener);
		}

		private void OnDeviceDisconnected(hardware.IDevice sender)
		{
			RaiseHardwareDeviceEvent(LogicalDeviceEventDetail.HardwareDeviceDisconnected);
		}

		private void OnDeviceDataFlowError(hardware.IDevice sender)
		{
			RaiseHardwareDeviceEvent(LogicalDeviceEventDetail.HardwareDeviceDataFlowError);
		}

		private void RaiseHardwareDeviceEvent(LogicalDeviceEventDetail detail)
		{
			// The local copy keeps the event from turning null between the check and the call.
			LogicalDeviceEventHandler handler = HardwareDeviceEvent;
			if (handler != null)
			{
				handler(new LogicalDeviceEventArgs(detail));
			}
		}
	}
}

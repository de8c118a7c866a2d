/*
 * Wraps one RB-20 sensor opened on one USB interface. The constructor opens the device and hands
 * its single PPG channel to a Protocol, which delivers the samples and reports disconnection; this
 * class forwards that report as DeviceDisconnected. Start, Stop and GetVersion all go through
 * execute, which sends a command via the protocol and retries on timeouts. Close releases the
 * protocol and the USB device once, and nulls them.
 */
using System;
using ICSharpCode.USBlib;
using log4net;
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.device.hardware.lanvemex;
using TorreNia.LanveMex.device.protocol.rb_18;
using TorreNia.LanveMex.device.protocol.rb_18.controls;

namespace TorreNia.LanveMex.device.hardware.rb_20
{
	/// <summary>
	/// The RB-20 sensors. They speak the RB-18 protocol (BM_COMMAND here extends the RB-18 codes with the same values)
	/// and give the same pulse-wave channel, on the USB interface their model names.
	/// </summary>
	public class Device : MarshalByRefObject, IDevice, IControllable, IRpcable, IDisposable
	{
		public event HardwareDeviceEventHandler DeviceDisconnected;
		public event HardwareDeviceEventHandler DeviceDataFlowError;

		private readonly Descriptor m_usb_descriptor;
		private readonly rb_18.PPGChannel m_PpgChannel;
		private ICSharpCode.USBlib.Device m_usb_device;
		private Protocol m_protocol;
		private bool m_closed;
		private readonly ILog log;

		public Device(Descriptor descriptor, int physioInterfaceNumber)
		{
			m_usb_descriptor = descriptor;
			// The logger is named after the device, and GetName reads the descriptor, so the
			// descriptor must be set first. For example, a descriptor file name "x" gives
			// "x\LanveMex (RB-20)".
			log = LogManager.GetLogger(GetName());
			m_PpgChannel = new rb_18.PPGChannel(this);
			m_usb_device = descriptor.OpenDevice(physioInterfaceNumber);
			// The channel is created before the protocol, because the protocol is handed it to
			// deliver the blocks it reads.
			m_protocol = new Protocol(m_PpgChannel, m_usb_device);
			m_protocol.DeviceDisconnected += m_protocol_DeviceDisconnected;
		}

		private void m_protocol_DeviceDisconnected()
		{
			// The local copy keeps the event from turning null between the check and the call.
			HardwareDeviceEventHandler disconnected = DeviceDisconnected;
			if (disconnected != null)
			{
				disconnected(this);
			}
		}

		public void Dispose()
		{
			Close();
		}

		public void Close()
		{
			lock (this)
			{
				// After the first call, repeated Close or Dispose calls do nothing.
				if (!m_closed)
				{
					m_protocol.Close();
					m_protocol = null;
					m_usb_device.Close();
					m_usb_device = null;
					m_closed = true;
				}
			}
		}

		/// <summary>
		/// As on RB-18: the protocol is started before the Start command, and stopped only when Stop is acknowledged.
		/// </summary>
		public void Start()
		{
			lock (this)
			{
				m_protocol.Start();
				execute(new Start());
			}
		}

		public void Stop()
		{
			lock (this)
			{
				// If the device does not acknowledge Stop, the protocol keeps running.
				if (((CommandReply)execute(new Stop())).IsSuccess())
				{
					m_protocol.Stop();
				}
			}
		}

		public string GetName()
		{
			return string.Format("{0}\\LanveMex (RB-20)", m_usb_descriptor.FileName);
		}

		public string GetDescription()
		{
			return rb_18.strings.description_rb_20;
		}

		public string GetVersion()
		{
			GetVersionReply reply = (GetVersionReply)execute(new GetVersion());
			if (!reply.IsSuccess())
			{
				throw new LogicException(string.Format("bad version ({0})", reply.GetValue()));
			}
			return (string)reply.GetValue();
		}

		public IChannel[] GetChannels()
		{
			return new IChannel[] { m_PpgChannel };
		}

		public IFunction[] GetFunctions(Type functionType)
		{
			// Offers no functions, so DeviceManager can satisfy a function request only from other
			// devices.
			return new IFunction[0];
		}

		public ResourceDescriptor[] GetResources()
		{
			// The friendly name fills the port template, while the native name is the bare
			// descriptor file name.
			ResourceDescriptor port = new ResourceDescriptor(string.Format(rb_18.strings.usb_port_resource_template, m_usb_descriptor.FileName));
			port.SetNativeName(m_usb_descriptor.FileName);
			return new ResourceDescriptor[] { port };
		}

		public ICommandDescriptor[] GetCommandSet()
		{
			return new ICommandDescriptor[] { new GetVersion(), new Start(), new Stop(), new GetPwmValue() };
		}

		public ICommandDescriptor GetCommandDescriptor(string name)
		{
			throw new NotSupportedException("GetCommandDescriptor unsupported");
		}

		/// <summary>
		/// Retries only on TimeoutExpiredException, command.Retries attempts in all.
		/// </summary>
		public IReply execute(Command command)
		{
			// Timeouts are retried up to command.Retries attempts in all. With the default of 3,
			// timeouts on attempts 1 and 2 are logged and retried, and a third is logged and
			// rethrown. A Retries of 1 or less rethrows the first timeout. Any other exception
			// leaves at once.
			for (int attempt = 1; ; attempt++)
			{
				try
				{
					return m_protocol.SendCommand(command);
				}
				catch (TimeoutExpiredException e)
				{
					if (attempt >= command.Retries)
					{
						log.Warn("All retries timed out.", e);
						throw;
					}
					log.Warn(string.Format("Timeout on retry #{0}. Still trying.", attempt), e);
				}
			}
		}
	}
}

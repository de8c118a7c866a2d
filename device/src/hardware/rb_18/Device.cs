/*
 * Wraps one opened USB device as a device exposing a single PPG channel, and sends it commands
 * through a Protocol object built on that USB handle. The constructor opens the USB device,
 * creates the Protocol and forwards its disconnection to DeviceDisconnected subscribers. Start,
 * Stop and GetVersion all go through execute, which retries commands on timeout. Close, Dispose
 * and the finalizer share one teardown guarded by m_closed; it nulls m_protocol, which Start, Stop
 * and execute rely on, so they belong before Close.
 */
using System;
using log4net;
using ICSharpCode.USBlib;
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.device.protocol.rb_18;
using TorreNia.LanveMex.device.protocol.rb_18.controls;
using TorreNia.LanveMex.device.protocol.rb_18.ng;
using TorreNia.LanveMex.device.commands;
using TorreNia.LanveMex.device.functions;
using TorreNia.LanveMex.device.resources;
using TorreNia.LanveMex.device.hardware.rb_20;
using TorreNia.LanveMex.device.hardware.lanvemex;
using TorreNia.LanveMex.device.processing.filters;

namespace TorreNia.LanveMex.device.hardware.rb_18
{
	public class Device : MarshalByRefObject, IDevice, IControllable, IRpcable, IDisposable
	{
		[NonSerialized]
		private string m_guid = System.Guid.NewGuid().ToString();

		#region Disconnection Event Handling
		public event HardwareDeviceEventHandler DeviceDisconnected
		{
			// MethodImplOptions.Synchronized on an instance accessor locks on this, the same
			// monitor that Close, Start, Stop and GetChannels take with lock(this).
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add	{ disconnected += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { disconnected -= value; }
		}
		private HardwareDeviceEventHandler disconnected;

		public event HardwareDeviceEventHandler DeviceDataFlowError
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add	{ dataflowerror += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { dataflowerror -= value; }
		}
		private HardwareDeviceEventHandler dataflowerror;
		#endregion

		#region Variables

		#region Device specific
		private Channel[] m_channels = new Channel[]{};
		#endregion

		#region Common
		[NonSerialized] protected bool m_closed = false;
		[NonSerialized] protected int	m_internal_device_port_index = 0;
		[NonSerialized] private PPGChannel	m_PpgChannel = null;
		#endregion

		[NonSerialized] protected Descriptor m_usb_descriptor;
		[NonSerialized] protected ICSharpCode.USBlib.Device m_usb_device;
		[NonSerialized] internal Protocol m_protocol;
		[NonSerialized] private bool	m_bIsStarted = false;
		[NonSerialized] private log4net.ILog log;

		#endregion Variables

		#region construction and destruction
		public Device(Descriptor descriptor)
		{
			m_usb_descriptor = descriptor;
			// GetName reads m_usb_descriptor, so the descriptor must be stored on the line above
			// before the logger name is built.
			log = LogManager.GetLogger(string.Format("{0}", GetName()));
			m_closed = false;
			m_internal_device_port_index = 0;
			// The channel gets this before m_usb_device and m_protocol are assigned; it is the
			// only entry in m_channels.
			m_PpgChannel = new PPGChannel(this);
			
			m_channels = new Channel[]
				{
					m_PpgChannel
				};
			m_usb_device = descriptor.OpenDevice(1);
			// The Protocol is built on the opened USB handle, so opening must come first.
			m_protocol = new Protocol(this, m_usb_device);
			m_protocol.DeviceDisconnected += new DeviceDisconnectedDelegate(m_protocol_DeviceDisconnected);
		}

		private void m_protocol_DeviceDisconnected()
		{
			// The null check covers the case where nobody has subscribed; subscribers receive this
			// device as the sender.
			if (disconnected != null)
			{
				disconnected(this);
			}
		}

		~Device()
		{
			// Close treats both values of disposing alike, so finalization runs the same teardown
			// as Dispose.
			Close(false);
		}

		public void Dispose()
		{
			this.Close(true);
			// Suppressing finalization after Close keeps the finalizer from running a second
			// teardown.
			GC.SuppressFinalize(this);
		}

		
		public string GetName()
		{
			return string.Format("{0}\\LanveMex 4.x (RB-18)", m_usb_descriptor.FileName);
		}
		#endregion construction and destruction
		#region open/close
		public void Close()
		{
			Close(true);
		}

		protected void Close(bool disposing)
		{
			lock (this)
			{
				// m_closed turns repeated Close calls into no-ops.
				if (!m_closed) 
				{
					if (m_protocol != null)
					{
						// The protocol is closed before the USB handle it was built on.
						m_protocol.Close();
						m_protocol = null;
					}

					if (m_usb_device != null)
					{
						m_usb_device.Close();
						m_usb_device = null;
					}
					m_closed = true;
				}
			}
		}

		public bool IsClosed()
		{
			return m_closed;
		}
		#endregion open/close

		public void Start()
		{
			lock (this) 
			{
				// The protocol is started before the Start command is sent, and stays started even
				// if the reply reports failure; only a successful reply sets m_bIsStarted.
				m_protocol.Start();

				Start	command	= new Start ();
				Reply	reply	= execute(command);
				if (((CommandReply)reply).IsSuccess())
				{
					m_bIsStarted = true;
				}
			}
		}

		public void Stop()
		{
			lock (this)
			{
				Stop	command	= new Stop ();
				Reply	reply	= execute(command);
				if (((CommandReply)reply).IsSuccess())
				{
					// The protocol is stopped only after a successful Stop reply; on failure it
					// keeps running and m_bIsStarted stays true.
					m_protocol.Stop();
					m_bIsStarted = false;
				}
			}
		}

		public string GetVersion()
		{
			GetVersionReply rep = (GetVersionReply)execute(new GetVersion());

			if(rep.IsSuccess() == false)
			{
				// A failed reply becomes a LogicException that carries the reply value.
				throw new LogicException(string.Format(StringsVerifier.ExceptionComment("bad version ({0})"), rep.GetValue()));
			}
			return (string)rep.GetValue();
		}

		public string GetDescription()
		{
			return strings.description;
		}

		#region functions
		public IChannel[]	GetChannels	()
		{
			lock(this)
			{
				return m_channels;
			}
		}
	
		public IChannel[] EnumerateChannels()
		{ 
			return GetChannels(); 
		}	

		public IFunction[] GetFunctions (System.Type functionType)
		{
			// The result is empty whatever type is asked for.
			IFunction[] functions = new IFunction[]{};
			return functions;
		}

		public ICommandDescriptor[] GetCommandSet()
		{
			return new ICommandDescriptor[]
				{
					new GetVersion(),
					new Start(),
					new Stop(),
					new GetPwmValue()
				};
		}
		
		public ICommandDescriptor GetCommandDescriptor (string name)
		{
			throw new System.NotSupportedException (StringsVerifier.ExceptionComment("GetCommandDescriptor unsupported"));
		}
		#endregion functions

		public string getPortName ()
		{
			return m_usb_descriptor.FileName;
		}

		#region devices resources
		public virtual ResourceDescriptor[]	GetResources ()
		{
			string device_usb = m_usb_descriptor.FileName;
			ResourceDescriptor[] res = new ResourceDescriptor[]
				{
					new ResourceDescriptor(
							string.Format(strings.usb_port_resource_template,
							              device_usb))
				};
			// The display name comes from the template; the native name is the raw port file name.
			res[0].SetNativeName(m_usb_descriptor.FileName);
			return res;
		}
		#endregion

		#region protocol methods
		/// <summary>
		/// Every attempt counts toward command.Retries: with Retries = 3, the first and second
		/// timeouts give retries 1 and 2, which are below 3, so the loop repeats; the third gives 3
		/// and rethrows. A Retries of 0 or 1 allows one attempt. Other exceptions propagate at
		/// once, and execute takes no lock itself.
		/// </summary>
		public IReply	execute	(Command command)
		{
			int retries = 0;
			while(true)
			{
				try
				{
					log.DebugFormat(StringsVerifier.LoggedDebugString("executing command: {0}"), command.GetType().Name);
					IReply ret = m_protocol.SendCommand(command);
					log.DebugFormat(StringsVerifier.LoggedDebugString("result: {0}"),((CommandReply)ret).IsSuccess().ToString());
					return ret;
				}
				catch (TimeoutExpiredException e)
				{
					if ((++retries) < command.Retries)
					{
						log.Warn(string.Format(StringsVerifier.LoggedString("Timeout on retry #{0}. Still trying."), retries), e);
						continue;
					}
					log.Warn(StringsVerifier.LoggedString("All retries timed out."), e);
					// throw; rethrows the last timeout with its original stack trace.
					throw;
				}
			}
		}
		#endregion protocol methods

		#region PPG processing properties
		internal Channel GetPpgChannel ()
		{
			return m_PpgChannel;
		}
		#endregion PPG processing properties
	}
}

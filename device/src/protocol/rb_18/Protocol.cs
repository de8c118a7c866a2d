using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using log4net;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.rb_18;
using USB = ICSharpCode.USBlib;

namespace TorreNia.LanveMex.device.protocol.rb_18
{
	/// <summary>
	/// USB protocol of the RB-18/RB-20 sensors, over bulk endpoints of the physiological interface:
	///   host -> sensor   SYN code ENQ                                (code: BM_COMMAND)
	///   sensor -> host   SYN code ACK|NAK n payload[n]              (reply to the command)
	///                    SYN START SYN n sample[n] (16 bit, LE)     (block of the pulse wave, between START and STOP)
	/// A reader thread takes the replies and queues the sample blocks while started; a second thread hands them to
	/// the PPG channel, so a listener that waits for the UI thread never holds up a reply. When the bus reports the
	/// device gone the reader raises DeviceDisconnected.
	/// </summary>
	internal class Protocol
	{
		internal const int REPLY_TIMEOUT_MS = 500;
		private const int EP_OUT = 0x02;
		private const int EP_IN = 0x81;
		private const int READ_TIMEOUT_MS = 100;

		private static readonly ILog log = LogManager.GetLogger(typeof(Protocol));

		private readonly Channel m_channel;
		private readonly USB.Device m_usb;
		private readonly Thread m_reader;
		private readonly Thread m_delivery;
		private readonly BlockingCollection<int[]> m_blocks = new BlockingCollection<int[]>();
		private readonly List<byte> m_received = new List<byte>();
		private readonly object m_commandLock = new object();
		private readonly ManualResetEvent m_replied = new ManualResetEvent(false);
		private volatile bool m_closed;
		private volatile bool m_streaming;
		private volatile int m_pendingCode = -1;
		private bool m_replySuccess;
		private byte[] m_replyData;

		public event DeviceDisconnectedDelegate DeviceDisconnected;

		public Protocol(Device device, USB.Device usb)
			: this(device.GetPpgChannel(), usb)
		{
		}

		public Protocol(Channel channel, USB.Device usb)
		{
			m_channel = channel;
			m_usb = usb;
			m_usb.Timeout = READ_TIMEOUT_MS;
			m_reader = new Thread(ReadLoop);
			m_reader.IsBackground = true;
			m_reader.Name = "device protocol reader";
			m_reader.Start();
			m_delivery = new Thread(DeliverBlocks);
			m_delivery.IsBackground = true;
			m_delivery.Name = "device data delivery";
			m_delivery.Start();
		}

		public void Start()
		{
			m_channel.Reset();
			m_streaming = true;
		}

		public void Stop()
		{
			m_streaming = false;
		}

		public void Close()
		{
			m_closed = true;
			if (Thread.CurrentThread != m_reader && Thread.CurrentThread != m_delivery)
			{
				m_reader.Join(READ_TIMEOUT_MS * 10);
				m_delivery.Join(READ_TIMEOUT_MS * 10);
			}
		}

		/// <summary>
		/// Sends the command and waits for its reply; throws TimeoutExpiredException when none comes in time.
		/// </summary>
		public IReply SendCommand(Command command)
		{
			lock (m_commandLock)
			{
				m_replied.Reset();
				m_pendingCode = command.GetCode();
				try
				{
					m_usb.BulkWrite(EP_OUT, new byte[] { (byte)symbols.SYN, command.GetCode(), (byte)symbols.ENQ });
				}
				catch (USB.UsbException e)
				{
					m_pendingCode = -1;
					throw new ProtocolException(e.Message, e);
				}
				if (!m_replied.WaitOne(REPLY_TIMEOUT_MS))
				{
					m_pendingCode = -1;
					throw new TimeoutExpiredException(string.Format("No reply to command {0}", command.GetName()));
				}
				return command.MakeReply(m_replySuccess, m_replyData);
			}
		}

		private void ReadLoop()
		{
			byte[] buffer = new byte[512];
			try
			{
				while (!m_closed)
				{
					int count;
					try
					{
						count = m_usb.BulkRead(EP_IN, buffer);
					}
					catch (USB.UsbException e)
					{
						if (!m_closed)
						{
							log.Warn("Device disconnected", e);
							DeviceDisconnectedDelegate disconnected = DeviceDisconnected;
							try
							{
								if (disconnected != null)
								{
									disconnected();
								}
							}
							catch (Exception x)
							{
								log.Error(x);
							}
						}
						return;
					}
					for (int i = 0; i < count; i++)
					{
						m_received.Add(buffer[i]);
					}
					ParseFrames();
				}
			}
			finally
			{
				m_blocks.CompleteAdding();
			}
		}

		private void DeliverBlocks()
		{
			foreach (int[] block in m_blocks.GetConsumingEnumerable())
			{
				m_channel.PutData(block);
			}
		}

		private void ParseFrames()
		{
			while (m_received.Count >= 4)
			{
				if (m_received[0] != (byte)symbols.SYN)
				{
					log.Warn(new BadFormatException("Frame does not begin with SYN; byte skipped"));
					m_received.RemoveAt(0);
					continue;
				}
				bool samples = m_received[2] == (byte)symbols.SYN;
				int length = 4 + m_received[3] * (samples ? 2 : 1);
				if (m_received.Count < length)
				{
					return;
				}
				byte[] frame = m_received.GetRange(0, length).ToArray();
				m_received.RemoveRange(0, length);

				if (samples)
				{
					if (m_streaming)
					{
						int[] block = new int[frame[3]];
						for (int i = 0; i < block.Length; i++)
						{
							block[i] = frame[4 + 2 * i] | (frame[5 + 2 * i] << 8);
						}
						m_blocks.Add(block);
					}
				}
				else if (frame[1] == m_pendingCode)
				{
					m_replySuccess = frame[2] == (byte)symbols.ACK;
					m_replyData = new byte[frame[3]];
					Array.Copy(frame, 4, m_replyData, 0, m_replyData.Length);
					m_pendingCode = -1;
					m_replied.Set();
				}
				else
				{
					log.WarnFormat("Unexpected reply to command 0x{0:X2}", frame[1]);
				}
			}
		}
	}
}

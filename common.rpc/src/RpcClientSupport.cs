/*
 * Creates client proxies for remote servants and reuses one TCP connection per host and port.
 * CreateProxy looks up a cached transport under the table lock. When none is running, it connects
 * a fresh IPv4 socket outside the lock, then rechecks the table so only one running transport is
 * kept per key. CloseAllTransports closes every cached socket and stops its transport.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;

using log4net;

namespace TorreNia.LanveMex.common.rpc
{
	public class RpcClientSupport
	{
		/// <summary>
		/// Pairs a connected socket with the transport that reads and writes on it.
		/// </summary>
		internal class TransportInfo
		{
			public Socket m_socket;
			public IRpcTransport m_transport;

			public TransportInfo()
			{
				m_socket = null;
				m_transport = null;
			}

			public TransportInfo(Socket socket, IRpcTransport transport)
			{
				m_socket = socket;
				m_transport = transport;
			}
		}
		/// <summary>
		/// Cached transports keyed by "host:port", e.g. "srv1:10000".
		/// </summary>
		private static Hashtable m_transports = new Hashtable();
		private static ILog log = LogManager.GetLogger(typeof (RpcClientSupport));

		/// <summary>
		/// If closing or stopping any entry throws, the error is logged and the table is left
		/// uncleared.
		/// </summary>
		public static void CloseAllTransports()
		{
			lock (m_transports.SyncRoot)
			{
				try
				{
					foreach (TransportInfo ti in m_transports.Values)
					{
						ti.m_socket.Close();
						ti.m_transport.Stop();
					}
					m_transports.Clear();
				}
				catch (Exception ex)
				{
					log.Error(ex);
				}
			}
		}

        public static object CreateProxy(string host, int port, object reference, Type type)
		{
			TransportInfo ti = null;
			lock (m_transports.SyncRoot)
			{
				ti = (TransportInfo) m_transports[host + ":" + port];
			}
			// A cached transport whose reader has ended (IsRunning false) is replaced rather than
			// reused.
			if (ti == null || !ti.m_transport.IsRunning())
			{
				ti = new TransportInfo();
				ti.m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				IPAddress ip = RpcHelper.FindFirstIPv4Address(host);
				IPEndPoint ep = new IPEndPoint(ip, port);
				ti.m_socket.Connect(ep);
				ti.m_transport = RpcTransportFactory.createClientTransport(ti.m_socket);

				// Another thread may have connected the same key meanwhile; if its transport is
				// running, that one is kept, this new transport is stopped, and the proxy uses the
				// cached one.
				lock (m_transports.SyncRoot)
				{
					TransportInfo tmp = (TransportInfo) m_transports[host + ":" + port];
					if (tmp == null || !tmp.m_transport.IsRunning())
					{
						m_transports[host + ":" + port] = ti;
					}
					else
					{
						ti.m_transport.Stop();
						ti = tmp;
					}
				}
			}
			return new RpcClientProxy(ti.m_transport, reference, type).GetTransparentProxy();
		}
	}
}

/*
 * A listening TCP server for RPC that binds the given address and accepts connections on a
 * dedicated thread. Each connection is wrapped in a server transport whose reader starts at once.
 * The accept loop prunes dead transports before adding each new one. Stop closes the listener and
 * aborts the accept thread, whose exception handlers then close every socket and stop every
 * transport; the order of use is construct, Start, then Stop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;

using log4net;

namespace TorreNia.LanveMex.common.rpc
{
	public class RpcServer
	{
		internal class TransportInfo
		{
			public Socket m_socket;
			public IRpcTransport m_transport;

			public TransportInfo(Socket socket, IRpcTransport transport)
			{
				m_socket = socket;
				m_transport = transport;
			}
		}

		private static ILog log = LogManager.GetLogger(typeof(RpcServer));
		private Socket m_serverSocket;
		private Thread m_serverThread;
		/// <summary>
		/// Accepted connections; once Start has run, only the accept thread touches this list.
		/// </summary>
		private ArrayList m_transports;
		private bool m_stopped;

		public RpcServer(IPAddress host_address, int port)
		{
			Init(new IPEndPoint(host_address, port));
		}

        /// <summary>
        /// Adds a folder to the application domain's private probing path so servant assemblies
        /// placed there can be resolved.
        /// </summary>
        public void AddAssemblyFolder(string path)
        {
            AppDomain.CurrentDomain.AppendPrivatePath(path);
        }

		public RpcServer(string host, int port)
		{
			IPAddress addr = RpcHelper.FindFirstIPv4Address(host);
			Init(new IPEndPoint(addr, port));
		}

		/// <summary>
		/// Binds and listens with a backlog of 15 pending connections but does not accept yet; the
		/// thread is created here and started by Start. The logger is replaced with one named after
		/// the endpoint.
		/// </summary>
		private void Init(IPEndPoint ep_host)
		{
			m_transports = new ArrayList();
			m_serverSocket = new Socket(ep_host.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			m_serverSocket.Bind(ep_host);
			m_serverSocket.Listen(15);

			m_serverThread = new Thread(new ThreadStart(Server));
			log = LogManager.GetLogger(string.Format("{0} at {1}:{2}", typeof(RpcServer), ep_host.Address.ToString(), ep_host.Port));
		}

		/// <summary>
		/// Throws InvalidOperationException when m_stopped is set; otherwise starts the accept
		/// thread.
		/// </summary>
		public void Start()
		{
			if(!m_stopped)
			{
				m_serverThread.Start();
			}
			else
				throw new InvalidOperationException("Server stopped");
		}

		/// <summary>
		/// Closing the socket first makes a blocked Accept throw. The abort then ends the thread,
		/// and Join waits for its handlers to stop all transports.
		/// </summary>
		public void Stop()
		{
			m_serverSocket.Close();
			m_serverThread.Abort();
			m_serverThread.Join();
		}

		public void Server()
		{
			try
			{
				while (true)
				{
					Socket socket = m_serverSocket.Accept();
					CleanUp();
					m_transports.Add(new TransportInfo(socket, RpcTransportFactory.createServerTransport(socket)));
				}
			}
			catch (ThreadAbortException thread_abort_ex)
			{
				log.Error(thread_abort_ex);
				StopTransports();
			}
			catch(Exception ex)
			{
				log.Error(ex);
				StopTransports();
			}
		}

		private void StopTransports()
		{
			foreach (TransportInfo ti in m_transports)
			{
				ti.m_socket.Close();
				ti.m_transport.Stop();
			}
		}

		/// <summary>
		/// Forces a full collection, then stops and removes every transport that is no longer
		/// running. The enumerator is recreated after each removal because an ArrayList enumerator
		/// fails once the list changes. For [A running, B stopped, C stopped], it removes B,
		/// restarts, passes A, removes C, restarts, and passes A again.
		/// </summary>
		private void CleanUp()
		{
			GC.Collect(GC.MaxGeneration);
			IEnumerator m_transports_enum = m_transports.GetEnumerator();
			while (m_transports_enum.MoveNext())
			{
				TransportInfo ti_tmp = (TransportInfo)m_transports_enum.Current;
				if (!ti_tmp.m_transport.IsRunning())
				{
					ti_tmp.m_transport.Stop();
					m_transports.Remove(ti_tmp);
					m_transports_enum = m_transports.GetEnumerator();
				}
			}
		}

		#region Overrides of Object

		public override string ToString()
		{
			return m_serverSocket.LocalEndPoint.ToString();
		}

		#endregion
	}
}

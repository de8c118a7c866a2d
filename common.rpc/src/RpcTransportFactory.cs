/*
 * Builds RPC transports over a connected socket; the server and client variants are identical,
 * each wrapping the socket in one NetworkStream used for both reading and writing.
 */
using System.Net.Sockets;

namespace TorreNia.LanveMex.common.rpc
{
	public class RpcTransportFactory
	{
		public static IRpcTransport createServerTransport(Socket socket)
		{
			NetworkStream netStream = new NetworkStream(socket);
			return new RpcTransport(netStream, netStream);
		}

		public static IRpcTransport createClientTransport(Socket socket)
		{
			NetworkStream netStream = new NetworkStream(socket);
			return new RpcTransport(netStream, netStream);
		}
	}
}

using System;

namespace TorreNia.LanveMex.common.rpc
{
	// Serializable: under Mono an exception thrown through a transparent proxy (RpcClientProxy) is serialized.
	[Serializable]
	public class RpcException : Exception
	{
		public RpcException() : base()
		{
		}

		public RpcException(string msg) : base(msg)
		{
		}

		public RpcException(string msg, Exception ex) : base(msg, ex)
		{
		}

		public RpcException(Exception ex) : base("", ex)
		{
		}
	}
}

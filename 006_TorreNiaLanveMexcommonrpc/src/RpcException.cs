using System;

namespace TorreNia.LanveMex.common.rpc
{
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

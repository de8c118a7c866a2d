/*
 * An IOException that carries the sequence number of the RPC call it belongs to, so the reader can
 * answer that call with an error.
 */
using System;
using System.IO;

namespace TorreNia.LanveMex.common.rpc
{
	public class RpcMethodIOException : IOException
	{
		private long m_seqNum;

		public RpcMethodIOException(string msg, long seqNum) : base(msg)
		{
			m_seqNum = seqNum;
		}

		public RpcMethodIOException(Exception cause, long seqNum) : base("", cause)
		{
			m_seqNum = seqNum;
		}

		public long GetSequenceNumber()
		{
			return m_seqNum;
		}

		/// <summary>
		/// Returns the innermost exception of the chain, or this exception itself when it has no
		/// inner one.
		/// </summary>
		public Exception GetCause()
		{
			return GetBaseException();
		}
	}
}

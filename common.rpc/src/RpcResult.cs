/*
 * Pairs a call's return value or exception with the sequence number of the RpcMethod it answers.
 * RpcClientProxy unwraps it after waiting.
 */
using TorreNia.LanveMex.common.io;

namespace TorreNia.LanveMex.common.rpc {
	public class RpcResult
		: ISerializable {

		public RpcResult() {}

		public RpcResult(object result, RpcMethod method) {
			m_result = result;
			m_sequenceNumber = method.GetSequenceNumber();
		}

		/// <summary>
		/// Builds a result when only the sequence number is known, not the RpcMethod itself.
		/// </summary>
		public RpcResult(object result, long sequenceNumber) {
			m_result = result;
			m_sequenceNumber = sequenceNumber;
		}

		/// <stereotype>getter</stereotype>
		public long GetSequenceNumber() {
			return m_sequenceNumber;
		}

		/// <stereotype>getter</stereotype>
		public object GetResult() {
			return m_result;
		}
		
		private object m_result;
		private long m_sequenceNumber;
	}
}

/*
 * Shared IRpcOneWay instance. RpcMethod treats calls whose return type is IRpcOneWay as one-way.
 */
using System;
using TorreNia.LanveMex.common.io;

namespace TorreNia.LanveMex.common.rpc {

	/// <stereotype>singleton</stereotype>
	public class RpcOneWay
		: IRpcOneWay, ISerializable {
		public RpcOneWay() {}

		[NonSerialized] public static IRpcOneWay m_result = new RpcOneWay();
	}
}

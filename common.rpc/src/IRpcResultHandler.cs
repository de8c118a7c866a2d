/*
 * Callback interface that RpcClientProxy implements; it is told when an RpcMethod's result is
 * ready.
 */
namespace TorreNia.LanveMex.common.rpc {
	public interface IRpcResultHandler {
		void OnRpcResult(RpcMethod method);
	}
}

/*
 * Transport contract: it sends an RpcMethod for invocation, reports whether it is running, and can
 * be stopped.
 */
namespace TorreNia.LanveMex.common.rpc
{
	public interface IRpcTransport
	{

		void Stop();

		void InvokeMethod(RpcMethod method);

		bool IsRunning();
	}
}

/*
 * Runs incoming RPC requests on the thread pool and writes their results back through the
 * transport that received them.
 */
using System;
using System.Threading;

using log4net;

namespace TorreNia.LanveMex.common.rpc
{
	public class RpcInvoker
	{
        [NonSerialized]
		private ILog log = LogManager.GetLogger(typeof(RpcInvoker));

		public RpcInvoker()
		{
		}

		public void Close()
		{
		}

		/// <summary>
		/// A one-way call is acknowledged at once with RpcOneWay.m_result, before it runs, and its
		/// own return value is later dropped. If the pool refuses the work item, an
		/// RpcMethodIOException carrying the method's sequence number is written as the result
		/// instead.
		/// </summary>
		public void Invoke(RpcMethod method, RpcTransport transport)
		{
			if (method.IsOneWay() && transport.IsRunning())
			{
				transport.Write(new RpcResult(RpcOneWay.m_result, method));
			}
			if (!ThreadPool.QueueUserWorkItem(new WaitCallback(TaskThread), new RpcTask(method, transport)))
			{
				log.Error("Unable to queue ThreadPool request.");
				transport.Write(new RpcResult(new RpcMethodIOException(
				    "Unable to queue ThreadPool request.", method.GetSequenceNumber()), method));
			}
		}

		private static void TaskThread(Object state)
		{
			((RpcTask) state).Process();
		}

		//Facilitates invoking RpcTransport methods.
		internal class RpcTask
		{
			private RpcMethod m_method;
			private RpcTransport m_transport;

			public RpcTask(RpcMethod method, RpcTransport transport)
			{
				m_method = method;
				m_transport = transport;
			}

			/// <summary>
			/// Skips the call entirely if the transport stopped while the task waited in the queue.
			/// </summary>
			public void Process()
			{
				if (m_transport.IsRunning())
				{
					if (m_method.IsOneWay())
					{
						m_method.Invoke();
					}
					else
					{
						m_transport.Write(m_method.Invoke());
					}
				}
			}
		}
	}
}

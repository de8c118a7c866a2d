/*
 * Client-side RPC proxy: a RealProxy whose transparent proxy turns each interface call into an
 * RpcMethod, hands it to the transport, and blocks until a result arrives. Invoke resolves the
 * target MethodInfo, replaces proxy arguments with RpcReference values, then waits on the
 * RpcMethod's own monitor. OnRpcResult pulses that same monitor to wake the waiting thread.
 * Returned exceptions are rethrown as RpcException. Returned RpcReference values, or arrays of
 * them, become new proxies that share this transport.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace TorreNia.LanveMex.common.rpc
{
	public class RpcClientProxy : RealProxy, IRpcResultHandler
	{
		/// <summary>
		/// Opaque reference to the remote object. It is sent with every call and handed out when
		/// this proxy is itself passed as an argument.
		/// </summary>
		private object m_objectReference;
		private IRpcTransport m_transport;

		/**
		*	Constructor.
		**/
		public RpcClientProxy(IRpcTransport transport, object objectReference, Type type) : base(type)
		{
			m_objectReference = objectReference;
			m_transport = transport;
		}

		public object GetObjectReference()
		{
			return m_objectReference;
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage methodMessage = (IMethodCallMessage)msg;
			// A GetType call with no arguments is answered locally. Every other call goes remote.
			ReturnMessage returnMessage = processMethod(methodMessage);
			if (returnMessage != null)
				return returnMessage;

			Type thisType = GetProxiedType();
			Type[] argsTypes = queryTypes(methodMessage.Args);
			ParameterInfo[] parameters = methodMessage.MethodBase.GetParameters();
			// A null argument has no runtime type, so its declared parameter type is used instead.
			// For example, Foo(null, 3) against Foo(string, int) gives {String, Int32}, and
			// GetMethod can still pick the overload.
			for (int i = 0; i < argsTypes.Length; i++)
			{
				if (argsTypes[i] == null)
					argsTypes[i] = parameters[i].ParameterType;
			}
			object[] args = processArgs(methodMessage.Args, argsTypes);
			MethodInfo methodInfo = thisType.GetMethod(methodMessage.MethodName, argsTypes);

			RpcMethod method = new RpcMethod(m_objectReference, methodInfo, args, this);
			// Invoke method [remote in RpcServer]
			m_transport.InvokeMethod(method);

			// Wait for method return value
			object result = null;
			try
			{
				// The loop checks the result again while holding the monitor. A result set before
				// this thread waits is seen at once, and a wake-up without a result goes back to
				// waiting. SetResult locks the same object.
				System.Threading.Monitor.Enter(method);
				while (method.GetResult() == null)
				{
					System.Threading.Monitor.Wait(method);
				}
				result = method.GetResult().GetResult();
			}
			finally
			{
				System.Threading.Monitor.Exit(method);
			}

			// Exception results are rethrown even for void methods. For non-void methods, a plain
			// value goes through processResult.
			if (result is Exception || !typeof(void).Equals(methodInfo.ReturnType))
			{
				// Check for exception
				if (result != null)
				{
					Type resultType = result.GetType();
					if (typeof(RpcException).IsInstanceOfType(result))
					{
						log.Warn("Invoke", (RpcException)result);
						// Non-RPC exceptions are wrapped below, so every exception result reaches
						// the caller as an RpcException.
						throw (RpcException)result;
					}
					else if (typeof(Exception).IsInstanceOfType(result))
					{
						log.Warn("Invoke", (Exception)result);
						throw new RpcException("caused by: " + ((Exception)result).Message, (Exception)result);
					}
					else
					{
						result = processResult(result, resultType, methodInfo.ReturnType);
					}
				}
			}

			return new ReturnMessage(result, null, 0, methodMessage.LogicalCallContext, methodMessage);
		}

		#region RESULT HANDLER

		/// <summary>
		/// Wakes the thread blocked in Invoke for this method. The result must already be set,
		/// because the waiting loop sleeps again while GetResult is null.
		/// </summary>
		public void OnRpcResult(RpcMethod method)
		{
			try
			{
				System.Threading.Monitor.Enter(method);
				System.Threading.Monitor.Pulse(method);
			}
			finally
			{
				System.Threading.Monitor.Exit(method);
			}
		}

		#endregion

		private bool isImplementOfInterface(Type type, Type interfaceType)
		{
			Type[] types = type.GetInterfaces();
			if (types != null)
			{
				for (int i = 0; i < types.Length; i++)
				{
					if (types[i].Equals(interfaceType))
						return true;
				}
			}

			return false;
		}

		private Type[] queryTypes(object[] args)
		{
			// Query target's argument types
			int count = (args == null ? 0 : args.Length);
			Type[] types = new Type[count];
			for (int i = 0; i < types.Length; i++)
				types[i] = (args[i] == null ? null : args[i].GetType());

			return types;
		}

		private ReturnMessage processMethod(IMethodCallMessage methodMessage)
		{
			string name = methodMessage.MethodName;
			object[] args = methodMessage.Args;

			// Handle process methods localy
			if (args.Length == 0 &&
				name.CompareTo("GetType") == 0
				)
			{
				return new ReturnMessage(GetProxiedType(), null, 0, methodMessage.LogicalCallContext, methodMessage);
			}

			// Return null if the target method isn't a process method
			return null;
		}

		private object[] processArgs(object[] args, Type[] argsTypes)
		{
			object[] newArgs = new object[args.Length];
			for (int i = 0; i < newArgs.Length; i++)
			{
				// The cast expects the transparent proxy to be backed by an RpcClientProxy. It is
				// replaced by an RpcReference carrying its object reference and type, so the
				// server side can map it back to a servant.
				if (System.Runtime.Remoting.RemotingServices.IsTransparentProxy(args[i]))
				{
					// Get remote object reference
					RpcClientProxy proxy = (RpcClientProxy)System.Runtime.Remoting.RemotingServices.GetRealProxy(args[i]);
					newArgs[i] = new RpcReference(proxy.GetObjectReference(), argsTypes[i]);
				}
				else
				{
					newArgs[i] = args[i];
				}
			}

			return newArgs;
		}

		private object processResult(object result, Type type, Type expectedType)
		{
			// An array of RpcReference is rebuilt as an array of the method's declared element
			// type, with each element a fresh proxy. Other arrays are returned unchanged.
			if (type.IsArray)
			{
				if (typeof(RpcReference).Equals(type.GetElementType()))
				{
					RpcReference[] list = (RpcReference[])result;
					Array newList = Array.CreateInstance(expectedType.GetElementType(), list.Length);
					for (int i = 0; i < list.Length; i++)
					{
						newList.SetValue(processResult(list[i], list[i].GetType(), m_transport), i);
					}
					result = newList;
				}
			}
			else
			{
				result = processResult(result, type, m_transport);
			}

			return result;
		}

		private object processResult(object result, Type type, IRpcTransport transport)
		{
			// Each RpcReference gets its own new proxy. The proxy is typed by the reference's
			// recorded type and uses the given transport.
			if (typeof(RpcReference).Equals(type))
				result = new RpcClientProxy(transport, ((RpcReference)result).GetObjectReference(), ((RpcReference)result).GetReferenceType()).GetTransparentProxy();

			return result;
		}
		
		[NonSerialized] private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}

/*
 * Represents one remote call: the target object reference, the method name, the arguments and a
 * sequence number, serialized between client and server. On the server, Invoke finds the servant
 * through ReferenceRepository, using the transport stored by onSend or onReceive as context. It
 * converts RpcReference arguments back to servants, calls the method by reflection, and wraps the
 * return value or thrown exception in an RpcResult. Servant-type results become RpcReference
 * values before they are returned. SetResult and GetResult lock the instance itself, which is the
 * monitor RpcClientProxy waits on.
 */
using System;
using System.Reflection;
using TorreNia.LanveMex.common.io;

namespace TorreNia.LanveMex.common.rpc {

	public class RpcMethod
		: IExternalizable, ISerializable 
	{	
		public RpcMethod() {
		}

		public RpcMethod(
			object objectReference,
			MethodInfo methodInfo,
			object[] args, 
			IRpcResultHandler handler
			) 
		{
			m_context = null;

			// Numbers come from a static counter shared by every instance in the process.
			// RpcResult carries the number back to tie a result to its call.
			__m_SequenceNumber = nextSequenceNumber();
			__m_ObjectReference = objectReference;
			__m_MethodReference = methodInfo.Name;
			// A call is one-way only when the declared return type is exactly IRpcOneWay.
			__m_OneWay = typeof(IRpcOneWay).Equals(methodInfo.ReturnType);
			m_handler = handler;
			m_Args = args;
		}

		/// <summary>
		/// Invoke the method.
		/// </summary>
		public RpcResult Invoke() {
			
            object returnValue; 
			try {
			
				// m_context is the transport stored by onSend or onReceive. It is null on a fresh
				// instance until one of them runs.
				object servant = ReferenceRepository.GetServant(__m_ObjectReference, m_context);
				// Without a servant, the type is looked up from the reference and the call runs
				// with a null target, which reflection accepts only for static methods.
				Type servantType = (servant != null ? servant.GetType() : ReferenceRepository.GetServantType(__m_ObjectReference));
				object[] args = processArgs(m_Args);
				Type[] argsTypes = queryTypes(args);
				// A null argument has no type, so the default binder picks the method that accepts it.
				if (Array.IndexOf(argsTypes, null) >= 0) {
					returnValue = servantType.InvokeMember(__m_MethodReference, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, servant, args);
				} else {
					// When every argument has a type, the overload is resolved from the runtime
					// types. For example, args (1, 2) give {Int32, Int32} and match sum(int, int).
					MethodInfo methodInfo = servantType.GetMethod(__m_MethodReference, argsTypes);

					returnValue = methodInfo.Invoke(servant, args);
				}
				if (returnValue != null) {
					returnValue = processResult(returnValue);
				}
            } catch (Exception exception) {
            	// Reflection wraps exceptions thrown by the target in TargetInvocationException,
            	// so the inner exception is taken instead. It becomes the result value, which
            	// RpcClientProxy rethrows.
            	Exception cause = (exception.InnerException != null ? exception.InnerException : exception);
            	log.Error(cause);
            	returnValue = cause;
            }

			return new RpcResult(returnValue, this);
		}

		/// <summary>
		/// Returns the sequence number.
		/// </summary>
		public long GetSequenceNumber() {
			return __m_SequenceNumber;
		}

		/// <summary>
		/// Set the result.
		/// </summary>
		public void SetResult(RpcResult result) {
			// Locks the instance, the same monitor RpcClientProxy waits on and pulses.
			lock(this) {
				m_result = result;
			}
		}

		/// <summary>
		/// Retrieve the result.
		/// </summary>
		public RpcResult GetResult() {
			lock(this) {
				return m_result;
			}
		}

		public IRpcResultHandler GetHandler() {
			return m_handler;
		}


		public bool IsOneWay() {
			return __m_OneWay;
		}

		#region ISERIALIZABLE ----------------------------------------------------------
		/// <summary>
		/// ReadObject must read in exactly this order: sequence number, object reference, method
		/// name, one-way flag, argument count, then each argument.
		/// </summary>
		public void WriteObject(IObjectOutput writer) {
			writer.WriteLong("__m_SequenceNumber", __m_SequenceNumber);
			writer.WriteObject(__m_ObjectReference);
			writer.WriteString("__m_MethodReference", __m_MethodReference);
			writer.WriteBoolean("__m_OneWay", __m_OneWay);

			// Write object arguments
			writer.WriteInt("m_args.Length", (m_Args != null ? m_Args.Length : 0));
			if (m_Args != null) {
				for (int index = 0; index < m_Args.Length; index++) {
					writer.WriteObject(m_Args[index]);
				}
			}
		}

		public void ReadObject(IObjectInput reader) {
			__m_SequenceNumber = reader.ReadLong("m_sequenceNumber");

			try {
				// Read referent of object
				__m_ObjectReference = reader.ReadObject();

				// Read method reference
				__m_MethodReference = reader.ReadString("m_methodReference");
				__m_OneWay = reader.ReadBoolean("m_oneWay");
				
				// Read object arguments
				int argsLength = reader.ReadInt("m_args.Length");
				if (0 < argsLength) {
					m_Args = new object[argsLength];
					for (int index = 0; index < m_Args.Length; index++) {
						m_Args[index] = reader.ReadObject();
					}
				}
			} catch (Exception e) {
				// A failure after the sequence number has been read is rethrown carrying that
				// number, so the error can be tied to a call.
				throw new RpcMethodIOException(e, __m_SequenceNumber);
			}
		}
		#endregion ISERIALIZABLE -------------------------------------------------------

		public void onSend(IRpcTransport transport) {
			m_context = transport;
		}

		public void onReceive(IRpcTransport transport) {
			m_context = transport;
		}

		#region utility methods
		private Type[] queryTypes(object[] args) {
			// Query target's argument types 
			int count = (args == null ? 0 : args.Length);
			Type[] types = new Type[count];
			for (int i = 0; i < types.Length; i++)
				types[i] = (args[i] == null ? null : args[i].GetType());
			
			return types;
		}

		private object[] processArgs(object[] args) {
			object[] newArgs = new object[args == null ? 0 : args.Length];
			for (int i = 0; i < newArgs.Length; i++) {
				if (typeof(RpcReference).IsInstanceOfType(args[i])) {
					// An RpcReference argument, which the client proxy produces for proxy
					// arguments, is replaced by the servant it names in this transport's context.
					newArgs[i] = ReferenceRepository.GetServant(((RpcReference)args[i]).GetObjectReference(), m_context);
				} else {
					newArgs[i] = args[i];
				}
			}

			return newArgs;
		}

		private object processResult(object result) {
			Type resultType = result.GetType();
			if (resultType.IsArray) {
				// If the result is an array...
				Type elementType = resultType.GetElementType();
				// Arrays whose element type implements IRpcable (checked first) or IServant become
				// RpcReference arrays. Other arrays pass through unchanged.
				if (isImplementOfInterface(elementType, typeof(IRpcable))) {
					// Create a array of "RpcReference".
					IRpcable[] array = (IRpcable[])result;
					Array newArray = Array.CreateInstance(typeof(RpcReference), array.Length);
					for (int i = 0; i < array.Length; i++) {
						newArray.SetValue(processResult(array[i], m_context), i);
					}
					
					result = newArray;
				} else if (isImplementOfInterface(elementType, typeof(IServant))) {
					// Create a array of "RpcReference".
					IServant[] array = (IServant[])result;
					Array newArray = Array.CreateInstance(typeof(RpcReference), array.Length);
					for (int i = 0; i < array.Length; i++) {
						newArray.SetValue(processResult(array[i], m_context), i);
					}
					
					result = newArray;
				}
			} else {
				// Check for IRpcable result
				result = processResult(result, m_context);
			}

			return result;
		}

		private object processResult(object result, object context) {
			// Check for object with reference object... Only "IRpcable" objects
			if (typeof(IRpcable).IsInstanceOfType(result) ||
				typeof(IServant).IsInstanceOfType(result)
				) 
			{
				// A servant already registered in this context keeps its reference. Otherwise a
				// new reference is created and registered, so later returns of the same object
				// reuse it.
				object objectReference = ReferenceRepository.GetReferenceByServant(result, context);
				if (objectReference == null) {
					// Create a new reference
					objectReference = ReferenceRepository.CreateReference(result);
					ReferenceRepository.AddServant(objectReference, result, context);
				}

				result = new RpcReference(objectReference, result.GetType());
			}

			return result;
		}

		private bool isImplementOfInterface(Type type, Type interfaceType) {
			Type[] types = type.GetInterfaces();
			if (types != null) {
				for (int i = 0; i < types.Length; i++) {
					if (types[i].Equals(interfaceType))
						return true;
				}
			}

			return false;
		}
		#endregion utility methods

		private static long nextSequenceNumber() {
			// Locking on the type keeps concurrent constructors from getting the same number. The
			// first call returns 1.
			lock(typeof(RpcMethod)) {
				return ++m_sequenceNumberCounter;
			}
		}

		protected log4net.ILog log {
			get { 
				if (__log == null) {
					String argsString = String.Empty;
					foreach (object arg in m_Args) {
						if (argsString.Length > 0)
							argsString += ", ";
						argsString += arg.ToString();
					}
					__log = log4net.LogManager.GetLogger(
						String.Format("{0} on {1}.{2}({3})", 
							typeof(RpcMethod).FullName,
							__m_ObjectReference,
							__m_MethodReference,
							argsString));
				}
				return __log; 
			}
		}
		[NonSerialized] private log4net.ILog __log = log4net.LogManager.GetLogger(typeof(RpcMethod));
		[NonSerialized] private static long m_sequenceNumberCounter = 0;
		private long __m_SequenceNumber;
		private object __m_ObjectReference;
		private string __m_MethodReference;
		private bool __m_OneWay;
		private object[] m_Args;
		[NonSerialized] private object m_context;
		[NonSerialized] private RpcResult m_result;
		[NonSerialized] private IRpcResultHandler m_handler;
	}
}

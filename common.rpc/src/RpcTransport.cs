/*
 * A full-duplex RPC channel over a pair of streams, used by both client and server. InvokeMethod
 * records each outgoing RpcMethod by sequence number before writing it. A dedicated reader thread
 * reads objects: it hands incoming RpcMethod requests to RpcInvoker and matches incoming RpcResult
 * replies to the recorded call, whose handler it notifies. Replies from invoked methods go back
 * through Write. When reading ends, by error or by Stop, every pending call is completed with an
 * RpcException and IsRunning becomes false; a read or write failure also drops servants registered
 * under this transport as context.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections;
using System.Reflection;

using log4net;

using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.common.serialization.attributes;

namespace TorreNia.LanveMex.common.rpc
{
	public class RpcTransport : IRpcTransport
	{
		[NonSerialized] private static ILog log = LogManager.GetLogger(typeof (RpcTransport));
		private RpcInvoker m_invoker;
		private IObjectInput m_objectInputStream;
		private IObjectOutput m_objectOutputStream;
		private bool m_isRunning;

		private Stream m_outputStream;
		private Stream m_inputStream;

		private Thread m_readerThread;

		/// <summary>
		/// Pending outgoing calls keyed by sequence number; each is removed when its result
		/// arrives, its send fails, or the reader ends.
		/// </summary>
		private Hashtable m_methods;

		public RpcTransport(Stream inputStream, Stream outputStream)
		{
			m_invoker = new RpcInvoker();
			m_methods = new Hashtable();
			
			m_outputStream = outputStream;
			m_inputStream = inputStream;
			
			// Both object streams get the surrogate registration before the reader thread starts
			// reading.
			m_objectOutputStream = ObjectStreamFactory.GetResumableObjectOutput(outputStream, SerializationMode.Default);
			m_objectInputStream = ObjectStreamFactory.GetResumableObjectInput(inputStream, SerializationMode.Default);
			AddExceptionSurrogates(m_objectInputStream);
			AddExceptionSurrogates(m_objectOutputStream);

			m_readerThread = new Thread(new ThreadStart(Reader));
			m_readerThread.Start();
			m_isRunning = true;
		}

		/// <summary>
		/// A stopped transport completes the call at once through its handler instead of writing.
		/// The method is recorded before writing so a fast reply can be matched. After a write
		/// IOException, the call is completed here only if RemoveMethod still finds it, so this
		/// path and the reader's ClearMethods cannot both notify the handler.
		/// </summary>
		public void InvokeMethod(RpcMethod method)
		{
			if (!IsRunning())
			{
				method.SetResult(new RpcResult(new RpcException("Transport is not running"), method));
				method.GetHandler().OnRpcResult(method);
				return;
			}

			method.onSend(this);
			AddMethod(method);
			try
			{
				WriteObject(method);
			}
			catch (IOException exc)
			{
				if (RemoveMethod(method.GetSequenceNumber()) != null)
				{
					method.SetResult(new RpcResult(new RpcException(exc), method));
					method.GetHandler().OnRpcResult(method);
				}
			}
		}

		/// <summary>
		/// Aborting the reader runs its abort handling, which fails all pending calls; Join waits
		/// for that to finish.
		/// </summary>
		public void Stop()
		{
			m_readerThread.Abort();
			m_readerThread.Join();
		}

		public bool IsRunning()
		{
			bool ret = false;
			lock (this)
			{
				ret = m_isRunning;
			}
			return ret;
		}

		/// <summary>
		/// Used for replies to incoming requests; a write IOException marks the transport failed
		/// and stops it instead of reaching the caller.
		/// </summary>
		public void Write(Object _object)
		{
			lock (m_objectOutputStream)
			{
				try
				{
					WriteObject(_object);
				}
				catch (IOException ioe)
				{
					log.Debug("Exception in Write operation", ioe);
					OnTransportFailure();
					Stop();
				}
			}
		}

		public void Reader()
		{
			try
			{
				try
				{
					while (true)
					{
						Object inputObject;
						try
						{
							m_objectInputStream.Reset();
							inputObject = m_objectInputStream.ReadObject();
						}
						catch (LogicException exc)
						{
							// A request that failed to deserialize but was partly read is answered
							// with an error result under its own sequence number, and reading
							// continues; any other failure ends the reader.
							Object loadedObject = exc.PartiallyLoadedObject;
							log.Error("error deserializing object: " + loadedObject, exc);

							if (loadedObject == null)
								throw;
							Type objClass = loadedObject.GetType();

							if (typeof(RpcMethod) == objClass)
							{
								// Сообщаем вызывающей стороне об ошибке десериализации запроса
								WriteObject(new RpcResult(exc, ((RpcMethod)loadedObject).GetSequenceNumber()));
								continue;
							}

							throw;
						}
						catch (RpcMethodIOException exc)
						{
							// The failing call's cause is sent back under its sequence number,
							// then the rethrow ends the reader.
							WriteObject(new RpcResult(exc.GetCause(), exc.GetSequenceNumber()));
							throw;
						}

						// Types are compared exactly, so subclasses of RpcMethod or RpcResult fall
						// through to the unknown-object branch.
						Type cls = inputObject.GetType();
						if (typeof(RpcMethod) == cls) // Если запрос.
						{
							RpcMethod method = ((RpcMethod) inputObject);
							method.onReceive(this);
							m_invoker.Invoke(method, this);
						}
						else if (typeof(RpcResult) == cls)
						{
							RpcResult result = ((RpcResult) inputObject);
							// Removing the call first means each call is completed at most once; a
							// result with no recorded call, such as one already failed by
							// ClearMethods, is only logged.
							RpcMethod method = RemoveMethod(result.GetSequenceNumber());
							if (method != null)
							{
								method.SetResult(result);
								method.GetHandler().OnRpcResult(method);
							}
							else
							{
								log.Error("Can not find method for this response - " + result);
							}
						}
						else
						{
							log.Error("Unknown rpc transport object - " + inputObject);
						}
					}
				}
				catch (Exception th)
				{
					// A ThreadAbortException from Stop also lands here first. The runtime
					// re-raises it at the end of this block, so the outer handler runs as well and
					// finds the table already empty.
					log.Error(th);
					ClearMethods(th);
					OnTransportFailure();
				}
			}
			catch (ThreadAbortException abortEx)
			{
				ClearMethods(abortEx);
			}
			finally
			{
				// Runs on every exit path, so IsRunning is false once the reader ends.
				SetRunning(false);
			}
		}

		private void SetRunning(bool running)
		{
			lock (this)
			{
				m_isRunning = running;
			}
		}

		private void AddMethod(RpcMethod method)
		{
			lock (m_methods.SyncRoot)
			{
				m_methods[method.GetSequenceNumber()] = method;
			}
		}

		private RpcMethod RemoveMethod(long sequenceNumber)
		{
			RpcMethod ret;
			
			lock (m_methods.SyncRoot)
			{
				ret = (RpcMethod) m_methods[sequenceNumber];
				m_methods.Remove(sequenceNumber);
			}
				
			return ret;
		}

		/// <summary>
		/// Serializes under the output stream lock so writes from pool threads, callers and the
		/// reader do not interleave. On IOException the transport is marked failed and the
		/// exception is rethrown.
		/// </summary>
		private void WriteObject(Object obj)
		{
			lock (m_objectOutputStream)
			{
				try
				{
					m_objectOutputStream.WriteObject(obj);
					m_objectOutputStream.Flush();
				}
				catch (IOException exc)
				{
					log.Error(exc);
					OnTransportFailure();
					throw;
				}
			}
		}

		/// <summary>
		/// Handlers are called while the table lock is held, each receiving an RpcException that
		/// wraps the cause.
		/// </summary>
		private void ClearMethods(Exception e)
		{
			lock (m_methods.SyncRoot)
			{
				ICollection methods = m_methods.Values;
				IEnumerator method_enum = methods.GetEnumerator();
				while (method_enum.MoveNext())
				{
					RpcMethod method = (RpcMethod) method_enum.Current;
					method.SetResult(new RpcResult(new RpcException(e), method));
					method.GetHandler().OnRpcResult(method);
				}
				m_methods.Clear();
			}
		}

		/// <summary>
		/// Актуально когда такой транспорт кэшируется в хэш-таблице.
		/// </summary>
		private void OnTransportFailure()
		{
			// Clearing the flag makes RpcClientSupport and RpcServer treat this transport as dead;
			// the transport object itself is the context key passed to ClearServants.
			SetRunning(false);
			ReferenceRepository.ClearServants(this);
		}

		/// <summary>
		/// Registered through SurrogateAttribute for TargetInvocationException; it returns one with
		/// a null message and null inner exception and ignores the type argument.
		/// </summary>
		[SurrogateAttribute(typeof(System.Reflection.TargetInvocationException))]
		public static object TargetInvocationExceptionSurrogateConstructor(Type type)
		{
			return new System.Reflection.TargetInvocationException(null, null);
		}

		/// <summary>
		/// Registers RpcTransport itself with the stream, since it is the class that declares the
		/// SurrogateAttribute method above.
		/// </summary>
		private void AddExceptionSurrogates(IObjectIO objectIO)
		{
			Type[] exceptionSurrogateClasses = { 
												   typeof(RpcTransport)
											   };
			foreach (Type exceptionClass in exceptionSurrogateClasses)
				objectIO.AddSurrogate(exceptionClass);
		}
	}
}

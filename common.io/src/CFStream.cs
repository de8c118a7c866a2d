/*
 * Wraps streams in object readers and writers that either hand values to a shared Serializer (the
 * CF streams) or write tagged primitives with BinaryWriter and BinaryReader (the Binary streams),
 * with ObjectStreamFactory choosing between them. The resumable variants frame each object as a
 * 4-byte length followed by a payload that a fresh CFObjectOutputStream serialized into memory.
 * The reader takes the length, blocks through BlockingInputStream until the whole payload has
 * arrived, then deserializes it from memory. Overriders, surrogates, binders and parsers
 * registered on a resumable stream are stored and replayed onto each per-object stream. Read
 * failures become BasicException subclasses that carry the partially restored graph.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using TorreNia.LanveMex.common.serialization;
using TorreNia.LanveMex.common.serialization.interfaces;
using TorreNia.LanveMex.common.serialization.attributes;
using TorreNia.LanveMex.common.serialization.exception;


namespace TorreNia.LanveMex.common.io
{
	#region ObjectStreams
	/// <summary>
	/// Common base of the CF object streams: holds the raw stream and a Serializer built for it,
	/// and passes seeking, length and position straight to the raw stream.
	/// </summary>
	internal abstract class CFStream : IDisposable
	{
		/// <summary>
		/// The constructor chooses the serializer's mode from its mode argument; this constant does
		/// not take part in that choice.
		/// </summary>
		protected const SerializationMode m_Mode = SerializationMode.SmallSize;
		protected Serializer m_Serializer;
		protected Stream m_Stream;
		
		/// <summary>
		/// Only Compact is passed through as is; every other mode value gets a SmallSize
		/// serializer. HashtableOverrider is registered here, so it is present before any overrider
		/// a caller adds afterwards.
		/// </summary>
		public CFStream(Stream stream, SerializationMode mode)
		{
			m_Stream = stream;

			if(mode == SerializationMode.Compact)
			{
				m_Serializer = new Serializer(SerializationMode.Compact);
			}
			else
			{
				m_Serializer = new Serializer(SerializationMode.SmallSize);
			}
			m_Serializer.AddOverrider(typeof(HashtableOverrider));
		}
		
		public virtual void AddOverrider(Type typeOverrider)
		{
			m_Serializer.AddOverrider(typeOverrider);
		}
		
		public virtual void AddSurrogate(Type typeSurrogate)
		{
			m_Serializer.AddSurrogate(typeSurrogate);
		}

		/// <summary>
		/// Returns false instead of throwing when no stream was supplied; Length, Seek and Position
		/// have no such guard and dereference m_Stream directly.
		/// </summary>
		public virtual bool CanSeek
		{
			get 
			{ 
				if(m_Stream == null)
				{
					return false;
				}
				return m_Stream.CanSeek;
			}
		}
		
		public virtual long Length
		{
			get { return m_Stream.Length; }
		}
		
		public virtual long Seek(long offset, SeekOrigin origin)
		{
			return m_Stream.Seek(offset, origin);
		}
		
		public virtual void SetLength(long value)
		{
			m_Stream.SetLength(value);
		}
		
		public virtual long Position
		{
			get { return m_Stream.Position; }
			set { m_Stream.Position = value; }
		}
		
		/// <summary>
		/// Closes the raw stream and also resets the serializer, each only if present; Dispose, by
		/// contrast, closes the stream only and does not reset the serializer.
		/// </summary>
		public virtual void Close()
		{
			if(m_Stream != null)
			{
				m_Stream.Close();
			}

			if(m_Serializer != null)
			{
				m_Serializer.Reset();
			}
		}
		
		
		#region IDisposable Members

		public virtual void Dispose()
		{
			m_Stream.Close();
		}

		#endregion
	}
	
	/// <summary>
	/// Writes objects and primitives through the Serializer straight onto the wrapped stream, with
	/// no framing, so the reader must consume values in the same order.
	/// </summary>
	internal class CFObjectOutputStream : CFStream, IObjectOutput
	{
		public CFObjectOutputStream(Stream stream, SerializationMode mode) : base(stream, mode)
		{}
		
		#region IObjectOutput Members
		/// <summary>
		/// The caller's io parser is wrapped in BasicStreamParser, because the serializer takes the
		/// serialization-layer parser type.
		/// </summary>
		public void AddStreamParser(IStreamParser parser)
		{
			m_Serializer.RegisterStreamParser(new BasicStreamParser(parser));
		}

		/// <summary>
		/// Any failure is rethrown as BasicException with no partial object attached, so callers
		/// catch a single exception type; the original failure stays reachable as the inner
		/// exception.
		/// </summary>
		public virtual void WriteObject(object obj)
		{
			try
			{
				m_Serializer.Serialize(m_Stream, obj);
			}
			catch(System.Exception innerException)
			{
				throw new BasicException(innerException, null);
			}
		}


		/// <summary>
		/// Besides flushing, clears the serializer cache, which FlushNoCacheReset leaves in place;
		/// CFObjectInputStream.Reset calls the same ResetCache on the reading side.
		/// </summary>
		public virtual void Flush()
		{
			if(m_Stream != null)
			{
				m_Stream.Flush();
			}
			m_Serializer.ResetCache();
		}


		public void FlushNoCacheReset()
		{
			if(m_Stream != null)
			{
				m_Stream.Flush();
			}
		}

		
		public override void Dispose()
		{
			base.Dispose();
		}
		#endregion


		#region IDataOutput Members
		/// <summary>
		/// Copies raw bytes to the stream, bypassing the serializer and any registered parser.
		/// </summary>
		public virtual void Write(byte [] buffer, int offset, int count)
		{
			m_Stream.Write(buffer, offset, count);
		}
		
		/// <summary>
		/// The name argument is ignored by every Write method here; each value goes through the
		/// serializer carrying its runtime type, and the matching Read on CFObjectInputStream
		/// unboxes it with a cast.
		/// </summary>
		public void WriteBoolean(string name, bool val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}

		public void WriteByte(string name, byte val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}

		public void WriteChar(string name, char val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}

		public void writeDecimal(string name, decimal val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}

		public void WriteInt(string name, int val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}

		public void WriteLong(string name, long val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}

		public void WriteFloat(string name, float val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}

		public void WriteDouble(string name, double val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}

		public void WriteShort(string name, short val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}
		
		public void WriteString(string name, string val)
		{
			m_Serializer.Serialize(m_Stream, val);
		}
		#endregion
	}
	
	/// <summary>
	/// Writes each object as a self-contained frame: a 4-byte length then the serialized bytes.
	/// Only WriteObject, Flush, Close and the registration methods work; the primitive writes and
	/// positioning throw NotSupportedException.
	/// </summary>
	internal class ResumableCFObjectOutputStream : IObjectOutput
	{
		private Stream m_Stream;
		private SerializationMode m_Mode;
		/// <summary>
		/// Registration lists are stored rather than applied, because a new serializer is created
		/// for every object and each one must receive the same setup.
		/// </summary>
		private System.Collections.ArrayList m_overriders = new ArrayList();
		private System.Collections.ArrayList m_surrogates = new ArrayList(10);
        private System.Collections.ArrayList m_parsers = new System.Collections.ArrayList();


		public ResumableCFObjectOutputStream(Stream stream, SerializationMode mode)
		{
			m_Mode = mode;
			m_Stream = stream;
		}


		#region IObjectOutput Members

		/// <summary>
		/// Serializes into a MemoryStream first so the length is known before anything reaches
		/// m_Stream. Example: a 300-byte payload goes out as the 4 bytes of 300 from BitConverter,
		/// then the 300 bytes. Because each call uses a new CFObjectOutputStream, no serializer
		/// cache carries over from one frame to the next.
		/// </summary>
		public void WriteObject(object obj)
		{
			MemoryStream memory = new MemoryStream(4096);

			CFObjectOutputStream bof = new CFObjectOutputStream(memory, m_Mode);
			AddOverridersAndStreamParsers(bof);
			bof.WriteObject(obj);

			// BitConverter uses the machine's byte order; ResumableCFObjectInputStream decodes
			// with BitConverter.ToInt32, so both ends must share that order.
			byte [] array = BitConverter.GetBytes((int)memory.Length);
			
			m_Stream.Write(array, 0, 4);


			memory.WriteTo(m_Stream);
		}

		/// <summary>
		/// Replays registrations in a fixed order (overriders, then surrogates, then parsers), each
		/// group in the order the entries were added.
		/// </summary>
		private void AddOverridersAndStreamParsers(CFObjectOutputStream objectOutputStream)
		{
			
			foreach(Type t in m_overriders)
			{
				objectOutputStream.AddOverrider(t);
			}
			foreach(Type t in m_surrogates)
			{
				objectOutputStream.AddSurrogate(t);
			}
			foreach(IStreamParser p in m_parsers)
			{
				objectOutputStream.AddStreamParser(p);
			}
		}


		public void AddOverrider(Type typeOverrider)
		{
			m_overriders.Add(typeOverrider);
		}

		public void AddSurrogate(Type typeSurrogate)
		{
			m_surrogates.Add(typeSurrogate);
		}

		#endregion

		#region IDataOutput Members
		public void Write(byte [] buffer, int offset, int count)
		{
			throw new System.NotSupportedException();
		}
		
		public bool CanSeek
		{
			get 
			{ 
				return false;
			}
		}
		
		public long Length
		{
			get { throw new System.NotSupportedException();}
		}
		
		public void SetLength(long value)
		{
			throw new System.NotSupportedException();
		}
		
		public long Position
		{
			get { throw new System.NotSupportedException();}
			set { throw new System.NotSupportedException();}
		}

		
		/// <summary>
		/// Flush and Close act on the target stream alone; no serializer outlives a WriteObject
		/// call, so there is no cache to reset.
		/// </summary>
		public void Flush()
		{
			m_Stream.Flush();
		}

		public void Close()
		{
			m_Stream.Close();
		}

		public void AddStreamParser(IStreamParser parser)
		{
			m_parsers.Add(parser);
		}

		public void WriteBoolean(string name, bool val)
		{
			throw new System.NotSupportedException();
		}

		public void WriteByte(string name, byte val)
		{
			throw new System.NotSupportedException();
		}

		public void WriteShort(string name, short val)
		{
			throw new System.NotSupportedException();
		}

		public void WriteChar(string name, char val)
		{
			throw new System.NotSupportedException();
		}

		public void WriteInt(string name, int val)
		{
			throw new System.NotSupportedException();
		}

		public void WriteLong(string name, long val)
		{
			throw new System.NotSupportedException();
		}

		public void WriteFloat(string name, float val)
		{
			throw new System.NotSupportedException();
		}

		public void WriteDouble(string name, double val)
		{
			throw new System.NotSupportedException();
		}

		public void WriteString(string name, string s)
		{
			throw new System.NotSupportedException();
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			m_Stream.Close();
		}

		#endregion
	}
	
	/// <summary>
	/// Reads values through the Serializer from the wrapped stream and turns deserialization
	/// failures into BasicException subclasses.
	/// </summary>
	internal class CFObjectInputStream : CFStream, IObjectInput
	{
		public CFObjectInputStream(Stream stream, SerializationMode mode) : base(stream, mode)
		{}

		#region IObjectInput Members
		public virtual void AddStreamParser(IStreamParser parser)
		{
			m_Serializer.RegisterStreamParser(new BasicStreamParser(parser));
		}


		/// <summary>
		/// Failures are sorted by type: a missing type or assembly becomes LogicException, any
		/// IOException (which includes EndOfStreamException) becomes StreamFailureException, and
		/// everything else becomes BasicException. All three carry the serializer's
		/// PartiallyRestoredGraph.
		/// </summary>
		public virtual object ReadObject()
		{
			try
			{
				return m_Serializer.Deserialize(m_Stream);
			}
			catch (Exception exc)
			{
				if ((exc is TypeNotFoundException) || (exc is AssemblyNotFoundException))
				{
					throw new LogicException(exc, m_Serializer.PartiallyRestoredGraph);
				}

				if (exc is IOException)
				{
					throw new StreamFailureException(exc, m_Serializer.PartiallyRestoredGraph);
				}

				throw new BasicException(exc, m_Serializer.PartiallyRestoredGraph);
			}
		}


		public override void Dispose()
		{
			base.Dispose();
		}
		
		public virtual void Reset()
		{
			m_Serializer.ResetCache();
		}
		#endregion

		#region IDataInput Members
		public virtual int Read(byte [] buffer, int offset, int count)
		{
			return m_Stream.Read(buffer, offset, count);
		}
		
		/// <summary>
		/// The result is unboxed with a cast, which needs the exact stored type: a value written
		/// with WriteShort and read with ReadInt throws InvalidCastException.
		/// </summary>
		public virtual bool ReadBoolean(string name)
		{
			return (bool) m_Serializer.Deserialize(m_Stream);
		}
		
		public virtual byte ReadByte(string name)
		{
			return (byte) m_Serializer.Deserialize(m_Stream);
		}
		
		public virtual char ReadChar(string name)
		{
			return (char) m_Serializer.Deserialize(m_Stream);
		}

		public virtual decimal ReadDecimal(string name)
		{
			return (decimal) m_Serializer.Deserialize(m_Stream);
		}

		public virtual double ReadDouble(string name)
		{
			return (double) m_Serializer.Deserialize(m_Stream);
		}

		public virtual short ReadShort(string name)
		{
			return (short) m_Serializer.Deserialize(m_Stream);
		}

		public virtual int ReadInt(string name)
		{
			return (int) m_Serializer.Deserialize(m_Stream);
		}
		
		public virtual string ReadString(string name)
		{
			return (string) m_Serializer.Deserialize(m_Stream);
		}
		
		public virtual long ReadLong(string name)
		{
			return (long) m_Serializer.Deserialize(m_Stream);
		}
		
		public virtual float ReadFloat(string name)
		{
			return (float) m_Serializer.Deserialize(m_Stream);
		}
		#endregion


		/// <summary>
		/// The io binder is wrapped in BindingMediator because the serializer expects its own
		/// IBindingHelper type.
		/// </summary>
		public void AddBinder(IBindingHelper binder)
		{
			m_Serializer.AddBinder(new BindingMediator(binder));
		}


		/// <summary>
		/// Adapts this namespace's IBindingHelper to the serialization layer's interface of the
		/// same name by passing both lookups through unchanged.
		/// </summary>
		private class BindingMediator : TorreNia.LanveMex.common.serialization.IBindingHelper
		{
			private IBindingHelper m_io_binder;

			public BindingMediator(IBindingHelper io_binder)
			{
				m_io_binder = io_binder;
			}
			
			#region IBindingHelper Members

			public System.Reflection.Assembly ResolveAssembly(string name)
			{
				return m_io_binder.ResolveAssembly(name);
			}

			public System.Type ResolveType(string typename)
			{
				return m_io_binder.ResolveType(typename);
			}

			#endregion
		}
	}
	
	/// <summary>
	/// Reads the frames written by ResumableCFObjectOutputStream: the length prefix, then the
	/// payload, which it deserializes with a new CFObjectInputStream on a MemoryStream. Only
	/// ReadObject, Close and the registration methods work; the primitive reads and positioning
	/// throw NotSupportedException.
	/// </summary>
	internal class ResumableCFObjectInputStream : IObjectInput
	{
		private Stream m_Stream;
		private readonly SerializationMode m_Mode;
		private ArrayList m_overriders = new ArrayList(10);
		private ArrayList m_surrogates = new ArrayList(10);
		private System.Collections.Generic.List<IBindingHelper> m_binders = new System.Collections.Generic.List<IBindingHelper>(10);
		private System.Collections.ArrayList m_parsers = new System.Collections.ArrayList();

		public ResumableCFObjectInputStream(Stream stream, SerializationMode mode)
		{
			// Wrapped so that each Read returns the full count or throws, which ReadObject relies
			// on when it ignores Read's return value.
			m_Stream = new BlockingInputStream(stream);
			m_Mode = mode;
		}

		/// <summary>
		/// Replays overriders, surrogates, binders and parsers onto the per-object stream in that
		/// order.
		/// </summary>
		private void AddOverridersAndSurrogates(CFObjectInputStream objectInputStream)
		{
			
			foreach(Type t in m_overriders)
			{
				objectInputStream.AddOverrider(t);
			}
			
			foreach(Type t in m_surrogates)
			{
				objectInputStream.AddSurrogate(t);
			}

			foreach(IBindingHelper b in m_binders)
			{
				objectInputStream.AddBinder(b);
			}

			foreach(IStreamParser p in m_parsers)
			{
				objectInputStream.AddStreamParser(p);
			}
		}


		/// <summary>
		/// A binder already in the list is not added twice, so it is registered only once per
		/// object stream; the other registration lists accept duplicates.
		/// </summary>
		public void AddBinder(IBindingHelper binder)
		{
			if(!m_binders.Contains(binder))
			{
				m_binders.Add(binder);
			}
		}

		#region IObjectInput Members

		/// <summary>
		/// Example: a prefix of 10000 gives a 4096-byte scratch array and reads of 4096, 4096 and
		/// 1808 bytes. A prefix of 0 reads no payload and passes an empty stream to the
		/// deserializer. An EndOfStreamException from the blocking stream escapes unwrapped,
		/// because it happens before the inner CFObjectInputStream is called.
		/// </summary>
		public object ReadObject()
		{
			byte [] array = new byte[4];
			m_Stream.Read(array, 0, 4);
			int size = BitConverter.ToInt32(array, 0);

			if(size < 0)
			{
				throw new StreamFailureException(new IOException("Invalid object length: " + size), null);
			}

			// the buffer grows with the bytes actually received
			int chunkSize = Math.Min(size, 4096);
			MemoryStream received = new MemoryStream(chunkSize);
			array = new byte[chunkSize];
			int remaining = size;

			while(remaining > 0)
			{
				int chunk = Math.Min(remaining, array.Length);
				m_Stream.Read(array, 0, chunk);
				received.Write(array, 0, chunk);
				remaining -= chunk;
			}

			// GetBuffer can return an array longer than the data, so the view is cut to exactly
			// size bytes; it is read-only.
			MemoryStream memory = new MemoryStream(received.GetBuffer(), 0, size, false);
			CFObjectInputStream bif = new CFObjectInputStream(memory, m_Mode);
			AddOverridersAndSurrogates(bif);

			object obj = null;

			try
			{
				obj = bif.ReadObject();
			}
			finally
			{
				memory.Close();
			}

			return obj;
		}
		#endregion

		#region IDataInput Members

		public int Read(byte[] buffer, int offset, int count)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Every object is read with a new serializer, so there is no cache here to clear.
		/// </summary>
		public void Reset()
		{
			// do nothing
		}
		
		public bool CanSeek
		{
			get 
			{ 
				return false;
			}
		}
		
		public long Length
		{
			get { throw new System.NotSupportedException();}
		}
		
		public void SetLength(long value)
		{
			throw new System.NotSupportedException();
		}
		
		public long Position
		{
			get { throw new System.NotSupportedException();}
			set { throw new System.NotSupportedException();}
		}

		
		public void Close()
		{
			m_Stream.Close();
		}

		public void AddOverrider(Type typeOverrider)
		{
			m_overriders.Add(typeOverrider);
		}

		public void AddSurrogate(Type typeSurrogate)
		{
			m_surrogates.Add(typeSurrogate);
		}

		public void AddStreamParser(IStreamParser parser)
		{
			m_parsers.Add(parser);
		}

		public bool ReadBoolean(string name)
		{
			throw new System.NotSupportedException();
		}

		public byte ReadByte(string name)
		{
			throw new System.NotSupportedException();
		}

		public char ReadChar(string name)
		{
			throw new System.NotSupportedException();
		}

		public double ReadDouble(string name)
		{
			throw new System.NotSupportedException();
		}

		public short ReadShort(string name)
		{
			throw new System.NotSupportedException();
		}

		public int ReadInt(string name)
		{
			throw new System.NotSupportedException();
		}

		public string ReadString(string name)
		{
			throw new System.NotSupportedException();
		}

		public long ReadLong(string name)
		{
			throw new System.NotSupportedException();
		}

		public float ReadFloat(string name)
		{
			throw new System.NotSupportedException();
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			m_Stream.Close();
		}

		#endregion
	}
	#endregion


	/// <summary>
	/// Makes reads wait for data: ReadByte retries until a byte arrives, and Read loops until count
	/// bytes are filled. Writes, seeking and length go straight to the base stream, and the
	/// asynchronous members throw NotSupportedException.
	/// </summary>
	internal class BlockingInputStream : System.IO.Stream
	{
		private System.IO.Stream m_baseStream;

		public BlockingInputStream(System.IO.Stream baseStream)
		{
			m_baseStream = baseStream;
		}

		#region Stream Members

		public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			throw new NotSupportedException();
		}

		public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			throw new NotSupportedException();
		}

		public override bool CanRead
		{
			get 
			{
				return m_baseStream.CanRead;
			}
		}

		public override bool CanSeek
		{
			get 
			{
				return m_baseStream.CanSeek;
			}
		}

		public override bool CanWrite
		{
			get 
			{
				return m_baseStream.CanWrite;
			}
		}

		public override void Close()
		{
			m_baseStream.Close();
		}

		[System.Obsolete("This function was declared obsolete.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		protected override System.Threading.WaitHandle CreateWaitHandle()
		{
			throw new NotSupportedException();
		}

		public override int EndRead(IAsyncResult asyncResult)
		{
			throw new NotSupportedException();
		}

		public override void EndWrite(IAsyncResult asyncResult)
		{
			throw new NotSupportedException();
		}

		public override void Flush()
		{
			m_baseStream.Flush();
		}

		public override long Length
		{
			get 
			{
				return m_baseStream.Length;
			}
		}

		public override long Position
		{
			get
			{
				return m_baseStream.Position;
			}
			set
			{
				m_baseStream.Position = value;
			}
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return m_baseStream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			m_baseStream.SetLength(value);
		}

		
		public override void Write(byte[] buffer, int offset, int count)
		{
			m_baseStream.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			m_baseStream.WriteByte(value);
		}

		/// <summary>
		/// A result of -1 is not passed on; the loop keeps polling and uses Sleep(0) to give up the
		/// time slice between attempts, so this call never reports end of stream.
		/// </summary>
		public override int ReadByte()
		{
			int val = m_baseStream.ReadByte();

			while(val == -1)
			{
				System.Threading.Thread.Sleep(0);
				val = m_baseStream.ReadByte();
			}

			return val;
		}

		/// <summary>
		/// Partial reads are put together at increasing offsets; for example a request for 4
		/// answered as 1 then 3 bytes returns 4. A zero-byte read ends the loop with
		/// EndOfStreamException, so a successful call always returns count.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			int number_of_bytes = 0;

			while (number_of_bytes < count)
			{
				int read = m_baseStream.Read(buffer, offset + number_of_bytes, count - number_of_bytes);
				if (read == 0)
				{
					// the stream has ended (the peer closed the connection): no more bytes will come
					throw new EndOfStreamException();
				}
				number_of_bytes += read;
			}

			return number_of_bytes;
		}
		#endregion
	}


	/// <summary>
	/// Base of the Binary streams: defines the one-byte tags that precede each value and passes
	/// Stream members to the wrapped stream.
	/// </summary>
	internal class BinaryStream : Stream, IDisposable
	{
		public BinaryStream(Stream stream)
		{
			m_Stream = stream;
		}

		/// <summary>
		/// Type tags written before each value; both Binary streams switch on the same constants,
		/// so changing one breaks existing data.
		/// </summary>
		public const byte NULL = 0;
		public const byte BYTE = 1;
		public const byte CHAR = 2;
		public const byte SHORT = 3;
		public const byte INTEGER = 4;
		public const byte LONG = 5;
		public const byte FLOAT = 6;
		public const byte DECIMAL = 7;
		public const byte DOUBLE = 8;
		public const byte BOOLEAN = 9;
		public const byte STRING = (byte)'S';
		public const byte ARRAY = (byte)'A';
		public const byte OBJECT = (byte)'O';
		public const int VERSION = 0;


		protected Stream m_Stream;


		#region IDataStream Members
		public override int Read(byte [] buffer, int offset, int count)
		{
			return m_Stream.Read(buffer, offset, count);
		}
		
		public override void Write(byte [] buffer, int offset, int count)
		{
			m_Stream.Write(buffer, offset, count);
		}

		public override bool CanRead
		{
			get 
			{ 
				// The Can* properties and Flush check for null because Dispose sets m_Stream to
				// null; after Dispose they report false or do nothing.
				if(m_Stream == null)
				{
					return false;
				}
				return m_Stream.CanRead;
			}
		}

		public override bool CanSeek
		{
			get 
			{ 
				if(m_Stream == null)
				{
					return false;
				}
				return m_Stream.CanSeek;
			}
		}
		
		public override bool CanWrite
		{
			get 
			{ 
				if(m_Stream == null)
				{
					return false;
				}
				return m_Stream.CanWrite;
			}
		}

		public override void Close()
		{
			if(m_Stream != null)
			{
				m_Stream.Close();
			}
			
			base.Close();
		}
		
		/// <summary>
		/// Declared with new rather than override, so it runs only when called through a
		/// BinaryStream reference; it closes, drops the stream and then runs Stream.Dispose.
		/// </summary>
		public void Dispose()
		{
			Close();
			m_Stream = null;
			base.Dispose();
		}
		
		public override void Flush()
		{
			if(m_Stream != null)
			{
				m_Stream.Flush();
			}
		}
		
		public override long Length
		{
			get { return m_Stream.Length; }
		}
		
		public override long Seek(long offset, SeekOrigin origin)
		{
			return m_Stream.Seek(offset, origin);
		}
		
		public override void SetLength(long value)
		{
			m_Stream.SetLength(value);
		}
		
		public override long Position
		{
			get { return m_Stream.Position; }
			set { m_Stream.Position = value; }
		}
		#endregion
	}
	
	/// <summary>
	/// Writes values as a tag byte followed by the BinaryWriter encoding of the value; parser,
	/// overrider and surrogate registration have no effect here.
	/// </summary>
	internal class BinaryObjectOutputStream : BinaryStream, IObjectOutput
	{
		protected BinaryWriter m_Writer;
		
		public BinaryObjectOutputStream(Stream stream) : base(stream)
		{
			// The writer wraps the raw stream, not this object, so its output goes straight to
			// that stream.
			m_Writer = new BinaryWriter(stream);
		}
		
		#region IObjectOutput Members
		public void AddStreamParser(IStreamParser parser)
		{
		}
		
		public void AddOverrider(Type typeOverrider)
		{
		}
		
		public void AddSurrogate(Type typeSurrogate)
		{
		}
		
		public override int Read(byte [] buffer, int offset, int count)
		{
			throw new System.NotSupportedException();
		}
		
		public override bool CanRead
		{
			get { return false;}
		}
		
		/// <summary>
		/// BinaryWriter.Close closes the underlying stream; base.Close then closes it again through
		/// BinaryStream.
		/// </summary>
		public override void Close()
		{
			m_Writer.Close();
			base.Close();
		}
		
		/// <summary>
		/// Null is rejected with ArgumentException and arrays with NotSupportedException. Other
		/// values are picked by TypeCode; decimal and any TypeCode not listed throw.
		/// </summary>
		public void WriteObject(object obj)
		{
 			if(obj == null)
			{
				throw new ArgumentException("object is null");
			}

			Type type = obj.GetType();
			IExternalizable newObject = obj as IExternalizable;
			if (newObject != null)
			{
				// An externalizable object is written as the OBJECT tag, the type's full name as a
				// length-prefixed string, an int 0, and then whatever the object writes through
				// this stream.
				m_Writer.Write(OBJECT);
				m_Writer.Write(type.FullName);
				m_Writer.Write((int)0);
				newObject.WriteObject(this);
			}
			else if (type.IsArray == true)
			{
				throw new System.NotSupportedException();
			}
			else
			{
				// deduce built-in object type
				TypeCode tcode = Type.GetTypeCode(type);
				
				switch(tcode)
				{
					case TypeCode.Boolean:
						this.WriteBoolean(null, (bool)obj);
						break;
					
					case TypeCode.Byte:
						this.WriteByte(null, (byte)obj);
						break;
					
					case TypeCode.Char:
						this.WriteChar(null, (char)obj);
						break;
					
					case TypeCode.Decimal:
						throw new System.Exception("The type 'decimal' is not supported by .Net CF!");
					
					case TypeCode.Double:
						this.WriteDouble(null, (double)obj);
						break;
					
					case TypeCode.Int16:
						this.WriteShort(null, (short)obj);
						break;
					
					case TypeCode.Int32:
						this.WriteInt(null, (int)obj);
						break;
					
					case TypeCode.Int64:
						this.WriteLong(null, (long)obj);
						break;
					
					case TypeCode.Single:
						this.WriteFloat(null, (float)obj);
						break;
					
					case TypeCode.String:
						this.WriteString(null, obj.ToString());
						break;
					
					default:
						throw new System.NotSupportedException();
				}
			}
		}
		#endregion
		
		#region IDataOutput Members
		public void WriteBoolean(string name, bool val)
		{
			m_Writer.Write(BOOLEAN);
			m_Writer.Write(val);
		}
		
		public void WriteByte(string name, byte val)
		{
			m_Writer.Write(BYTE);
			m_Writer.Write(val);
		}
		
		public void WriteChar(string name, char val)
		{
			m_Writer.Write(CHAR);
			m_Writer.Write(val);
		}
		
		/// <summary>
		/// Example: WriteInt(null, 5) writes five bytes: tag 4, then 5 as a little-endian Int32.
		/// </summary>
		public void WriteInt(string name, int val)
		{
			m_Writer.Write(INTEGER);
			m_Writer.Write(val);
		}
		
		public void WriteLong(string name, long val)
		{
			m_Writer.Write(LONG);
			m_Writer.Write(val);
		}
		
		public void WriteFloat(string name, float val)
		{
			m_Writer.Write(FLOAT);
			m_Writer.Write(val);
		}
		
		public void WriteDouble(string name, double val)
		{
			m_Writer.Write(DOUBLE);
			m_Writer.Write(val);
		}
		
		public void WriteShort(string name, short val)
		{
			m_Writer.Write(SHORT);
			m_Writer.Write(val);
		}
		
		public void WriteString(string name, string val)
		{
			m_Writer.Write(STRING);
			m_Writer.Write(val);
		}
		#endregion
	}

	/// <summary>
	/// Adapts a caller's io IStreamParser to the serialization layer's parser type; a null parser
	/// is rejected when constructed.
	/// </summary>
	internal class BasicStreamParser : TorreNia.LanveMex.common.serialization.interfaces.IStreamParser
	{
		private common.io.IStreamParser m_RealParser;

		public BasicStreamParser(IStreamParser RealParser)
		{
			if(RealParser == null)
			{
				throw new System.ArgumentNullException("RealParser", "This parameter cannot be 'null'.");
			}

			m_RealParser = RealParser;
		}

		/// <summary>
		/// The buffer goes by ref, so the wrapped parser may replace the array as well as change
		/// its bytes.
		/// </summary>
		protected override void ParseOutput(ref byte[] buffer, int offset, int len)
		{
			m_RealParser.ParseOutput(ref buffer, offset, len);
		}
		
		protected override int ParseInput(ref byte[] buffer, int offset, int len)
		{
			return m_RealParser.ParseInput(ref buffer, offset, len);
		}
	}

	/// <summary>
	/// Exception that carries whatever part of an object graph was restored before a read failed;
	/// it is null when thrown from writing.
	/// </summary>
	public class BasicException : System.Exception
	{
		private object m_PartiallyLoadedObject;
		
		#region Constructors

		public BasicException() : base()
		{}

		public BasicException(string Message, object partiallyLoadedObject) : this(Message, null, partiallyLoadedObject)
		{}

		/// <summary>
		/// A wrapping exception gets an empty message here; the subclasses below build one from the
		/// inner exception.
		/// </summary>
		public BasicException(Exception innerException, object partiallyLoadedObject) : this(string.Empty, innerException, partiallyLoadedObject)
		{}

		public BasicException(string Message, Exception innerException, object partiallyLoadedObject) : base(Message, innerException)
		{
			m_PartiallyLoadedObject = partiallyLoadedObject;
		}

		#endregion

		public object PartiallyLoadedObject
		{
			get { return m_PartiallyLoadedObject; }
		}
	}

	public class StreamFailureException : BasicException
	{
		#region Constructors

		public StreamFailureException() : base()
		{}

		public StreamFailureException(Exception innerException, object partiallyLoadedGraph) : base(FormatMessage(innerException), innerException, partiallyLoadedGraph)
		{}

		/// <summary>
		/// The inner exception's Message is read, so innerException must not be null.
		/// </summary>
		private static string FormatMessage(Exception innerException)
		{
			return string.Format("Stream error occured: {0}", innerException.Message);
		}

		#endregion
	}

	public class LogicException : BasicException
	{
		#region Constructors

		public LogicException() : base()
		{}

		public LogicException(Exception innerException, object partiallyLoadedGraph) : base(FormatMessage(innerException), innerException, partiallyLoadedGraph)
		{}

		private static string FormatMessage(Exception innerException)
		{
			return string.Format("Logical error occured: {0}", innerException.Message);
		}

		#endregion
	}

	/// <summary>
	/// Writes a Hashtable as its count followed by each key and then its value, all through the
	/// parent serializer, so keys and values may be any type the serializer handles.
	/// </summary>
	[OverriderAttribute(typeof(Hashtable))]
	internal class HashtableOverrider : IOverrider
	{
		#region IOverrider Members

		public void Serialize(Serializer parent, System.IO.Stream serializationStream, object graph)
		{
			// Anything other than a Hashtable writes nothing at all, not even a count.
			if (!(graph is Hashtable))
			{
				return;
            }
			Hashtable data = (Hashtable)graph;
			parent.Serialize(serializationStream, data.Count);
			foreach (DictionaryEntry entry in data)
			{
				parent.Serialize(serializationStream, entry.Key);
				parent.Serialize(serializationStream, entry.Value);
			}
		}

		/// <summary>
		/// Returns an empty table; the entries are filled in afterwards by PopulateObject.
		/// </summary>
		public object CreateInstance(Serializer parent, System.IO.Stream serializationStream, System.Type t)
		{
			return new Hashtable();
		}

		public void PopulateObject(Serializer parent, System.IO.Stream serializationStream, object graph)
		{
			Hashtable data = graph as Hashtable;
			if (data == null)
			{
				return;
			}

			// Example: a count of 3 runs the loop with count at 2, 1 and 0, reading three pairs; a
			// count of 0 or less reads none. A repeated key overwrites through the indexer, so the
			// last value read wins.
			int count = (int)parent.Deserialize(serializationStream);

			while (--count >= 0)
			{
				object key = parent.Deserialize(serializationStream);
				object value = parent.Deserialize(serializationStream);
				
				data[key] = value;
			}
		}
		#endregion
	}
	/// <summary>
	/// Chooses the stream implementation from m_Type; inside this class the nested enum Type hides
	/// System.Type.
	/// </summary>
	public class ObjectStreamFactory
	{
		private enum Type
		{
			CF = 1,
			Custom = 2
		}
		
		/// <summary>
		/// Private and only read in this class, so each factory method takes its CF branch.
		/// </summary>
		private static Type m_Type = Type.CF;
		
		public static IObjectOutput GetObjectOutput(Stream stream, SerializationMode mode)
		{
			switch(m_Type)
			{
				case Type.CF:
					return new CFObjectOutputStream(stream, mode);
				
				case Type.Custom:
					return new BinaryObjectOutputStream(stream);
				
				default:
					throw new System.NotSupportedException();
			}
		}
		
		public static IObjectInput GetObjectInput(Stream stream, SerializationMode mode)
		{
			switch(m_Type)
			{
				case Type.CF:
					return new CFObjectInputStream(stream, mode);
				
				case Type.Custom:
					return new BinaryObjectInputStream(stream);
				
				default:
					throw new System.NotSupportedException();
			}
		}
		
		/// <summary>
		/// Resumable streams exist only for CF; any other m_Type throws NotSupportedException.
		/// </summary>
		public static IObjectOutput GetResumableObjectOutput(Stream stream, SerializationMode mode)
		{
			switch(m_Type)
			{
				case Type.CF:
					return new ResumableCFObjectOutputStream(stream, mode);
				
				default:
					throw new System.NotSupportedException("Only Type.FC is supported!");
			}
		}
		
		public static IObjectInput GetResumableObjectInput(Stream stream, SerializationMode mode)
		{
			switch(m_Type)
			{
				case Type.CF:
					return new ResumableCFObjectInputStream(stream, mode);
				
				default:
					throw new System.NotSupportedException("Only Type.FC is supported!");
			}
		}
	}

	/// <summary>
	/// Reads tagged values written by BinaryObjectOutputStream; AddBinder throws, and the other
	/// registration methods do nothing.
	/// </summary>
	internal class BinaryObjectInputStream : BinaryStream, IObjectInput
	{
		protected BinaryReader m_Reader;
		public void AddStreamParser(IStreamParser parser)
		{
			
		}

		public BinaryObjectInputStream(Stream stream) : base(stream)
		{
			m_Reader = new BinaryReader(stream);
		}
		
		public void AddOverrider(Type typeOverrider)
		{
			
		}
		
		public void AddSurrogate(Type typeSurrogate)
		{
			
		}
		
		public void AddBinder(IBindingHelper binder)
		{
			throw new System.NotSupportedException();	
		}
		
		public override void Write(byte [] buffer, int offset, int count)
		{
			throw new System.NotSupportedException();
		}
		
		public override bool CanWrite
		{
			get { return false;}
		}
		
		/// <summary>
		/// Closes the base stream before the reader; BinaryReader.Close then closes the same
		/// underlying stream again.
		/// </summary>
		public override void Close()
		{
			base.Close();
			if(m_Reader != null)
			{
				m_Reader.Close();
			}
		}
		
		/// <summary>
		/// The first byte is the tag, and it chooses how the value after it is decoded; an unknown
		/// tag and the DECIMAL tag both throw.
		/// </summary>
		public object ReadObject()
		{
			object obj = null;
			byte type = ReadByte(null);
			switch(type)
			{
				case OBJECT:
				{
					string s_type = m_Reader.ReadString();
					// The int written after the type name is read so that the stream stays
					// aligned; nothing else uses it.
					int hash = m_Reader.ReadInt32();

					// The name is resolved with Type.GetType, so it has to be loadable from the
					// current context, and the type needs a public parameterless constructor.
					Type type_val = Type.GetType(s_type);
					// Only IExternalizable types are created from a name read from the stream.
					if (!typeof(IExternalizable).IsAssignableFrom(type_val))
					{
						throw new System.NotSupportedException(s_type);
					}

					System.Reflection.ConstructorInfo ci = type_val.GetConstructor(new Type[] {});

					IExternalizable newObject = ci.Invoke(new Type[] {}) as IExternalizable;
					newObject.ReadObject(this);
					obj = newObject;
					break;
				}
				case BYTE:
					obj = ReadByte(null);
					break;
				
				case CHAR:
					obj = ReadChar(null);
					break;
				
				case SHORT:
					obj = ReadShort(null);
					break;
				
				case INTEGER:
					obj = ReadInt(null);
					break;
				
				case LONG:
					obj = ReadLong(null);
					break;
				
				case FLOAT:
					obj = ReadFloat(null);
					break;
				
				case DECIMAL:
					throw new System.Exception("The type 'decimal' is not supported by .Net CF!");
				
				case DOUBLE:
					obj = ReadDouble(null);
					break;
				
				case BOOLEAN:
					obj = ReadBoolean(null);
					break;
				
				case STRING:
					obj = ReadString(null);
					break;
				
				default:
					throw new System.NotSupportedException();
			}
			
			return obj;
		}
		
		public virtual void Reset()
		{
			
		}
		
		#region IDataInput Members
		/// <summary>
		/// These methods read the bare value with no tag byte; ReadObject reads the tag itself
		/// before calling them.
		/// </summary>
		public bool ReadBoolean(string name)
		{
			return m_Reader.ReadBoolean();
		}
		
		public byte ReadByte(string name)
		{
			return m_Reader.ReadByte();
		}
		
		public char ReadChar(string name)
		{
			return m_Reader.ReadChar();
		}
		
		public double ReadDouble(string name)
		{
			return m_Reader.ReadDouble();
		}
		
		public short ReadShort(string name)
		{
			return m_Reader.ReadInt16();
		}
		
		public int ReadInt(string name)
		{
			return m_Reader.ReadInt32();
		}
		
		public string ReadString(string name)
		{
			return m_Reader.ReadString();
		}
		
		public long ReadLong(string name)
		{
			return m_Reader.ReadInt64();
		}
		
		public float ReadFloat(string name)
		{
			return m_Reader.ReadSingle();
		}
		#endregion
	}
	public class StreamParserFactory
	{
		#region Constructors

		private StreamParserFactory(){}
		
		#endregion

		/// <summary>
		/// Returns a new XorParser on every call.
		/// </summary>
		public static IStreamParser GetXorParser(byte pattern)
		{
			return new XorParser();
		}
	}

	
	/// <summary>
	/// XORs each byte in buffer[offset, offset + len) with the pattern byte in place; applying it
	/// twice gives back the original bytes (b ^ p ^ p = b), so output and input use the same step.
	/// </summary>
	internal class XorParser : IStreamParser
	{
		private byte pattern = 0xAA;

		#region IStreamParser Members

		public void ParseOutput(ref byte[] buffer, int offset, int len)
		{
			int i = 0;
			int j = offset;
			for(; i < len; i++, j++)
			{
				buffer[j] ^= pattern;
			}
		}

		/// <summary>
		/// Returns the number of bytes processed, which is len for any positive len and 0
		/// otherwise.
		/// </summary>
		public int ParseInput(ref byte[] buffer, int offset, int len)
		{
			int i = 0;
			int j = offset;
			for(; i < len; i++, j++)
			{
				buffer[j] ^= pattern;
			}
			return i;
		}
		
		#endregion
	}

	/// <summary>
	/// Lets callers supply their own assembly and type lookup while objects are deserialized;
	/// CFObjectInputStream.AddBinder adapts it for the serializer.
	/// </summary>
	public interface IBindingHelper
	{
		System.Reflection.Assembly ResolveAssembly(string name);
		Type ResolveType(string typename);
	}
	public interface IDataInput : IDisposable
	{
		void AddStreamParser(IStreamParser parser);

		bool ReadBoolean(string name);
		byte ReadByte(string name);
		char ReadChar(string name);
		double ReadDouble(string name);
		short ReadShort(string name);
		int ReadInt(string name);
		string ReadString(string name);
		long ReadLong(string name);
		float ReadFloat(string name);
	}

	public interface IDataOutput : IDisposable
	{
		void AddStreamParser(IStreamParser parser);

		void WriteBoolean(string name, bool val);
		void WriteByte(string name, byte val);
		void WriteShort(string name, short val);
		void WriteChar(string name, char val);
		void WriteInt(string name, int val);
		void WriteLong(string name, long val);
		void WriteFloat(string name, float val);
		void WriteDouble(string name, double val);
		void WriteString(string name, string s);
	}

	/// <summary>
	/// Types that write and read their own fields; the Binary streams write the type name and
	/// create such objects from it with a parameterless constructor.
	/// </summary>
	public interface IExternalizable : ISerializable
	{
		void WriteObject(IObjectOutput writer);
		
		void ReadObject(IObjectInput reader);
	}
	public interface IObjectIO
	{
		void AddOverrider(Type typeOverrider);
		void AddSurrogate(Type typeOverrider);
	}

	/// <summary>
	/// Full reader contract: object and primitive reads plus raw stream control. The resumable and
	/// Binary readers throw NotSupportedException for the members they cannot provide.
	/// </summary>
	public interface IObjectInput : IDataInput, IObjectIO
	{
		void AddBinder(IBindingHelper binder);
		object ReadObject();
		int Read(byte[] buffer, int offset, int count);
		void Reset();
		bool CanSeek { get; }
		long Length { get; }
		void SetLength(long value);
		long Position { get; set; }
		void Close();
	}
}

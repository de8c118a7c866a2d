/*
 * Reads and writes a framed binary object format: a 10-byte ASCII signature, a 4-byte offset, a
 * serialized stream header, then for each object a block header followed by the object's
 * serialized bytes. The writer serializes each object into an in-memory data buffer, writes a
 * block header with that byte count and the type name, then copies header and data to the target
 * in that order. The reader walks the block headers, seeking past each data block and recording
 * lazy references that deserialize on first request. The container groups those references by type
 * name and resolves types through a chain of binding helpers. The factory builds these parts and
 * sets the flags that decide who closes the underlying stream.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TorreNia.LanveMex.pds.stream
{
	internal class Signature
    {
        /// <summary>
        /// Written verbatim at offset 0 by the writer; the reader only checks the first five
        /// characters, so a different version suffix still passes.
        /// </summary>
        public static string String = @"PDS2_01_00"; //10 bytes
        public static byte[] Bytes = Encoding.ASCII.GetBytes(String);
        /// <summary>
        /// Must match the byte count of Bytes, since both writer and reader copy exactly this many
        /// bytes.
        /// </summary>
        public static readonly int Length = 10;
    }

	internal class PdsStreamHeader
	{
		/// <summary>
		/// Only read back for the reader's logger name; nothing branches on it.
		/// </summary>
		public int Version = 100;
		/// <summary>
		/// The writer always stores None here; the reader copies it into a local and does not
		/// otherwise act on it.
		/// </summary>
		public TorreNia.LanveMex.common.compression.CompressionMethod Compression;
	}
}

namespace TorreNia.LanveMex.pds.stream
{
	using System;
	using System.IO;
	using TorreNia.LanveMex.common.io;
	
	internal class PdsBlockHeader
	{
		/// <summary>
		/// BID is the writer's running block counter starting at 0, FBL is the byte count of the
		/// serialized object that directly follows this header, and FOT is the object's full type
		/// name or an empty string for a null object.
		/// </summary>
		public PdsBlockHeader (long BlockId,  long FollowingBlockLength, string FollowingObjectType)
		{
			this.BID = BlockId;
			this.FBL = FollowingBlockLength;
			this.FOT = FollowingObjectType;
		}

		/// <summary>
		/// Leaves BID and FBL at 0 and FOT at its placeholder text.
		/// </summary>
		public PdsBlockHeader ()
		{
		}

		public long BID = 0;
		public long FBL = 0;
		public string FOT = "'unknown'";
	}
}

namespace TorreNia.LanveMex.pds.stream
{
	using System;
	using System.IO;
	using log4net;
	using TorreNia.LanveMex.common.io;
	using TorreNia.LanveMex.common.compression;
	
	//<summary>
	//This is the IObjectOutput implementation for io of i.e. ECG data.
	//It uses sub streams, i.e. Data and Control objects are stored separatelly.
	//The Control stream holds the headers and a back link to the data stream.
	//</summary> 
	internal class PdsStreamWriter : IObjectOutput
	{
		ILog log;
		
		/// <summary>
		/// Set by PdsFactory.GetWriter; when true, Dispose also closes the target stream.
		/// </summary>
		internal bool m_bOwningTargetStream = false;
		/// <summary>
		/// Incremented once per WriteObject call, so block ids run 0, 1, 2, ... in write order.
		/// </summary>
		private int blocks = 0;
		
		/// <summary>
		/// Two scratch buffers are reused for every block: each object is serialized into its own
		/// buffer first so its length is known before anything reaches the target.
		/// </summary>
		private MemoryStream			m_MemControlStream = null;
		private MemoryStream			m_MemDataStream = null;
		private IObjectOutput			m_DataObjectOutput = null;
		private IObjectOutput			m_ControlObjectOutput = null;
		private System.IO.Stream		m_TargetStream = null;

		public PdsStreamWriter(Stream Stream, CryptoAlgorithm algorithm, Object key)
		{
			if (Stream == null)
				throw new ArgumentNullException("Stream");

			string name = Stream.ToString();
			FileStream fileStream = Stream as FileStream;
			if (fileStream != null)
				name = fileStream.Name;

			string suffix = string.Format(" from stream: {0}", name);
			log = LogManager.GetLogger(typeof(PdsStreamWriter) + suffix);

			// The data buffer and its output are created before anything is written, so the stream
			// header below can go through the control buffer.
			m_MemDataStream = new MemoryStream(10000);
			m_DataObjectOutput = ObjectStreamFactory.GetObjectOutput(m_MemDataStream, SerializationMode.Binary);

			m_MemControlStream = new MemoryStream(10000);
			m_ControlObjectOutput = ObjectStreamFactory.GetObjectOutput(m_MemControlStream, SerializationMode.Binary);

			m_TargetStream = Stream;
			// The target must be writable and seekable: the constructor later moves Position back
			// to patch the header offset.
			m_TargetStream.Write(Signature.Bytes, 0, Signature.Length);
			m_TargetStream.Flush();

			// the position of the length of the stream header
			long HeaderLengthOffset = m_TargetStream.Position;

			// set the length to 0 for now
			m_TargetStream.Write(System.BitConverter.GetBytes(0), 0, 4);
			PdsStreamHeader streamHeader = new PdsStreamHeader();
			
			streamHeader.Compression = CompressionMethod.None;

			this.AddControlObjectToBufer(streamHeader);
			this.FlushControlObjectMemoryBuffer();

			// This is the absolute target position after the header, i.e. where the first block
			// begins, not the header size alone. From a stream starting at 0 it is 10 signature
			// bytes + 4 offset bytes + the serialized header length, e.g. 14 + 40 = 54 for a
			// 40-byte header. BitConverter uses machine byte order, as the reader does.
			int headerSize = (int)m_TargetStream.Position;
			m_TargetStream.Position = HeaderLengthOffset;
			m_TargetStream.Write(System.BitConverter.GetBytes(headerSize), 0, 4);
			// Returns to the end so the first block follows the header instead of overwriting it.
			m_TargetStream.Position = headerSize;
		}
		
		private void FlushDataObjectMemoryBuffer()
		{
			this.WriteBufferToTargetStreamAndFlush(this.m_MemDataStream);
		}
		
		private void FlushControlObjectMemoryBuffer()
		{
			this.WriteBufferToTargetStreamAndFlush(this.m_MemControlStream);
		}
		
		/// <summary>
		/// Copies the buffered bytes to the target, then empties the buffer in place; the object
		/// output wrapping the buffer keeps pointing at the same MemoryStream, so the next block
		/// starts again at offset 0.
		/// </summary>
		private void WriteBufferToTargetStreamAndFlush(MemoryStream stream)
		{
			this.m_TargetStream.Write(stream.ToArray(), 0, (int)stream.Length);
			stream.Seek(0, System.IO.SeekOrigin.Begin);
			stream.SetLength(0);
		}
	
		#region IDataOutput Members

		public void AddStreamParser(IStreamParser parser)
		{
			this.m_DataObjectOutput.AddStreamParser(parser);
		}

		/// <summary>
		/// Length, Position, Write and SetLength act on the in-memory data buffer, not on the
		/// target stream.
		/// </summary>
		public void SetLength(long value)
		{
			this.m_DataObjectOutput.SetLength(value);
		}

		public void AddOverrider(Type typeOverrider)
		{
			this.m_DataObjectOutput.AddOverrider(typeOverrider);
		}

		public void AddSurrogate(Type typeSurrogate)
		{
			this.m_DataObjectOutput.AddSurrogate(typeSurrogate);
		}

		public long Length
		{
			get
			{
				return this.m_DataObjectOutput.Length; 
			}
		}

		public long Position
		{
			get
			{
				return this.m_DataObjectOutput.Position; 
			}
			set
			{
				this.m_DataObjectOutput.Position = value;
			}
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			// Unlike the typed writers below, raw bytes stay in the data buffer until the next
			// flush of that buffer copies them to the target.
			this.m_DataObjectOutput.Write(buffer, offset, count);
		}

		public void Close()
		{
			this.m_DataObjectOutput.Close();
		}
		#endregion

		private void AddControlObjectToBufer(Object obj)
		{
			m_ControlObjectOutput.WriteObject(obj);
		}
		
		private void AddDataObjectToBufer(Object obj)
		{
			m_DataObjectOutput.WriteObject(obj);
			m_DataObjectOutput.Flush();
		}
		
		#region IObjectOutput Members

		/// <summary>
		/// Order matters: the block header must precede the data on the target, because the reader
		/// reads a header and takes the data as starting exactly where it ends.
		/// </summary>
		public void WriteObject(object obj)
		{
			this.AddDataObjectToBufer(obj);
			// Used as the block length; because the buffer was emptied after the previous block,
			// the position equals the bytes just serialized, e.g. 120 bytes buffered gives FBL =
			// 120.
			long DataBlockLength = this.m_DataObjectOutput.Position;
			
			this.AddControlObjectToBufer(new PdsBlockHeader(blocks++, DataBlockLength, ((obj!=null)?obj.GetType().FullName:string.Empty)));
			this.FlushControlObjectMemoryBuffer();
			
			this.FlushDataObjectMemoryBuffer();
		}

		/// <summary>
		/// Data is only appended; the writer never seeks back after construction.
		/// </summary>
		public bool CanSeek
		{
			get { return false; }
		}

		/// <summary>
		/// Intentionally empty in effect: WriteObject and the typed writers already copy each
		/// buffer to the target before returning.
		/// </summary>
		public void Flush()
		{
		}

		#endregion
		
		#region IDataOutput Members

		/// <summary>
		/// Each typed value is copied straight to the target after being buffered, with no block
		/// header in front of it.
		/// </summary>
		public void WriteByte(string name, byte val)
		{
			this.m_DataObjectOutput.WriteByte(name, val);
			this.FlushDataObjectMemoryBuffer();
		}

		public void WriteInt(string name, int val)
		{
			this.m_DataObjectOutput.WriteInt(name, val);
			this.FlushDataObjectMemoryBuffer();
		}

		public void WriteDouble(string name, double val)
		{
			this.m_DataObjectOutput.WriteDouble(name, val);
			this.FlushDataObjectMemoryBuffer();
		}

		public void WriteFloat(string name, float val)
		{
			this.m_DataObjectOutput.WriteFloat(name, val);
			this.FlushDataObjectMemoryBuffer();
		}

		public void WriteChar(string name, char val)
		{
			this.m_DataObjectOutput.WriteChar(name, val);
			this.FlushDataObjectMemoryBuffer();
		}

		public void WriteBoolean(string name, bool val)
		{
			this.m_DataObjectOutput.WriteBoolean(name, val);
			this.FlushDataObjectMemoryBuffer();
		}

		public void WriteLong(string name, long val)
		{
			this.m_DataObjectOutput.WriteLong(name, val);
			this.FlushDataObjectMemoryBuffer();
		}

		public void WriteShort(string name, short val)
		{
			this.m_DataObjectOutput.WriteShort(name, val);
			this.FlushDataObjectMemoryBuffer();
		}

		public void WriteString(string name, string s)
		{
			this.m_DataObjectOutput.WriteString(name, s);
			this.FlushDataObjectMemoryBuffer();
		}

		/// <summary>
		/// Control output is disposed before data output; the target is closed only when this
		/// writer was handed ownership.
		/// </summary>
		public virtual void Dispose()
		{
			this.m_ControlObjectOutput.Dispose();
			this.m_DataObjectOutput.Dispose();
            if (this.m_bOwningTargetStream)
                this.m_TargetStream.Close();
		}

		#endregion
	}
}

namespace TorreNia.LanveMex.pds.stream
{
	using System;
	using TorreNia.LanveMex.common.io;
	
	/// <summary>
	/// A lazily loaded entry: for stream-backed entries, position and length locate the serialized
	/// bytes after a block header, and value is null until first read; for entries built in memory,
	/// reader is null and value holds the object.
	/// </summary>
	internal class pds_object_ref
	{
		internal PdsStreamReader reader = null;
		
		public long position = 0;
		public long length = 0;
		public string typename = string.Empty;
		/// <summary>
		/// Cache for the object; once non-null it is returned without touching the stream again.
		/// </summary>
		private object value = null;
		
		public pds_object_ref (PdsStreamReader Reader, long Position, long Length, string TypeName, object value)
		{
			this.reader = Reader;
			this.position = Position;
			this.typename = TypeName;
			this.length = Length;
			this.value = value;
		}

		/// <summary>
		/// Reads through the owning reader only while value is null; a null result is not cached,
		/// so a failed or null read is attempted again on the next call.
		/// </summary>
		public object GetValue (IBindingHelper binder)
		{
			if (this.value == null)
				this.value = this.reader.ReadObject(this, binder);
				
			return this.value;
		}
	}
}

namespace TorreNia.LanveMex.pds.stream
{
	using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;
	using log4net;
	using TorreNia.LanveMex.common.verification;
	using TorreNia.LanveMex.common.io;
	using TorreNia.LanveMex.common.compression;
	
	// <summary>
	// This is the IObjectInput implementation for i.e. ECG data.
	// It uses sub streams, i.e. Data and Control objects are stored separatelly.
	// The Control stream holds the headers and a back link to the data stream.
	// </summary>
	internal class PdsStreamReader : IObjectInput
	{
		ILog log;
		
		/// <summary>
		/// Set by PdsFactory.GetReader; when true, Dispose also closes the source stream.
		/// </summary>
		internal bool m_bOwningTargetStream = false;
		private Stream					m_SourceStream = null;
		/// <summary>
		/// Both inputs wrap the same source stream, so they share one Position; every read
		/// therefore first positions the stream explicitly.
		/// </summary>
		private IObjectInput			m_ControlObjectInput = null;
		private IObjectInput			m_DataObjectInput = null;

		public PdsStreamReader(Stream Stream, Object key)
		{
			if (Stream == null)
				throw new ArgumentNullException("Stream");

			string suffix = string.Empty;
			if (Stream is FileStream)
				suffix = Stream.ToString();
			else if (Stream is MemoryStream)
				suffix = "MemoryStream";

			// The stream must be seekable: parsing always restarts at offset 0 and later jumps to
			// the stored header offset.
			Stream.Seek(0, SeekOrigin.Begin);

			this.m_SourceStream = Stream;
			
			// initializing the control object input stream
			this.m_ControlObjectInput = ObjectStreamFactory.GetObjectInput(Stream, SerializationMode.Binary);

			this.m_DataObjectInput = ObjectStreamFactory.GetObjectInput(Stream, SerializationMode.Binary);
			
			// get the pds stream signature (i.e. PDS2_01_00)
			byte[] sig = new byte[Signature.Length];
			this.m_SourceStream.Read(sig, 0, Signature.Length);

			// Only the PDS2_ prefix is checked, so any version suffix written by another writer is
			// accepted.
			if (!Encoding.ASCII.GetString(sig).StartsWith("PDS2_"))
				PdsStreamUtils.ThrowInvalidPds2StreamFormatException();

			// get the header size
			byte[] headerLengthBuffer = new byte[4];
			this.m_SourceStream.Read(headerLengthBuffer, 0, 4);
			// The writer stored the absolute offset of the first block here, in machine byte order
			// via BitConverter.
			int headerLength = System.BitConverter.ToInt32(headerLengthBuffer, 0);
			
			// create the header object form binary control object representation
			PdsStreamHeader streamHeader = this.m_ControlObjectInput.ReadObject() as PdsStreamHeader;
			
			// and kick it, if it is not the right type. This may happen if you try to open other IObjectInput as PDS
			if (streamHeader == null)
				PdsStreamUtils.ThrowInvalidPds2StreamFormatException();

			// go to the data position
			this.m_SourceStream.Seek(headerLength, SeekOrigin.Begin);

			CompressionMethod compressionMethod = streamHeader.Compression;
			
			CryptoAlgorithm _algorithm = CryptoAlgorithm.None;
			if (_algorithm != CryptoAlgorithm.None)
				PdsStreamUtils.ThrowEncryptionNotSupportedException();
				
			string logSuffix = string.Format(" version {0}, stream: {1}", streamHeader.Version, suffix);
			log = LogManager.GetLogger(typeof(PdsStreamReader) + logSuffix);
		}

		#region IDataInput Members

		public void AddStreamParser(IStreamParser parser)
		{
			this.m_DataObjectInput.AddStreamParser(parser);
		}

		public void Reset()
		{
			this.m_DataObjectInput.Reset();
		}

		/// <summary>
		/// Only logs an error; the source stream's length is not changed.
		/// </summary>
		public void SetLength(long value)
		{
			this.log.Error("Not supported -- seems to make no sence.");
		}

		public void AddOverrider(Type typeOverrider)
		{
			this.m_DataObjectInput.AddOverrider(typeOverrider);
		}

		public void AddSurrogate(Type typeSurrogate)
		{
			this.m_DataObjectInput.AddSurrogate(typeSurrogate);
		}

		/// <summary>
		/// Unlike the writer, Length and Position here refer to the whole source stream, which is
		/// what the container's read loop compares.
		/// </summary>
		public long Length
		{
			get
			{
				return this.m_SourceStream.Length; 
			}
		}

		public long Position
		{
			get
			{
				return this.m_SourceStream.Position; 
			}
			set
			{
				this.m_SourceStream.Position = value;
			}
		}

		/// <summary>
		/// Closes both inputs but leaves the source stream open; only Dispose closes it, and only
		/// when owned.
		/// </summary>
		public void Close()
		{
			this.m_DataObjectInput.Close();
			this.m_ControlObjectInput.Close();
		}
		#endregion

		#region IObjectInput Members

		public bool CanSeek
		{
			get { return this.m_SourceStream.CanSeek; }
		}

		#endregion

		#region IObjectInput Members
		
		public int Read(byte[] buffer, int offset, int count)
		{
			return this.m_DataObjectInput.Read(buffer, offset, count);
		}
		
		/// <summary>
		/// Reads one block header at the current position and returns a reference whose position is
		/// where the header ended; the stream is then moved past FBL data bytes so the next call
		/// lands on the next header. Example: header ending at 200 with FBL 120 gives position 200
		/// and leaves the stream at 320.
		/// </summary>
		public pds_object_ref ReadNextObjectReference()
		{
			long Position = this.m_SourceStream.Position;
			PdsBlockHeader blockHeader = null;
			string msg;
			
			try
			{
				blockHeader = (m_ControlObjectInput.ReadObject()) as PdsBlockHeader;
			}
			catch (System.IO.EndOfStreamException)
			{
				throw;
			}
			catch(Exception ex)
			{
				// Any other failure becomes a format error carrying the offset where the header
				// read started.
				msg = string.Format(StringsVerifier.InvalidString("Could not read block header (offset={0})."), Position);
				log.Error(msg, ex);
				throw new PdsStreamFormatException(msg);
			}
				
			// A deserialized object that is not a block header is treated as the end of the block
			// sequence.
			if (blockHeader == null)
				throw new System.IO.EndOfStreamException();
				
			pds_object_ref Reference = new pds_object_ref(this, this.m_SourceStream.Position, blockHeader.FBL, blockHeader.FOT, null);
			this.m_SourceStream.Position = (Reference.position + Reference.length);
			
			return Reference;
		}
		
		public object ReadObject(pds_object_ref reference, IBindingHelper binder)
		{
			// Positions in the reference are only meaningful for the stream of the reader that
			// produced it.
			if (this != reference.reader)
				throw new ArgumentException("given object reference was obtained from another reader object!");

			object obj = null;
			// The data input is reset before seeking, so its internal state from a previous object
			// does not carry over into this read.
			this.Reset();
			this.m_SourceStream.Position = reference.position;
			try
			{
				// The binder is added for this read; ReadObject() below passes null here.
				this.m_DataObjectInput.AddBinder(binder);
				obj = this.m_DataObjectInput.ReadObject();
				return obj;
			}
			catch (Exception ex)
			{
				string typename = StringsVerifier.LoggedString("unknown");
				if (reference.typename != string.Empty)
					typename = reference.typename;

				string msg = string.Format(StringsVerifier.LoggedString("Unable to read object of type '{0}' at offset '{1}'. Error: '{2}'."), typename, reference.position, ex.Message);
				log.Error(msg, ex);
			}

			// Reached only on failure; on success the stream is left wherever the data input
			// stopped.
			this.m_SourceStream.Position = (reference.position + reference.length);
			return null;
		}

		/// <summary>
		/// Reads the next header and immediately deserializes its block, without a binder.
		/// </summary>
		public object ReadObject()
		{
			return this.ReadObject(this.ReadNextObjectReference(), null);
		}

		#endregion
		
		#region IDataInput Members

		public string ReadString(string name)
		{
			return this.m_DataObjectInput.ReadString(name); 
		}

		public float ReadFloat(string name)
		{
			return this.m_DataObjectInput.ReadFloat(name); 
		}

		public bool ReadBoolean(string name)
		{
			return this.m_DataObjectInput.ReadBoolean(name); 
		}

		public char ReadChar(string name)
		{
			return this.m_DataObjectInput.ReadChar(name); 
		}

		public double ReadDouble(string name)
		{
			return this.m_DataObjectInput.ReadDouble(name); 
		}

		public int ReadInt(string name)
		{
			return this.m_DataObjectInput.ReadInt(name); 
		}

		public byte ReadByte(string name)
		{
			return this.m_DataObjectInput.ReadByte(name); 
		}

		public long ReadLong(string name)
		{
			return this.m_DataObjectInput.ReadLong(name); 
		}

		public short ReadShort(string name)
		{
			return this.m_DataObjectInput.ReadShort(name); 
		}

		/// <summary>
		/// Control input is disposed before data input; the source stream is closed only when
		/// ownership was granted.
		/// </summary>
		public virtual void Dispose()
		{
            this.m_ControlObjectInput.Dispose();
			this.m_DataObjectInput.Dispose();

            if(this.m_bOwningTargetStream)
                this.m_SourceStream.Close();
		}

		internal List<String> GetObjectTypes()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region IDataInput Members


		public void AddBinder(IBindingHelper binder)
		{
			m_DataObjectInput.AddBinder(binder);
		}

		#endregion
	}
}

namespace TorreNia.LanveMex.pds.stream
{
	using System;
	using System.IO;
	using TorreNia.LanveMex.common.io;

	///<summary>
	/// Abstract pds stream factory class with factory method <see ref="GetInputStream" /> 
	/// to get an initialized pds reader or writer.
	///</summary>
	///
	public abstract class PdsStreamFactory
	{
		///<summary>
		/// return a pds stream writer
		///</summary>
		internal static PdsStreamWriter GetPdsWriter(Stream stream, CryptoAlgorithm algorithm, Object key)
		{
			// Encryption is rejected before any byte is written to the stream.
			if(algorithm != CryptoAlgorithm.None)
				PdsStreamUtils.ThrowEncryptionNotSupportedException();

			PdsStreamWriter pdsWritrt = new PdsStreamWriter(stream, algorithm, key);
			return pdsWritrt;
		}
		
		///<summary>
		/// return a pds stream reader
		///</summary>
		internal static PdsStreamReader GetPdsReader(Stream stream, Object key)
		{
			PdsStreamReader pdsReader = new PdsStreamReader(stream, key);			
			return pdsReader;
		}
		
		///<summary>
		/// returns a full functional output stream
		///</summary> 
		public static IObjectOutput GetOutputStream(Stream stream, CryptoAlgorithm algorithm, Object key)
		{
			return PdsStreamFactory.GetPdsWriter(stream, algorithm, key);
		}

		///<summary>
		/// returns a full functional input stream
		///</summary>
		public static IObjectInput GetInputStream(Stream stream, Object key)
		{
			return PdsStreamFactory.GetPdsReader(stream, key);
		}
	}
}

namespace TorreNia.LanveMex.pds.stream
{
	using System;
	
	/// <summary>
	/// Contains helper function to minimize the doubles in code
	/// </summary>
	internal static class PdsStreamUtils
	{
		/// <summary>
		/// Throws the encription not supported exception.
		/// </summary>
		public static void ThrowEncryptionNotSupportedException()
		{
			throw new NotSupportedException("Stream encription is not supported yet.");
		}

		///<summary>
		///Throws the invalid pds2 stream format exception.
		///</summary>
		public static void ThrowInvalidPds2StreamFormatException()
		{
			throw new PdsStreamFormatException("The stream is not a PDS2 stream.");
		}
	}
}

namespace TorreNia.LanveMex.pds
{
	using System;
	using System.IO;
	using TorreNia.LanveMex.common.io;

	public interface IContainer : IDisposable
	{
		void AddBindingHelper (IBindingHelper binder);

		object GetFirstObject(Type type);
		object GetFirstObject(Type type, bool bStrict);
		/// <summary>
		/// In PdsContainer, bStrict true matches the exact type only, and false also returns
		/// objects whose runtime type derives from or implements it.
		/// </summary>
		object[] GetObjects(Type type, bool bStrict);
		object[] GetAllObjects();
		Type[] GetTypes();
		void Write(Stream stream);
		void AddObject(object obj);
		void Close();
	}
}

namespace TorreNia.LanveMex.pds
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using log4net;
	using TorreNia.LanveMex.common.io;
	using TorreNia.LanveMex.common.verification;
	using TorreNia.LanveMex.pds.stream;

	/// <summary>
	/// container class to easily load and save a single object
	/// </summary>
	internal class PdsContainer : IContainer
	{
		ILog log = LogManager.GetLogger(typeof(PdsContainer));
		
		/// <summary>
		/// Kept only for ownership handling in Close and the Reader property; objects are read
		/// through the stored references.
		/// </summary>
		protected IObjectInput m_Reader;
		internal bool m_bOwningReader = false;
		/// <summary>
		/// Entries keyed by full type name; for stream-loaded entries the key is the name the
		/// writer recorded, which is an empty string for null objects.
		/// </summary>
		protected Dictionary<string, List<pds_object_ref>> m_ObjectsStorage = new Dictionary<string, List<pds_object_ref>>();
		/// <summary>
		/// Shared with every BindingHelper created below by reference, so helpers added later are
		/// seen by later reads.
		/// </summary>
		protected List<IBindingHelper> m_BindingHelpers = new List<IBindingHelper>(10);
		
		public PdsContainer(IObjectInput reader)
		{
			this.m_Reader = reader;

			// A PDS reader allows lazy loading, in which only block headers are read now; any
			// other input is read eagerly object by object.
			if(reader is PdsStreamReader)
				InitWithPdsReader((PdsStreamReader)reader);
			else
				InitWithGenericReader(reader);
		}
		
		private void InitWithGenericReader(IObjectInput reader)
		{
			// The loop ends at the first exception, including end of stream; it is logged and the
			// objects gathered so far are kept.
			try
			{
				// Null objects from the generic reader are skipped, since AddObject needs a
				// runtime type.
				while(reader.Position < reader.Length)
				{
					object obj  = reader.ReadObject();
					if( obj != null)
						this.AddObject(obj);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex);
			}
		}

		private void InitWithPdsReader(PdsStreamReader pdsStreamReader)
		{
			// Each call stores a reference without deserializing its data; a block header that
			// fails to parse stops loading, with the error only logged.
			try
			{
				while(pdsStreamReader.Position < pdsStreamReader.Length)
				{
					pds_object_ref obj_ref = pdsStreamReader.ReadNextObjectReference();
					if ( obj_ref != null)
						this.AddObjectRef(obj_ref);
				}
			}
			catch (Exception ex)
			{
				this.log.Error(ex);
			}
		}
		
		/// <summary>
		/// References of the same type name go into one list in file order, so index 0 is the first
		/// such block in the stream.
		/// </summary>
		private void AddObjectRef(pds_object_ref obj_ref)
		{
			string typeName = obj_ref.typename;

		    List<pds_object_ref> refs;
		    if (m_ObjectsStorage.ContainsKey(typeName))
                refs = m_ObjectsStorage[typeName];
            else
            {
                refs = new List<pds_object_ref>();
                m_ObjectsStorage.Add(typeName, refs);
            }

            refs.Add(obj_ref);
		}
		
		public PdsContainer ()
		{
		}

		public PdsContainer(List<object> objects)
		{
			foreach(object obj in objects)
				this.AddObject(obj.GetType().FullName, obj);
		}
		
		/// <summary>
		/// obj must not be null: its runtime type supplies the key.
		/// </summary>
		public void AddObject(object obj)
		{
			this.AddObject(obj.GetType().FullName, obj);
		}
		
		internal void AddObject(string type, object obj)
		{
		    List<pds_object_ref> refs;

		    if (m_ObjectsStorage.ContainsKey(type))
		        refs = m_ObjectsStorage[type];
		    else
		    {
		        refs = new List<pds_object_ref>();
		        m_ObjectsStorage.Add(type, refs);
		    }

            // A reference with no reader and zero position and length; GetValue returns the stored
            // object without reading.
            refs.Add(new pds_object_ref(null, 0, 0, type, obj));
		}
		
		#region IContainer Members

		public IObjectInput Reader
		{
			set
			{
				m_Reader = value;
			}
			get
			{
				return m_Reader;
			}
		}

		/// <summary>
		/// Objects are written grouped by type list, in the dictionary's enumeration order, which
		/// need not match the order they were added or read; lazily loaded entries are deserialized
		/// here.
		/// </summary>
		public void Write(Stream stream)
		{
			IObjectOutput writer = PdsFactory.GetWriter(stream);
			
			//every list
			foreach (List<pds_object_ref> typed_list in m_ObjectsStorage.Values)
			{
				foreach (pds_object_ref obj_ref in typed_list)
					writer.WriteObject(obj_ref.GetValue(new BindingHelper(m_BindingHelpers)));
			}

			writer.Flush();
		}

		#endregion

		#region IContainer Members

		public void AddBindingHelper(IBindingHelper binder)
		{
			// The same helper instance is registered at most once.
			if(!m_BindingHelpers.Contains(binder))
				m_BindingHelpers.Add(binder);
		}
		#endregion

		#region BindingHelper

		private class BindingHelper : IBindingHelper
		{
			ILog log = LogManager.GetLogger(typeof(BindingHelper));
			private List<IBindingHelper> m_helpers;

			public BindingHelper(List<IBindingHelper> helpers)
			{
				m_helpers = helpers;
			}
			
			#region IBindingHelper Members

			/// <summary>
			/// Helpers are tried in the order added and the first non-null assembly wins; a helper
			/// that throws is logged and the next is tried; null means none could resolve it.
			/// </summary>
			public System.Reflection.Assembly ResolveAssembly(string name)
			{
				foreach (IBindingHelper helper in m_helpers)
				{
					try
					{
						System.Reflection.Assembly asssembly = helper.ResolveAssembly(name);
						if(asssembly != null)
							return asssembly;
					}
					catch(Exception ex)
					{
						this.log.Error(ex);
					}
				}
				return null;
			}

			/// <summary>
			/// Same first-match rule as ResolveAssembly, applied to type names.
			/// </summary>
			public Type ResolveType(string typename)
			{
				foreach (IBindingHelper helper in m_helpers)
				{
					try
					{
						Type type = helper.ResolveType(typename);
						if(type != null)
							return type;
					}
					catch(Exception ex)
					{
						this.log.Error(ex);
					}
				}
				return null;
			}
			#endregion
		}
		#endregion


		#region IContainer Members

		/// <summary>
		/// Forces every entry to load, which may read every block from the stream.
		/// </summary>
		protected List<object> GetValues()
		{
			List<object> values = new List<object>();

		    foreach (List<pds_object_ref> objRefListPerType in m_ObjectsStorage.Values)
		        foreach (pds_object_ref objRef in objRefListPerType)
		            values.Add(objRef.GetValue(new BindingHelper(m_BindingHelpers)));

		    return values;
		}

	    /// <summary>
	    /// Matches only entries stored under exactly type.FullName, so derived types and interfaces
	    /// are not included.
	    /// </summary>
	    protected List<object> GetValues(Type type)
		{
			if (m_ObjectsStorage.ContainsKey( type.FullName))
			{
				List<pds_object_ref> refs = m_ObjectsStorage[ type.FullName];
				List<object> values = new List<object> (refs.Count);
				foreach (pds_object_ref objRef in refs)
					values.Add(objRef.GetValue(new BindingHelper(m_BindingHelpers)));
				return values;
			}
			return new List<object>();
			
		}
		#endregion

		#region IContainer Members

		/// <summary>
		/// Strict lookup by exact full name; any read error is logged and null returned.
		/// </summary>
		public object GetFirstObject(Type type)
		{
			//strict way
			string name = type.FullName;
		    try
			{
				if (m_ObjectsStorage.ContainsKey(name) &&
                    0 < m_ObjectsStorage[name].Count)
				{
					return m_ObjectsStorage[name][0].GetValue(new BindingHelper(m_BindingHelpers));
				}
			}
			catch (Exception ex)
			{
				log.Error(ex);
			}
		    return null;
		}

		public object GetFirstObject(Type type, bool bStrict)
		{
		    try
			{
		        // Non-strict lookup goes through GetObjects, which loads every object to learn
		        // their runtime types, and takes the first match; all exceptions here are
		        // swallowed without logging.
		        if (bStrict)
		        {
		            return GetFirstObject(type);
		        }
		        object[] objects = GetObjects(type, bStrict);
		        if (0 < objects.Length)
		            return objects[0];
		    }
		    catch{}
			return null;
		}

	    public object[] GetObjectsArray(Type type, bool bStrict)
		{
			// GetObjects returns an array, which is an ICollection, so this copies it into a new
			// array.
			System.Collections.ICollection list = GetObjects(type, bStrict);
			if(list != null)
			{
				object[] objects = new object[list.Count];
				list.CopyTo(objects, 0);
				return objects;
			}
			return new object[0];
		}

		public object[] GetAllObjects()
		{
			return this.GetValues().ToArray();
		}

	    public object[] GetObjects(Type type, bool bStrict)
		{
			bool matchTypeItselfOnly = bStrict;
			
			if (type == null)
				throw new ArgumentNullException();
			
			// An interface never equals an object's runtime type, so strict matching is dropped
			// for interfaces and the assignable search below is used instead.
			if (matchTypeItselfOnly)
				matchTypeItselfOnly = !type.IsInterface;
			
			if (matchTypeItselfOnly)
				return this.GetValues(type).ToArray();

			// Example: with objects stored under class B deriving from A, GetObjects(typeof(A),
			// false) finds runtime type B, A.IsAssignableFrom(B) is true, and the values stored
			// under B's full name are returned.
			Type[] types = this.GetTypes();
			List<object> objects = new List<object>();
			List<object> moreObjects = new List<object>();
			
			foreach(Type t in types)
			{
				if(type.IsAssignableFrom(t))
				{
					moreObjects = this.GetValues(t);
					if ((moreObjects != null) && (moreObjects.Count > 0))
						objects.AddRange(moreObjects);
				}
			}
			return objects.ToArray();
		}

	    /// <summary>
	    /// Loads every entry and returns the distinct runtime types in first-seen order, skipping
	    /// nulls.
	    /// </summary>
	    public Type[] GetTypes()
		{
			List<Type> types = new List<Type>();
			List<object> objs = this.GetValues();
			
			foreach(object obj in objs)
			{
				if (obj == null)
					continue;
				Type type = obj.GetType(); 
				if(!types.Contains(type))
					types.Add(type);
			}
			return types.ToArray();
		}

		#endregion
		public void Close()
		{
			// Storage is cleared even when the reader is not owned; the reader is released before
			// disposal, so a second Close does nothing further.
			m_ObjectsStorage.Clear();
			if (m_bOwningReader && m_Reader != null)
			{
				IDisposable disposable = m_Reader as IDisposable;
				m_Reader = null;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			this.Close();
		}

		#endregion
	}
}

namespace TorreNia.LanveMex.pds
{
	using System.IO;
	using TorreNia.LanveMex.common.io;
	using System.Collections.Generic;
	using TorreNia.LanveMex.common.verification;
	using TorreNia.LanveMex.pds.stream;
	
	public class PdsFactory
	{
		public static IObjectOutput GetWriter(string path)
		{
			// FileMode.Create truncates an existing file; the writer owns the file and closes it
			// when disposed.
			Stream file = new FileStream(path, FileMode.Create);
			return GetWriter(file);
		}
		
		public static IObjectInput GetReader(string path)
		{
			FileStream file = null;
			try
			{
				// Opened read-only while allowing other readers; if constructing the reader fails,
				// for example on a wrong signature, the file is closed before the exception is
				// rethrown.
				file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
				return GetReader(file);
			}
			catch
			{
				if(file != null)
					file.Close();
				throw;
			}
		}

		///<summary>
		/// this performance version of a stream writer
		/// it takes ownership of the given stream
		/// </summary>
		public static IObjectOutput GetWriter(Stream stream)
		{
			PdsStreamWriter writer = PdsStreamFactory.GetPdsWriter(stream, CryptoAlgorithm.None, null);
			// Ownership means disposing the writer also closes the given stream.
			writer.m_bOwningTargetStream = true;
 
			return writer;
		}

		///<summary>
		/// this performance version of a stream reader
		/// it takes ownership of the given stream
		/// </summary>
		public static IObjectInput GetReader(Stream stream)
		{
			PdsStreamReader reader = PdsStreamFactory.GetPdsReader(stream, null);
			reader.m_bOwningTargetStream = true;
            			
			return reader;
		}
		
		public static IContainer GetContainer(string path)
		{
			// Ownership chains here: the container owns the reader and the reader owns the file,
			// so disposing the container closes the file.
			TorreNia.LanveMex.pds.PdsContainer container = new TorreNia.LanveMex.pds.PdsContainer(GetReader(path));
			container.m_bOwningReader = true;
			return container;
		}
		
		public static IContainer GetContainer(Stream stream)
		{
			// The reader owns the stream but the container does not own the reader, so closing the
			// container does not dispose the reader or close the stream.
			return new TorreNia.LanveMex.pds.PdsContainer(GetReader(stream));
		}
		
		public static IContainer GetContainer()
		{
			return new TorreNia.LanveMex.pds.PdsContainer();
		}
		
		public static IContainer GetContainer(List<object> objects)
		{
			return new TorreNia.LanveMex.pds.PdsContainer(objects);
		}

		public static IContainer GetContainer(IObjectInput reader)
		{
			// No ownership flags are set; the caller remains responsible for disposing the reader.
			return new TorreNia.LanveMex.pds.PdsContainer(reader);
		}
	}
}

namespace TorreNia.LanveMex.pds.stream
{
	using System;

	/// <summary>
	/// This Exception is thrown when a given stream is not a valid PDS stream.
	/// </summary>
	public class PdsStreamFormatException : Exception
	{
		public PdsStreamFormatException(string msg)
			:base(msg) {}
	}
}

namespace TorreNia.LanveMex.pds.stream
{
	///<summary>
	/// Defines encrypting algorithms.
	///</summary> 
	public enum CryptoAlgorithm : int
	{
		/// <summary>
		/// Only None is accepted by PdsStreamFactory.GetPdsWriter; any other value raises
		/// NotSupportedException there before the stream is touched.
		/// </summary>
		None,
		ROT13,
		XOR,
	}
}

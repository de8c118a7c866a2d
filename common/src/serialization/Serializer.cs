/*
 * Writing walks the graph depth first. Serialize picks a tag for each value, while WriteType and
 * WriteBody put each type name and field layout into the stream once; later values refer to a type
 * by index, and repeated objects refer to their first copy. Reading follows the same order:
 * ReadValue dispatches on the tag, ReadType and ReadLayout rebuild the same type tables, and
 * objects are registered before their fields so cycles resolve. The per-instance tables grow
 * across calls until ResetCache, so writer and reader must reset at the same points. Every byte
 * passes through the registered stream parsers, first to last when writing and last to first when
 * reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using log4net;

using SerializationMode = TorreNia.LanveMex.common.io.SerializationMode;
using TorreNia.LanveMex.common.serialization.attributes;
using TorreNia.LanveMex.common.serialization.exception;
using TorreNia.LanveMex.common.serialization.interfaces;

namespace TorreNia.LanveMex.common.serialization
{
	/// <summary>
	/// Binary object graph serializer behind the CF object streams of common.io.
	/// A value is a tag byte and its data:
	///   0 null; a TypeCode value (DBNull .. String) for a primitive, decimal, DateTime or string;
	///   ENUM type value; TYPE type; REF index of an object written before (since the last ResetCache);
	///   ARRAY element type, rank, lengths, elements (primitive elements as raw bytes);
	///   OBJECT type body; VALUE type body (a struct, not kept for references).
	/// A type is written the first time as 0, assembly name, full name; later as its index + 1.
	/// The first body of a type starts with its layout: the number and the names of its fields
	/// (-1: the body is written by an overrider). A body holds the field values in layout order.
	/// Fields marked [NonSerialized] are not written; on reading, fields are matched by name, so a
	/// field that is not in the stream keeps the value its constructor gave it.
	/// SmallSize writes int and long values, counts and indexes in 7-bit groups, Compact in 4 or 8 bytes.
	/// </summary>
	public class Serializer
	{
		private static ILog log = LogManager.GetLogger(typeof(Serializer));

		/// <summary>
		/// Tags 20 and up lie above every TypeCode value (String is 18), so one byte separates
		/// primitives from the other kinds; NULL shares 0 with TypeCode.Empty.
		/// </summary>
		private const byte NULL = 0, ENUM = 20, TYPE = 21, REF = 22, ARRAY = 23, OBJECT = 24, VALUE = 25;
		/// <summary>
		/// Written in place of a field count when an overrider writes the body, so no field names
		/// follow.
		/// </summary>
		private const int CUSTOM = -1;

		/// <summary>
		/// Index-aligned: Names[i] is the stream name of Fields[i].
		/// </summary>
		private class Layout
		{
			public FieldInfo[] Fields;
			public string[] Names;
		}

		/// <summary>
		/// One entry per type per cache; Index is its position in first-written order, and later
		/// references to the type write Index + 1.
		/// </summary>
		private class TypeEntry
		{
			public int Index;
			public Type Type;
			public FieldInfo[] Fields; // null until the first body of the type
			/// <summary>
			/// On reading, this is set from the layout count: true when that count was CUSTOM.
			/// </summary>
			public bool Custom;
		}

		/// <summary>
		/// Static and locked in GetLayout, because a type's field layout is the same for every
		/// instance.
		/// </summary>
		private static Dictionary<Type, Layout> m_Layouts = new Dictionary<Type, Layout>();

		private readonly bool m_bSmallSize;
		private Dictionary<Type, IOverrider> m_Overriders = new Dictionary<Type, IOverrider>();
		private Dictionary<Type, MethodInfo> m_Surrogates = new Dictionary<Type, MethodInfo>();
		private List<IBindingHelper> m_Binders = new List<IBindingHelper>();
		private List<IStreamParser> m_Parsers = new List<IStreamParser>();

		/// <summary>
		/// Writer tables: types keyed by Type, objects by reference identity through
		/// ObjectIDGenerator, which numbers them from 1.
		/// </summary>
		private Dictionary<Type, TypeEntry> m_WrittenTypes = new Dictionary<Type, TypeEntry>();
		private ObjectIDGenerator m_WrittenObjects = new ObjectIDGenerator();
		/// <summary>
		/// Reader tables, filled in the order the writer assigned indexes, so index n in the stream
		/// is item n here.
		/// </summary>
		private List<TypeEntry> m_ReadTypes = new List<TypeEntry>();
		private List<object> m_ReadObjects = new List<object>();

		private object m_PartiallyRestoredGraph;
		/// <summary>
		/// Nesting depth of Deserialize, including calls an overrider makes back into this
		/// instance; only depth 1 clears or sets the partial graph.
		/// </summary>
		private int m_nDepth;
		/// <summary>
		/// Scratch space for one encoded number (up to 10 varint bytes or 8 fixed bytes), a single
		/// byte, or a string of up to 16 bytes.
		/// </summary>
		private byte[] m_Buffer = new byte[16];

		public Serializer(SerializationMode mode)
		{
			m_bSmallSize = (mode != SerializationMode.Compact);
		}

		/// <summary>
		/// The outermost object of the last Deserialize call, as far as it was read (also after a failure).
		/// </summary>
		public object PartiallyRestoredGraph
		{
			get { return m_PartiallyRestoredGraph; }
		}

		public void AddOverrider(Type typeOverrider)
		{
			object[] attributes = typeOverrider.GetCustomAttributes(typeof(OverriderAttribute), false);
			if (attributes.Length == 0)
			{
				throw new ArgumentException(typeOverrider + " has no OverriderAttribute.");
			}
			// Keyed by the overridden type, so a later overrider for the same type replaces the
			// earlier one; the true argument allows a non-public parameterless constructor.
			m_Overriders[((OverriderAttribute)attributes[0]).OverriddenType] = (IOverrider)Activator.CreateInstance(typeOverrider, true);
		}

		public void AddSurrogate(Type typeSurrogate)
		{
			// Each static method carrying SurrogateAttribute becomes the factory for its type;
			// CreateInstance calls it with the type as the only argument.
			foreach (MethodInfo method in typeSurrogate.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				foreach (SurrogateAttribute attribute in method.GetCustomAttributes(typeof(SurrogateAttribute), false))
				{
					m_Surrogates[attribute.SurrogatedType] = method;
				}
			}
		}

		public void AddBinder(IBindingHelper binder)
		{
			// The order of adding is the order in which ResolveType asks the binders.
			if (!m_Binders.Contains(binder))
			{
				m_Binders.Add(binder);
			}
		}

		public void RegisterStreamParser(IStreamParser parser)
		{
			// Order matters: WriteBytes runs parsers first to last, and ReadBytes runs them last
			// to first.
			m_Parsers.Add(parser);
		}

		/// <summary>
		/// Forgets the types and objects written or read so far; the next value stands alone.
		/// </summary>
		public void ResetCache()
		{
			// Both ends must reset at the same points, since type and object indexes in the stream
			// count from the last reset.
			m_WrittenTypes.Clear();
			m_WrittenObjects = new ObjectIDGenerator();
			m_ReadTypes.Clear();
			m_ReadObjects.Clear();
		}

		public void Reset()
		{
			ResetCache();
			m_PartiallyRestoredGraph = null;
		}

		#region Writing

		public void Serialize(Stream serializationStream, object graph)
		{
			Stream s = serializationStream;
			// IsTransient is tested on the runtime type, so a delegate held in an object field is
			// written as null and reads back as null.
			if (graph == null || IsTransient(graph.GetType()))
			{
				WriteByte(s, NULL);
				return;
			}
			Type t = graph.GetType();
			// Enums come before the TypeCode test because GetTypeCode of an enum gives its
			// underlying integer code; otherwise they would read back as plain integers. UInt64
			// enums are reinterpreted as long so values above long.MaxValue keep their bits.
			if (t.IsEnum)
			{
				WriteByte(s, ENUM);
				WriteType(s, t);
				WriteLong(s, Type.GetTypeCode(t) == TypeCode.UInt64 ? unchecked((long)Convert.ToUInt64(graph)) : Convert.ToInt64(graph));
				return;
			}
			// Type has TypeCode.Object, so it is caught here before the reference path and written
			// by name instead of by fields.
			if (graph is Type)
			{
				WriteByte(s, TYPE);
				WriteType(s, (Type)graph);
				return;
			}
			// Strings, decimals, DateTime, DBNull and primitives are written inline and never
			// shared by REF, so a string that appears twice is stored twice.
			TypeCode code = Type.GetTypeCode(t);
			if (code != TypeCode.Object)
			{
				WriteByte(s, (byte)code);
				WritePrimitive(s, code, graph);
				return;
			}
			// Boxed structs get no object ID, which matches ReadObject not registering VALUE
			// bodies.
			if (t.IsValueType)
			{
				WriteByte(s, VALUE);
				WriteBody(s, WriteType(s, t), graph);
				return;
			}
			bool bFirstTime;
			// The ID is assigned before the body is written, and the reader registers the object
			// before its fields, so a cycle back to this object becomes a REF. IDs start at 1, and
			// REF stores id - 1 so the reader's list can be indexed from 0.
			long id = m_WrittenObjects.GetId(graph, out bFirstTime);
			if (!bFirstTime)
			{
				WriteByte(s, REF);
				WriteInt(s, (int)id - 1);
				return;
			}
			if (t.IsArray)
			{
				WriteByte(s, ARRAY);
				WriteArray(s, (Array)graph);
				return;
			}
			WriteByte(s, OBJECT);
			WriteBody(s, WriteType(s, t), graph);
		}

		private void WriteBody(Stream s, TypeEntry entry, object graph)
		{
			if (entry.Fields == null)
			{
				entry.Custom = m_Overriders.ContainsKey(entry.Type);
				Layout layout = GetLayout(entry.Type);
				// A custom type gets an empty field list, so Fields is no longer null and the
				// layout is written only once per cache.
				entry.Fields = entry.Custom ? new FieldInfo[0] : layout.Fields;
				WriteInt(s, entry.Custom ? CUSTOM : layout.Names.Length);
				foreach (string name in entry.Custom ? new string[0] : layout.Names)
				{
					WriteString(s, name);
				}
			}
			if (entry.Custom)
			{
				m_Overriders[entry.Type].Serialize(this, s, graph);
				return;
			}
			foreach (FieldInfo field in entry.Fields)
			{
				Serialize(s, field.GetValue(graph));
			}
		}

		private void WriteArray(Stream s, Array array)
		{
			Type elementType = array.GetType().GetElementType();
			WriteType(s, elementType);
			WriteInt(s, array.Rank);
			for (int d = 0; d < array.Rank; d++)
			{
				WriteInt(s, array.GetLength(d));
			}
			// Primitive elements are copied as raw memory bytes; ByteLength is length times
			// element size, e.g. 24 bytes for a double[3]. Other elements, including decimals and
			// strings, go one by one through Serialize in foreach order.
			if (elementType.IsPrimitive)
			{
				byte[] bytes = new byte[Buffer.ByteLength(array)];
				Buffer.BlockCopy(array, 0, bytes, 0, bytes.Length);
				WriteBytes(s, bytes, bytes.Length);
				return;
			}
			foreach (object item in array)
			{
				Serialize(s, item);
			}
		}

		private TypeEntry WriteType(Stream s, Type t)
		{
			TypeEntry entry;
			if (m_WrittenTypes.TryGetValue(t, out entry))
			{
				// Index + 1 lets 0 mark a new type, so the first type written is later referred to
				// as 1.
				WriteInt(s, entry.Index + 1);
				return entry;
			}
			entry = new TypeEntry();
			entry.Type = t;
			// Entries are added only here, so Index counts up from 0 in first-write order.
			entry.Index = m_WrittenTypes.Count;
			m_WrittenTypes.Add(t, entry);
			WriteInt(s, 0);
			WriteString(s, t.Assembly.GetName().Name);
			WriteString(s, t.FullName);
			return entry;
		}

		private void WritePrimitive(Stream s, TypeCode code, object v)
		{
			switch (code)
			{
				case TypeCode.Boolean: WriteByte(s, (bool)v ? (byte)1 : (byte)0); break;
				case TypeCode.Char: WriteFixed(s, (char)v, 2); break;
				case TypeCode.SByte: WriteByte(s, unchecked((byte)(sbyte)v)); break;
				case TypeCode.Byte: WriteByte(s, (byte)v); break;
				case TypeCode.Int16: WriteFixed(s, (short)v, 2); break;
				case TypeCode.UInt16: WriteFixed(s, (ushort)v, 2); break;
				// Only Int32 and Int64 (and enum values) use the mode's variable-size coding;
				// every other width is always fixed little-endian.
				case TypeCode.Int32: WriteInt(s, (int)v); break;
				case TypeCode.UInt32: WriteFixed(s, (uint)v, 4); break;
				case TypeCode.Int64: WriteLong(s, (long)v); break;
				case TypeCode.UInt64: WriteFixed(s, unchecked((long)(ulong)v), 8); break;
				// Floats and doubles are stored by bit pattern, so NaN and negative zero
				// round-trip.
				case TypeCode.Single: WriteFixed(s, BitConverter.ToInt32(BitConverter.GetBytes((float)v), 0), 4); break;
				case TypeCode.Double: WriteFixed(s, BitConverter.DoubleToInt64Bits((double)v), 8); break;
				// ToBinary keeps the DateTime's Kind together with its ticks.
				case TypeCode.DateTime: WriteFixed(s, ((DateTime)v).ToBinary(), 8); break;
				case TypeCode.String: WriteString(s, (string)v); break;
				case TypeCode.Decimal:
					foreach (int part in decimal.GetBits((decimal)v))
					{
						WriteFixed(s, part, 4);
					}
					break;
			}
		}

		private void WriteInt(Stream s, int v)
		{
			// Zigzag maps small negative numbers to small unsigned ones: -1 becomes 1, 1 becomes
			// 2, and 300 becomes 600, which the varint writes as D8 04.
			if (m_bSmallSize)
				WriteVarint(s, (uint)((v << 1) ^ (v >> 31)));
			else
				WriteFixed(s, v, 4);
		}

		private void WriteLong(Stream s, long v)
		{
			if (m_bSmallSize)
				WriteVarint(s, (ulong)((v << 1) ^ (v >> 63)));
			else
				WriteFixed(s, v, 8);
		}

		private void WriteVarint(Stream s, ulong u)
		{
			int n = 0;
			// Seven bits per byte, low group first, with the high bit set on every byte but the
			// last; a ulong needs at most 10 bytes.
			while (u >= 0x80)
			{
				m_Buffer[n++] = (byte)(u | 0x80);
				u >>= 7;
			}
			m_Buffer[n++] = (byte)u;
			WriteBytes(s, m_Buffer, n);
		}

		private void WriteFixed(Stream s, long v, int size)
		{
			for (int i = 0; i < size; i++)
			{
				// Little-endian: byte i holds bits 8i to 8i+7.
				m_Buffer[i] = (byte)(v >> (8 * i));
			}
			WriteBytes(s, m_Buffer, size);
		}

		private void WriteString(Stream s, string v)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(v);
			// The length is the count of UTF-8 bytes, not of characters.
			WriteInt(s, bytes.Length);
			WriteBytes(s, bytes, bytes.Length);
		}

		private void WriteByte(Stream s, byte v)
		{
			m_Buffer[0] = v;
			WriteBytes(s, m_Buffer, 1);
		}

		private void WriteBytes(Stream s, byte[] buffer, int count)
		{
			// Parsers may change or replace the array, so they work on a copy and the caller's
			// array is not altered.
			if (m_Parsers.Count > 0)
			{
				byte[] copy = new byte[count];
				Buffer.BlockCopy(buffer, 0, copy, 0, count);
				buffer = copy;
				foreach (IStreamParser parser in m_Parsers)
				{
					parser.Output(ref buffer, 0, count);
				}
			}
			s.Write(buffer, 0, count);
		}

		#endregion

		#region Reading

		public object Deserialize(Stream serializationStream)
		{
			// Only the outermost call clears the partial graph; nested calls from ReadObject,
			// ReadArray or an overrider keep it.
			if (m_nDepth == 0)
			{
				m_PartiallyRestoredGraph = null;
			}
			m_nDepth++;
			try
			{
				return ReadValue(serializationStream);
			}
			finally
			{
				// Placed in finally so the depth returns to 0 after a failed read, and the next
				// call again counts as outermost.
				m_nDepth--;
			}
		}

		private object ReadValue(Stream s)
		{
			byte tag = ReadByte(s);
			switch (tag)
			{
				case NULL:
					return null;
				case ENUM:
					Type enumType = ReadType(s).Type;
					return Enum.ToObject(enumType, ReadLong(s));
				case TYPE:
					return ReadType(s).Type;
				case REF:
					// The index counts objects in the order Register saw them since the last
					// reset.
					return m_ReadObjects[ReadInt(s)];
				case ARRAY:
					return ReadArray(s);
				case OBJECT:
				case VALUE:
					return ReadObject(s, tag == OBJECT);
			}
			// Tags 1 (TypeCode.Object) and 17 pass this test and reach the throw at the end of
			// ReadPrimitive.
			if (tag > (byte)TypeCode.String)
			{
				throw new SerializationException("Unknown value tag " + tag + " in the stream.");
			}
			return ReadPrimitive(s, (TypeCode)tag);
		}

		private object ReadObject(Stream s, bool bReference)
		{
			TypeEntry entry = ReadType(s);
			// The layout follows the type only in that type's first body after a reset.
			if (entry.Fields == null)
			{
				ReadLayout(s, entry);
			}
			IOverrider overrider = null;
			// A stream whose body was written by an overrider cannot be read without one
			// registered for the same type.
			if (entry.Custom && !m_Overriders.TryGetValue(entry.Type, out overrider))
			{
				throw new SerializationException("No overrider is registered for " + entry.Type + ".");
			}
			object obj = overrider != null ? overrider.CreateInstance(this, s, entry.Type) : CreateInstance(entry.Type);
			// Only OBJECT bodies take an index, since VALUE bodies were given none when written.
			if (bReference)
			{
				Register(obj);
			}
			if (overrider != null)
			{
				overrider.PopulateObject(this, s, obj);
				return obj;
			}
			// Each stream value is read even when its field slot is null, so the stream position
			// stays correct.
			foreach (FieldInfo field in entry.Fields)
			{
				object v = Deserialize(s);
				if (field == null)
				{
					continue;
				}
				// null fits only reference and Nullable fields, and a non-null value must be an
				// instance of the field type. For example, a stored int meeting a field now
				// declared long is refused and logged, and the field keeps its constructor value.
				if (v == null ? (!field.FieldType.IsValueType || Nullable.GetUnderlyingType(field.FieldType) != null) : field.FieldType.IsInstanceOfType(v))
					field.SetValue(obj, v);
				else
					log.WarnFormat("Value {0} does not fit field {1} of {2}; the field is left as it is.", v, field.Name, entry.Type);
			}
			return obj;
		}

		private void ReadLayout(Stream s, TypeEntry entry)
		{
			int count = ReadInt(s);
			entry.Custom = (count == CUSTOM);
			// A CUSTOM count gives an empty array, which also marks the layout as read.
			entry.Fields = new FieldInfo[entry.Custom ? 0 : count];
			Layout layout = GetLayout(entry.Type);
			for (int i = 0; i < entry.Fields.Length; i++)
			{
				string name = ReadString(s);
				// Names are matched against the loaded type's layout, so fields may be reordered,
				// added or removed between writing and reading.
				int at = Array.IndexOf(layout.Names, name);
				if (at >= 0)
					entry.Fields[i] = layout.Fields[at];
				else
					log.WarnFormat("Field {0} of {1} is not in the loaded type; its value is skipped.", name, entry.Type);
			}
		}

		private object CreateInstance(Type t)
		{
			MethodInfo surrogate;
			if (m_Surrogates.TryGetValue(t, out surrogate))
			{
				return surrogate.Invoke(null, new object[] { t });
			}
			if (t.IsValueType)
			{
				return Activator.CreateInstance(t);
			}
			// Any visibility is accepted; that constructor gives fields missing from the stream
			// their values.
			ConstructorInfo constructor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (constructor == null)
			{
				throw new SerializationException(string.Format("Type {0} has no parameterless constructor and no surrogate.", t));
			}
			return constructor.Invoke(null);
		}

		private void Register(object obj)
		{
			m_ReadObjects.Add(obj);
			// Depth 1 means this object belongs to the outermost call, so it becomes the partial
			// graph before its fields are read.
			if (m_nDepth == 1)
			{
				m_PartiallyRestoredGraph = obj;
			}
		}

		private Array ReadArray(Stream s)
		{
			Type elementType = ReadType(s).Type;
			int[] lengths = new int[ReadInt(s)];
			for (int d = 0; d < lengths.Length; d++)
			{
				lengths[d] = ReadInt(s);
			}
			Array array = Array.CreateInstance(elementType, lengths);
			// Registered before its elements so they can refer back to the array.
			Register(array);
			if (elementType.IsPrimitive)
			{
				int size = Buffer.ByteLength(array);
				Buffer.BlockCopy(ReadBytes(s, new byte[size], size), 0, array, 0, size);
				return array;
			}
			// Converts the flat position n into indexes with the last dimension fastest, the order
			// foreach used when writing: for lengths {2, 3}, n = 4 gives 4 % 3 = 1, rest 1, then 1
			// % 2 = 1, so [1, 1].
			int[] indices = new int[lengths.Length];
			for (int n = 0; n < array.Length; n++)
			{
				for (int d = lengths.Length - 1, rest = n; d >= 0; d--)
				{
					indices[d] = rest % lengths[d];
					rest /= lengths[d];
				}
				array.SetValue(Deserialize(s), indices);
			}
			return array;
		}

		private TypeEntry ReadType(Stream s)
		{
			int n = ReadInt(s);
			if (n > 0)
			{
				// n - 1 undoes the + 1 added by WriteType.
				return m_ReadTypes[n - 1];
			}
			string assemblyName = ReadString(s);
			string typeName = ReadString(s);
			TypeEntry entry = new TypeEntry();
			entry.Type = ResolveType(assemblyName, typeName);
			// Appended in stream order so indexes match the writer's; Fields stays null until
			// ReadObject reads a layout.
			m_ReadTypes.Add(entry);
			return entry;
		}

		/// <summary>
		/// The binders come first (they may map a stored name onto another type), then the assembly.
		/// </summary>
		private Type ResolveType(string assemblyName, string typeName)
		{
			foreach (IBindingHelper binder in m_Binders)
			{
				// A binder is given only the type name, without the assembly.
				Type t = binder.ResolveType(typeName);
				if (t != null)
				{
					return t;
				}
			}
			Assembly assembly = null;
			foreach (IBindingHelper binder in m_Binders)
			{
				// The first binder that returns an assembly wins, and the rest are not asked.
				if ((assembly = binder.ResolveAssembly(assemblyName)) != null)
				{
					break;
				}
			}
			if (assembly == null)
			{
				assembly = LoadAssembly(assemblyName);
			}
			Type type = assembly.GetType(typeName, false);
			if (type == null)
			{
				throw new TypeNotFoundException(typeName, assemblyName);
			}
			return type;
		}

		private static Assembly LoadAssembly(string name)
		{
			// An assembly already loaded with the same simple name is used first.
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.GetName().Name == name)
				{
					return assembly;
				}
			}
			try
			{
				return Assembly.Load(name);
			}
			catch (Exception ex)
			{
				// Any load failure is rethrown as AssemblyNotFoundException with the cause inside.
				throw new AssemblyNotFoundException(name, ex);
			}
		}

		private object ReadPrimitive(Stream s, TypeCode code)
		{
			switch (code)
			{
				case TypeCode.DBNull: return DBNull.Value;
				case TypeCode.Boolean: return ReadByte(s) != 0;
				case TypeCode.Char: return (char)ReadFixed(s, 2);
				case TypeCode.SByte: return unchecked((sbyte)ReadByte(s));
				case TypeCode.Byte: return ReadByte(s);
				// ReadFixed zero-extends, so the cast restores the sign: -2 stored as FE FF reads
				// as 65534 and becomes -2.
				case TypeCode.Int16: return unchecked((short)ReadFixed(s, 2));
				case TypeCode.UInt16: return unchecked((ushort)ReadFixed(s, 2));
				case TypeCode.Int32: return ReadInt(s);
				case TypeCode.UInt32: return unchecked((uint)ReadFixed(s, 4));
				case TypeCode.Int64: return ReadLong(s);
				case TypeCode.UInt64: return unchecked((ulong)ReadFixed(s, 8));
				case TypeCode.Single: return BitConverter.ToSingle(BitConverter.GetBytes(unchecked((int)ReadFixed(s, 4))), 0);
				case TypeCode.Double: return BitConverter.Int64BitsToDouble(ReadFixed(s, 8));
				case TypeCode.DateTime: return DateTime.FromBinary(ReadFixed(s, 8));
				case TypeCode.String: return ReadString(s);
				case TypeCode.Decimal:
					int[] bits = new int[4];
					for (int i = 0; i < bits.Length; i++)
					{
						bits[i] = unchecked((int)ReadFixed(s, 4));
					}
					return new decimal(bits);
			}
			throw new SerializationException("Unknown value tag " + (int)code + " in the stream.");
		}

		private int ReadInt(Stream s)
		{
			if (!m_bSmallSize)
			{
				// In Compact mode CUSTOM is stored as FF FF FF FF; that reads as 4294967295, and
				// the unchecked cast turns it back into -1.
				return unchecked((int)ReadFixed(s, 4));
			}
			uint u = unchecked((uint)ReadVarint(s));
			// Undoes zigzag: u = 1 gives 0 ^ -1 = -1, and u = 600 gives 300 ^ 0 = 300.
			return (int)(u >> 1) ^ -(int)(u & 1);
		}

		private long ReadLong(Stream s)
		{
			if (!m_bSmallSize)
			{
				return ReadFixed(s, 8);
			}
			ulong u = ReadVarint(s);
			return (long)(u >> 1) ^ -(long)(u & 1);
		}

		private ulong ReadVarint(Stream s)
		{
			ulong u = 0;
			// At most 10 bytes are read; a longer run of continuation bytes is refused.
			for (int shift = 0; shift < 64; shift += 7)
			{
				byte b = ReadByte(s);
				u |= (ulong)(b & 0x7F) << shift;
				if (b < 0x80)
				{
					return u;
				}
			}
			throw new SerializationException("Malformed number in the stream.");
		}

		private long ReadFixed(Stream s, int size)
		{
			byte[] bytes = ReadBytes(s, m_Buffer, size);
			ulong v = 0;
			for (int i = 0; i < size; i++)
			{
				v |= (ulong)bytes[i] << (8 * i);
			}
			return unchecked((long)v);
		}

		private string ReadString(Stream s)
		{
			int length = ReadInt(s);
			if (length < 0)
			{
				throw new SerializationException("Negative string length in the stream.");
			}
			// Strings of up to 16 bytes reuse m_Buffer, and longer ones get their own array.
			return Encoding.UTF8.GetString(ReadBytes(s, length <= m_Buffer.Length ? m_Buffer : new byte[length], length), 0, length);
		}

		private byte ReadByte(Stream s)
		{
			return ReadBytes(s, m_Buffer, 1)[0];
		}

		/// <summary>
		/// Reads exactly count bytes into buffer and returns it (or the array a stream parser put in its place).
		/// </summary>
		private byte[] ReadBytes(Stream s, byte[] buffer, int count)
		{
			// Stream.Read may return fewer bytes than asked, so it is called until count bytes
			// have arrived; a result of 0 means the stream has ended.
			for (int done = 0; done < count; )
			{
				int n = s.Read(buffer, done, count - done);
				if (n <= 0)
				{
					throw new EndOfStreamException();
				}
				done += n;
			}
			// Runs in the reverse of WriteBytes' order, so the parser applied last on output is
			// applied first on input.
			for (int i = m_Parsers.Count - 1; i >= 0; i--)
			{
				m_Parsers[i].Input(ref buffer, 0, count);
			}
			return buffer;
		}

		#endregion

		/// <summary>
		/// Values that only mean something inside this process (addresses, delegates, reflection
		/// and stack trace objects) are written as null.
		/// </summary>
		private static bool IsTransient(Type t)
		{
			// An array of such values, at any nesting, is transient as a whole.
			while (t.IsArray)
			{
				t = t.GetElementType();
			}
			// Type is excluded from MemberInfo so Type values still go through the TYPE tag.
			return t == typeof(IntPtr) || t == typeof(UIntPtr) || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)
				|| (typeof(MemberInfo).IsAssignableFrom(t) && !typeof(Type).IsAssignableFrom(t))
				|| t == typeof(System.Diagnostics.StackTrace);
		}

		/// <summary>
		/// The instance fields of a type and its base types, without those marked [NonSerialized]. A
		/// name that a derived class already uses is prefixed with the declaring class name.
		/// </summary>
		private static Layout GetLayout(Type type)
		{
			lock (m_Layouts)
			{
				Layout layout;
				if (m_Layouts.TryGetValue(type, out layout))
				{
					return layout;
				}
				List<FieldInfo> fields = new List<FieldInfo>();
				List<string> names = new List<string>();
				// Walks from the most derived class up to, but not including, object.
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.IsNotSerialized)
						{
							continue;
						}
						fields.Add(field);
						// A name already taken by a derived class gets its declaring class's short
						// name in front: if B derives from A and both declare m_X, the names are
						// m_X and A.m_X.
						names.Add(names.Contains(field.Name) ? t.Name + "." + field.Name : field.Name);
					}
				}
				layout = new Layout();
				layout.Fields = fields.ToArray();
				layout.Names = names.ToArray();
				m_Layouts.Add(type, layout);
				return layout;
			}
		}
	}
}

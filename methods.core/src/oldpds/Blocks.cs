using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using TorreNia.LanveMex.common.data;

namespace TorreNia.LanveMex.methods.core.oldpds
{
	/// <summary>
	/// The header of an old-format result file: the ASCII signature "PDS" and a zero byte, then an int32 version.
	/// Anything else is refused.
	/// </summary>
	class FileHeader
	{
		public static readonly byte[] Signature = Encoding.ASCII.GetBytes( "PDS\0" );
		public int version;

		public void Read( Stream stream )
		{
			byte[] signature = new byte[Signature.Length];
			if ( stream.Read( signature, 0, signature.Length ) != signature.Length || Convert.ToBase64String( signature ) != Convert.ToBase64String( Signature ) )
			{
				throw new Exception( "The stream is not an old-format PDS file." );
			}
			version = StreamUtils.ReadInt( stream );
		}
	}

	/// <summary>
	/// The header of one block: its type (int32) and the size of the data that follows (uint32).
	/// </summary>
	class BlockHeader
	{
		public BLOCK_TYPE pds_block_type;
		public ulong block_size;

		public void Read( Stream stream )
		{
			pds_block_type = (BLOCK_TYPE)StreamUtils.ReadInt( stream );
			block_size = StreamUtils.ReadUint( stream );
		}
	}

	/// <summary>
	/// A block of an old-format file, read from the data after its header.
	/// </summary>
	public abstract class Block
	{
		public abstract void Read( Stream stream );
	}

	/// <summary>
	/// The blocks a file's block types are read into; the other types are skipped.
	/// </summary>
	class BlockFactory
	{
		public static Block CreateBlock( BLOCK_TYPE type )
		{
			switch ( type )
			{
				case BLOCK_TYPE.TEST_INFO:
					return new TestInfo();
				case BLOCK_TYPE.PATIENT_INFO:
					return new PatientBlock();
				case BLOCK_TYPE.CHANNEL_DATA:
					return new ChannelData();
				default:
					return null;
			}
		}
	}

	/// <summary>
	/// The blocks of a file by their type, each list in file order (empty for a type the file does not hold).
	/// </summary>
	public class GroupedBlocks
	{
		private Dictionary<Type, List<Block>> m_Groups = new Dictionary<Type, List<Block>>();

		public void Add( Type type, Block block )
		{
			this[type].Add( block );
		}

		public List<Block> this[Type type]
		{
			get
			{
				List<Block> list;
				if ( !m_Groups.TryGetValue( type, out list ) )
				{
					list = new List<Block>();
					m_Groups[type] = list;
				}
				return list;
			}
		}
	}

	/// <summary>
	/// TEST_INFO: the old method id (int32), the start and finish time (COleDateTime each).
	/// </summary>
	public class TestInfo : Block
	{
		public OldMethodIds OldMethodId;
		public DateTime StartTime;
		public DateTime FinishTime;

		public override void Read( Stream stream )
		{
			OldMethodId = (OldMethodIds)StreamUtils.ReadInt( stream );
			StartTime = StreamUtils.ReadCOleDateTime( stream );
			FinishTime = StreamUtils.ReadCOleDateTime( stream );
		}
	}

	/// <summary>
	/// PATIENT_INFO: id (int32), name, sex (int32, as Patient.PatientGender), age in years (int32), division and
	/// position; the strings are length-prefixed ANSI.
	/// </summary>
	public class PatientBlock : Block
	{
		public int id;
		public string Name;
		public Patient.PatientGender Sex;
		public int Age;
		public string Division;
		public string Position;

		public override void Read( Stream stream )
		{
			id = StreamUtils.ReadInt( stream );
			Name = StreamUtils.ReadStringInSystemDefaultAnsiEncoding( stream );
			Sex = (Patient.PatientGender)StreamUtils.ReadInt( stream );
			Age = StreamUtils.ReadInt( stream );
			Division = StreamUtils.ReadStringInSystemDefaultAnsiEncoding( stream );
			Position = StreamUtils.ReadStringInSystemDefaultAnsiEncoding( stream );
		}
	}

	/// <summary>
	/// CHANNEL_DATA: the channel type name (ANSI string), the sampling frequency (double), the word size in bits
	/// (int32), the sample count (int32) and the samples, little-endian, 2 bytes each up to 16 bits, else 4.
	/// </summary>
	public class ChannelData : Block
	{
		public string ChannelTypeName;
		public double SamplingFrequency;
		public int WordSize;
		public int[] Data = new int[0];

		public override void Read( Stream stream )
		{
			BinaryReader reader = new BinaryReader( stream );
			ChannelTypeName = StreamUtils.ReadStringInSystemDefaultAnsiEncoding( stream );
			SamplingFrequency = reader.ReadDouble();
			WordSize = reader.ReadInt32();
			Data = new int[reader.ReadInt32()];
			for ( int i = 0; i < Data.Length; ++i )
			{
				Data[i] = WordSize <= 16 ? reader.ReadInt16() : reader.ReadInt32();
			}
		}
	}
}

/*
 * Builds the input set for method processing. Each given file, stream or container is wrapped into
 * a SingleMethodInputData and paired with the extra database fields at the same index. The wrapped
 * items are kept in one array, exposed through data. ExtractSingleMethodData picks items from that
 * array by the method id stored in each container's TestInfo.
 */
using System;
using System.Collections.Generic;
using TorreNia.LanveMex.common.pds;
using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.common.io;

namespace TorreNia.LanveMex.methods.core.data
{
	/// <summary>
	/// Входные данных метода.
	/// </summary>
	public class InputData : IInputData, IDisposable
	{
		#region Constructors
		/// <summary>
		/// The fields array is indexed without a null check, so it must hold at least as many
		/// entries as file_names. Any failure while opening an item, including that one, is
		/// rethrown as an ArgumentException naming the file.
		/// </summary>
		public InputData( string[] file_names, IExtraDatabaseFields[] fields )
		{
			List<ISingleMethodInputData> list = new List<ISingleMethodInputData>();
			for ( int i = 0; i < file_names.Length; ++i )
			{
				string filename = file_names[i];
				try
				{
					SingleMethodInputData data = new SingleMethodInputData( filename, null );
					data.extra_db_fields = fields[i];
					list.Add( data );
				}
				catch ( Exception e )
				{
					string msg = String.Format( "File {0} passed in file_names array doesn't appear to be a PDS stream.", filename );
					throw new ArgumentException( msg, "file_names", e );
				}
			}
			m_data = list.ToArray();
		}

		public InputData( System.IO.Stream[] streams, IExtraDatabaseFields[] fields )
		{
			List<ISingleMethodInputData> list = new List<ISingleMethodInputData>();
			for ( int i = 0; i < streams.Length; ++i )
			{
				System.IO.Stream stream = streams[i];
				try
				{
					SingleMethodInputData data = new SingleMethodInputData( stream, null );
					// Fields are optional here: with null or a shorter fields array, the remaining
					// items keep whatever extra fields the SingleMethodInputData constructor gave
					// them.
					if ( ( fields != null ) && ( i < fields.Length ) )
					{
						data.extra_db_fields = fields[i];
					}
					list.Add( data );
				}
				catch ( Exception e )
				{
					string msg = "Stream parse error";
					throw new ArgumentException( msg, "stream parse", e );
				}
			}
			m_data = list.ToArray();
		}

		/// <summary>
		/// Конструктор из массива НеполученныхРезультатов (container)
		/// </summary>
		public InputData( IContainer[] containers, IExtraDatabaseFields[] fields )
		{
			List<ISingleMethodInputData> list = new List<ISingleMethodInputData>();
			for ( int i = 0; i < containers.Length; ++i )
			{
				IContainer container = containers[i];
				SingleMethodInputData data = new SingleMethodInputData( container, null );
				// A non-empty fields array must cover every container; otherwise each item gets a
				// fresh ExtraDatabaseFields, so extra_db_fields is set for every item built here.
				if ( ( fields != null ) && ( fields.Length != 0 ) )
				{
					data.extra_db_fields = fields[i];
				}
				else
				{
					data.extra_db_fields = new ExtraDatabaseFields();
				}
				list.Add( data );
			}
			m_data = list.ToArray();
		}
		#endregion
		#region Data members
		/// <summary>
		/// Массив входных данных - тут уже на входе данные предварительного
		/// анализа
		/// </summary>
		private ISingleMethodInputData[] m_data = new ISingleMethodInputData[0];
		#endregion
		#region Properties
		public ISingleMethodInputData[] data
		{
			get
			{
				return m_data;
			}
		}
		#endregion

		#region IInputData Members

		/// <summary>
		/// Returns the index-th (zero-based) item whose TestInfo has the required method id, or
		/// null when fewer match. For ids A, B, A and index 1 with A, the third item is returned.
		/// Each container must hold a TestInfo, since its MethodId is read without a null check.
		/// </summary>
		public ISingleMethodInputData ExtractSingleMethodData( string required_method_id, int index )
		{
			int last_index = 0;
			int cur_index  = 0;
			foreach ( ISingleMethodInputData input_data in m_data )
			{
				TestInfo current_info = input_data.container.GetFirstObject( typeof( TestInfo ), true ) as TestInfo;
				if ( current_info.MethodId == required_method_id )
				{
					if ( cur_index == index )
					{
						return input_data;
					}
					++cur_index;
					++last_index;
				}
			}
			return null;
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion
	}
}

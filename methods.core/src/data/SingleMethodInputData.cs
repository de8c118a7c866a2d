/*
 * Wraps one test's stored data as a PDS2 container for a processor. The file and stream
 * constructors first try the PDS2 reader. When it throws PdsStreamFormatException, they convert
 * the old format through OldPdsAdaptor and leave reader null. A given container is used as it is.
 * The extra database fields stay null until set.
 */
using System.IO;
using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.methods.core.oldpds;
using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.pds.stream;

namespace TorreNia.LanveMex.methods.core.data
{
	/// <summary>
	/// One test's stored data for a processor: its PDS2 container (a file or stream in the old format is converted
	/// through OldPdsAdaptor), the reader it was read with, if any, and the extra database fields.
	/// </summary>
	public class SingleMethodInputData : ISingleMethodInputData
	{
		private IContainer m_Container;
		private IObjectInput m_Reader;
		private IMethodDataProcessor m_SourceProcessor;
		private IExtraDatabaseFields m_ExtraDbFields;

		public SingleMethodInputData( string file_name, IMethodDataProcessor source_processor )
		{
			m_SourceProcessor = source_processor;
			try
			{
				m_Reader = PdsFactory.GetReader( file_name );
				m_Container = PdsFactory.GetContainer( m_Reader );
			}
			catch ( PdsStreamFormatException )
			{
				m_Reader = null;
				// With no method given, the adaptor picks the method from the file's old method
				// id.
				m_Container = OldPdsAdaptor.GetContainterForOldPdsFile( file_name, null );
			}
		}

		public SingleMethodInputData( Stream stream, IMethodDataProcessor source_processor )
		{
			m_SourceProcessor = source_processor;
			// The start is kept so that the old-format reader begins where the failed PDS2 read
			// did, which needs a seekable stream.
			long start = stream.Position;
			try
			{
				m_Reader = PdsFactory.GetReader( stream );
				m_Container = PdsFactory.GetContainer( m_Reader );
			}
			catch ( PdsStreamFormatException )
			{
				m_Reader = null;
				stream.Seek( start, SeekOrigin.Begin );
				m_Container = OldPdsAdaptor.GetContainterForOldPdsStream( stream );
			}
		}

		public SingleMethodInputData( IContainer container, IMethodDataProcessor source_processor )
		{
			m_Container = container;
			m_SourceProcessor = source_processor;
		}

		public IContainer container
		{
			get { return m_Container; }
		}

		public IObjectInput reader
		{
			get { return m_Reader; }
		}

		public IMethodDataProcessor source_processor
		{
			get { return m_SourceProcessor; }
		}

		public IExtraDatabaseFields extra_db_fields
		{
			get { return m_ExtraDbFields; }
			set { m_ExtraDbFields = value; }
		}
	}
}

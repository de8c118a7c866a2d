using System.Data;
using TorreNia.LanveMex.common.export;

namespace TorreNia.LanveMex.methods.core.processing
{
	/// <summary>
	/// Exports the processor's output as one table row: a column for each [Exportable] member of the output data.
	/// </summary>
	public class BasicDataConverter : IMethodDataConverter
	{
		private BasicDataProcessor m_Processor;
		private TypeHandler m_Handler = new TypeHandler();

		public BasicDataConverter( BasicDataProcessor processor )
		{
			m_Processor = processor;
		}

		public void GetExportedData( DataTable table )
		{
			m_Handler.GetExportedData( table, m_Processor.ProcessorOutputData );
		}

		public DataTable GetExportedDataFormat()
		{
			return m_Handler.GetExportedDataFormat( m_Processor.ProcessorOutputData );
		}

		public IMethodDataProcessor Processor
		{
			get { return m_Processor; }
		}

		public void Dispose()
		{
			m_Handler.Dispose();
		}
	}
}

namespace TorreNia.LanveMex.methods.core
{
    using System;
    using System.Data;

    /// <summary>
    /// интерфейс конвертора переводит ивходные тестовые данные и данные обработки результатов
    ///в формат таблицы. Это сделано для того чтоб получить унифицированный способ экспорта данных тестирования
    ///  например в таблицй БД.
    /// </summary>
    //---------------------------------------------------------------------------
    public interface IMethodDataConverter : IDisposable
    {
        void GetExportedData(DataTable table);
        /// <summary>
        /// Describes the table layout that GetExportedData fills.
        /// </summary>
        DataTable GetExportedDataFormat();
        /// <summary>
        /// The processor whose results this converter exports, the one that created it through
        /// GetDataConverter.
        /// </summary>
        IMethodDataProcessor Processor { get; }
    }
}

namespace TorreNia.LanveMex.methods.core.presentation.script
{
    /// <summary>
    /// Интерфейс для экспорта данных через сценарий (плагина общего методического обеспечения)
    /// </summary>
    public interface IMethodDataExport
    {
        /// <summary>
        /// No implementation is shown here, so the meaning of these members cannot be stated beyond
        /// their names.
        /// </summary>
        bool IsCompile { get; }
        bool CompileAndRunExportScript();
    }
}

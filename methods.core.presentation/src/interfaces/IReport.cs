using TorreNia.LanveMex.script;
using PerpetuumSoft.Reporting.DOM;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Этот интерфейс будет использоваться как указатель на объект, реализованный в другом месте.
    // через него с объектом будут проводиться все операции с объектом.

    // Interface you want to expose to the script.
    public interface IReport
    {
        /// <summary>
        /// Report name as scripts see it. It is separate from any page or element name.
        /// </summary>
        string Name { get; set;}

        [ScriptComment("Возвращает страницу с указанным номером (начиная с 0). Создает несуществующую страницу.")]
        IReportPage GetPage(int index);

        [ScriptComment("Возвращает все страницы.")]
        IReportPage[] GetPages();

        [ScriptComment("Возвращает кол-во страниц.")]
        int PageCount { get; }

        // ------------------------------------------------------------
        // Свойства для подготовки сценария к выполнению
        // ------------------------------------------------------------

        string Imports { get; set; }
        /// <summary>
        /// Selects how Imports and CommonScript are treated when the script is prepared. The stored
        /// numeric values 0, 1 and 2 must keep their meaning.
        /// </summary>
        IScriptLanguage ScriptLanguage { get; set; }
        /// <summary>
        /// Code shared by the whole report. It is prepared together with Imports before the script
        /// runs.
        /// </summary>
        string CommonScript { get; set; }
    }
}

using System;

using TorreNia.LanveMex.script;
using TorreNia.LanveMex.script.editor;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	/// <summary>
	/// ScriptHandler обеспечивает доступ к сценарию, открывает файл с исходниками, загружает оттуда сценарий и обеспечивает его <b>компиляция</b>
	/// </summary>
	public interface IScriptHandler
	{
        /// <summary>
        /// Имя файла сценария - из него получаем информацию 
        /// </summary>
        string FileName {	get;	}
        /// <summary>
        /// Id сценария
        /// </summary>
        string Id { get; }

		/// <summary>
		/// Имя для окна 
		/// </summary>
		string Name {	get;	}
		/// <summary>
		/// Комментарии сценарию (описание назначения)
		/// </summary>
		string Comment {	get;	}

        /// <summary>
        /// Можно ли редактировать сценарий
        /// </summary>
        bool CanEditScript { get; }

		/// <summary>
		/// Является ли сценарий сценарием по умолчанию (т.е может ли использоваться вместо индивидуального)
		/// </summary>
		bool IsDefault {	get;	}

        /// <summary>
        /// Является ли сценарий встроенным в плагин или взятым из файла.
        /// </summary>
        bool IsBuiltIn { get; }

        /// <summary>
        /// Загружает данные сценария для последующего редактирования, возвращает директорию сценария,
        /// имя файла сценария и документ сценария
        /// </summary>
        ExternalScript LoadExternalScript();

        /// <summary>
        /// Сохраняет данные сценария в соответствии с полученными параметрами
        /// </summary>
        /// <param name="script">Данные сценария</param>
        void SaveExternalScript(ExternalScript script);

		/// <summary>
		/// Компилирует сценарий из доступных исходников 
		/// </summary>
        /// <param name="PackageId">Идентификатор пакета</param>
        /// <param name="StartupModuleName">Имя модуля, представляющего основной интерфейс сценария (вызов run из него)</param>
        /// <param name="parameters">параметры для передачи в сценарий</param>
		/// <returns>Сценарий, готовый к запуску</returns>
        IScript PrepareExecutableScript(string PackageId, string StartupModuleName, ParamArray parameters);

        
	}
}

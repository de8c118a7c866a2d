using System;
using System.Xml;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
    /// <summary>
    /// Структура данных для доступа к данным сценария
    /// </summary>
    public class ExternalScript
    {
        /// <summary>
        /// Путь к сценарию в системе
        /// </summary>
        public string BaseReferencePath = String.Empty;
        /// <summary>
        /// Имя файла сценария
        /// </summary>
        public string ReferenceFileName = String.Empty;
        /// <summary>
        /// Документ сценария
        /// </summary>
        public XmlDocument script;
    }
}

using System;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
    /// <summary>
    /// Интерфейс, реализуя который можно сотворить скрипт визуализации
    /// </summary>
    public interface IScript
    {
        /// <summary>
        /// Метод для вызова скрипта пользователем
        /// </summary>
        /// <param name="parameters">Параметры сценария</param>
        void Run(ParamArray parameters);
    }
}

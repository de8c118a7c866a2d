using System.Drawing;

using TorreNia.LanveMex.methods.core.presentation.script.controls;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Интерфейс для радара
    /// </summary>
    public interface IRadar : IVisualElement
    {
        #region Свойства
        /// <summary>
        /// Толщина линии осей
        /// </summary>
        [ScriptComment("Толщина осей", "", "")]
        double AxisWidth { get; set; }

        /// <summary>
        /// Цвет линии осей
        /// </summary>
        [ScriptComment("Цвет осей", "", "")]
        Color AxisColor { get; set; }

        /// <summary>
        /// Цвет фона
        /// </summary>
        [ScriptComment("Цвет фона", "", "")]
        Color RadarBackColor { get; set; }

        /// <summary>
        /// Цвет линии графика
        /// </summary>
        [ScriptComment("Цвет графика", "", "")]
        Color GraphColor { get; set; }

        /// <summary>
        /// Толщина линии графика
        /// </summary>
        [ScriptComment("Толщина графика", "", "")]
        double GraphWidth { get; set; }

        /// <summary>
        /// Данные (параметры) для вывода на графике
        /// </summary>
        [ScriptComment("Параметры графика", "", "")]
        int[] Data { set; }
        #endregion
    }
}

using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Управляет внешним видом графика
    /// </summary>
    [ScriptComment("Управляет внешним видом графика.", "", "")]
    public interface IChartDataSeries
    {
        /// <summary>
        /// Заголовок 
        /// </summary>
        [ScriptComment("Подпись графика", "", "")]
        string Title { get; set; }
        /// <summary>
        /// Видимость в легенде
        /// </summary>
        [ScriptComment("Виден ли в \"легенде\"", "", "")]
        bool LegendEntry { get; set; }
        /// <summary>
        /// Тип линии 
        /// </summary>
        [ScriptComment("Стиль линии", "", "")]
        LinePatternEnum LinePattern { get; set; }
        /// <summary>
        /// Цвет линии
        /// </summary>
        [ScriptComment("Цвет линии", "", "")]
        Color LineColor { get; set; }
        /// <summary>
        /// Толщина  линии
        /// </summary>
        [ScriptComment("Цвет линии", "", "")]
        int LineThickness { get; set; }
        /// <summary>
        /// Маркер точек
        /// </summary>
        [ScriptComment("Форма точек", "", "")]
        PointShapeEnum PointShape { get; set; }
        /// <summary>
        /// Размер точек
        /// </summary>
        [ScriptComment("Размер точек", "", "")]
        int PointSize { get; set; }
        /// <summary>
        /// Цвет точек
        /// </summary>
        [ScriptComment("Цвет точек", "", "")]
        Color PointColor { get; set; }
        /// <summary>
        /// Цвет окантовки точек
        /// </summary>
        [ScriptComment("Цвет контура точек", "", "")]
        Color PointOutlineColor { get; set; }
    }
}

using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// The order matches LegendCompassEnum, which starts at North and goes clockwise.
    /// </summary>
    public enum Compass { North, NorthEast, East, SouthEast, South, SouthWest, West, NorthWest, c }

    /// <summary>
    /// This is a function that scripts pass to AddChartFX to compute y from x.
    /// </summary>
    [ScriptCommentResource("InterfacesComments")]
    public delegate double FX(double x);

	///<summary>
	///Интерфейс, задающий ось 
	///</summary>
	public interface IAxes
    { 
        #region Альтернативные настройки

        /// <summary>
        ///Следует ли выбирать шаг по осям автоматически
        /// </summary>
        [ScriptComment("Следует ли выбирать шаг по осям автоматически.", "", "")]
        bool AutoMajorMinor { set; }

        /// <summary>
        /// Ось X
        /// </summary>
        [ScriptComment("Ось Х.", "", "")]
        IAxis X { get; }

        /// <summary>
        /// Ось Y
        /// </summary>
        [ScriptComment("Ось Y.", "", "")]
        IAxis Y { get; }
     	
        /// <summary>
        /// Вторая ось Y
        /// </summary>
        [ScriptComment("Вторая ось Y.", "", "")]
        IAxis Y2 { get; }

        #endregion
       	
        #region Настройки первой оси
        
        /// <summary>
        /// Тип масштабирования оси
        /// </summary>
        [ScriptComment("Тип масштабирования по оси X (лин/лог).", "", "")]
        ScaleTypes XScaleType { get; set; }

        /// <summary>
        /// Тип аннотации (подписи к засечкам единиц) оси
        /// (или просто число, или в формате времени и т.д.)
        /// </summary>
        [ScriptComment("Тип аннотации (подписи к засечкам единиц) по оси Х (или просто число, или в формате времени и т.д.)", "", "")]
        ScaleAnnoTypes XScaleAnnoType { get; set; }

		
        /// <summary>
        /// Минимальное значение
        /// </summary>
        [ScriptComment("Минимальное значение по оси X.", "", "")]
        double Xmin { get; set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        [ScriptComment("Максимальное значение по оси X.", "", "")]
        double Xmax { get; set; }

        /// <summary>
        /// Начало координат
        /// </summary>
        [ScriptComment("Начало координат по оси X.", "", "")]
        double XOrigin { set; }

        /// <summary>
        /// Подпись
        /// </summary>
        [ScriptComment("Подпись оси X.", "", "")]
        string XLabel { set; }

        /// <summary>
        /// Шрифт подписи
        /// </summary>
        [ScriptComment("Шрифт подписи оси X.", "", "")]
        Font XFont { get; set; }
        
        /// <summary>
        /// Толщина
        /// </summary>
        [ScriptComment("Толщина оси X.", "", "")]
        int XThickness { set; }

        /// <summary>
        /// Шаг основных значений
        /// </summary>
        [ScriptComment("Шаг основных значений оси X.", "", "")]
        double MajorX { get; set; }

        /// <summary>
        /// Толщина линий сетки основных значений
        /// </summary>
        [ScriptComment("Толщина линий сетки основных значений по оси X.", "", "")]
        int XMajorThickness { set; }

        /// <summary>
        /// Шаг промежуточных значений
        /// </summary>
        [ScriptComment("Шаг промежуточных значений оси X.", "", "")]
        double MinorX { get; set; }

        /// <summary>
        /// Толщина линий сетки промежуточных значений
        /// </summary>
        [ScriptComment("Толщина линий сетки промежуточных значений по оси X.", "", "")]
        int XMinorThickness { set; }
       
        #endregion

        #region Настройки второй оси

        /// <summary>
        /// Тип масштабирования оси
        /// </summary>
        [ScriptComment("Тип масштабирования по оси Y.", "", "")]
        ScaleTypes YScaleType { get; set; }
       
        /// <summary>
        /// Минимальное значение
        /// </summary>
        [ScriptComment("Минимальное значение по оси Y.", "", "")]
        double Ymin { get; set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        [ScriptComment("Максимальное значение по оси Y.", "", "")]
        double Ymax { get; set; }

        /// <summary>
        /// Начало координат
        /// </summary>
        [ScriptComment("Начало координат по оси Y.", "", "")]
        double YOrigin { set; }

        /// <summary>
        /// Подпись
        /// </summary>
        [ScriptComment("Подпись оси Y.", "", "")]
        string YLabel { set; }

        /// <summary>
        /// Шрифт подписи
        /// </summary>
        [ScriptComment("Шрифт подписи оси Y.", "", "")]
        Font YFont { get; set; }
        
        /// <summary>
        /// Толщина
        /// </summary>
        [ScriptComment("Толщина оси Y.", "", "")]
        int YThickness { set; }

        /// <summary>
        /// Шаг основных значений
        /// </summary>
        [ScriptComment("Шаг основных значений оси Y.", "", "")]
        double MajorY { get; set; }

        /// <summary>
        /// Толщина линий сетки основных значений
        /// </summary>
        [ScriptComment("Толщина линий сетки основных значений по оси Y.", "", "")]
        int YMajorThickness { set; }

        /// <summary>
        /// Шаг промежуточных значений
        /// </summary>
        [ScriptComment("Шаг промежуточных значений оси Y.", "", "")]
        double MinorY { get; set; }

        /// <summary>
        /// Толщина линий сетки промежуточных значений
        /// </summary>
        [ScriptComment("Толщина линий сетки промежуточных значений по оси Y.", "", "")]
        int YMinorThickness { set; }

        #endregion

    }

    /// <summary>
    /// Интерфейс отдельной оси
    /// </summary>
    public interface IAxis
    {		
        #region Настройки самой оси
        /// <summary>
        /// Минимальное значение
        /// </summary>
        [ScriptComment("Минимальное значение.", "", "")]
        double Min { set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        [ScriptComment("Максимальное значение.", "", "")]
        double Max { set; }

        /// <summary>
        /// Началов координат
        /// </summary>
        [ScriptComment("Начало координат.", "", "")]
        double Origin { set; }

        /// <summary>
        /// Подпись
        /// </summary>
        [ScriptComment("Подпись.", "", "")]
        string Text { set; }

        /// <summary>
        /// Шрифт подписи
        /// </summary>
        [ScriptComment("Шрифт подписи.", "", "")]
        Font TextFont { get; set; }
        
        /// <summary>
        /// Толщина
        /// </summary>
        [ScriptComment("Толщина.", "", "")]
        int Thickness { set; }

        /// <summary>
        /// Шаг основных значений
        /// </summary>
        [ScriptComment("Шаг основных значений.", "", "")]
        double Major { set; }

        /// <summary>
        /// Толщина линий сетки основных значений
        /// </summary>
        [ScriptComment("Толщина линий сетки основных значений.", "", "")]
        int MajorThickness { set; }

        /// <summary>
        /// Шаг промежуточных значений
        /// </summary>
        [ScriptComment("Шаг промежуточных значений.", "", "")]
        double Minor { set; }

        /// <summary>
        /// Толщина линий сетки промежуточных значений
        /// </summary>
        [ScriptComment("Толщина линий сетки промежуточных значений.", "", "")]
        int MinorThickness { set; }

        /// <summary>
        /// Тип масштабирования оси
        /// </summary>
        [ScriptComment("Тип масштабирования оси.", "", "")]
        ScaleTypes ScaleType { get; set; }

        /// <summary>
        /// Тип аннотации (подписи к засечкам единиц) оси
        /// (или просто число, или в формате времени и т.д.)
        /// </summary>
        [ScriptComment("Тип аннотации (подписи к засечкам единиц) оси (или просто число, или в формате времени и т.д.)", "", "")]
        ScaleAnnoTypes ScaleAnnoType { get; set; }
        

        /// <summary>
        /// Добавляет подпись для заданного значения 
        /// </summary>
        [ScriptComment("Добавляет подпись для значения.", "", "")]
        void AddValueLabel(double Value, string Label);
        
        #endregion
    }

}

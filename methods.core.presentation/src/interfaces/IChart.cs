using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
  	/// Интерфейс класса построения индивидуального графика
  	/// </summary>
 	public interface IChart: IVisualElement
		{
            /// <summary>
            /// Добавляет график по заданным точкам
            /// </summary>
            /// <param name="x">Массив значений по оси Х</param>
            /// <param name="y">Массив значений по оси Y</param>
            /// <param name="color">Цвет</param>
            [ScriptComment("Добавляет график по заданным точкам.", "", "")]
            IChartDataSeries AddChart(double[] x, double[] y, Color color);
  	
            /// <summary>
            /// Добавляет второй график (правая ось) по заданным точкам
            /// </summary>
            /// <param name="x">Массив значений по оси Х</param>
            /// <param name="y">Массив значений по оси Y</param>
            /// <param name="color">Цвет</param>
            [ScriptComment("Добавляет второй график по заданным точкам.", "", "")]
            IChartDataSeries AddSecondChart(double[] x, double[] y, Color color);
  	  
            /// <summary>
            /// Добавляет график, заданный функцией 
            /// </summary>
            /// <param name="f">Вычисляемая заранее функция</param>
            /// <param name="from">Начальное значение X</param>
            /// <param name="to">Конечное значение X</param>
            /// <param name="step">Шаг по оси X</param>
            /// <param name="color">Цвет</param>
            [ScriptComment("Добавляет график, заданный функцией f.", "", "")]
            IChartDataSeries AddChartFX(FX f, double from, double to, double step, Color color);

            /// <summary>
            /// Добавляет второй график (правая ось), заданный функцией 
            /// </summary>
            /// <param name="f">Вычисляемая заранее функция</param>
            /// <param name="from">Начальное значение X</param>
            /// <param name="to">Конечное значение X</param>
            /// <param name="step">Шаг по оси X</param>
            /// <param name="color">Цвет</param>
            [ScriptComment("Добавляет второй график, заданный функцией f.", "", "")]
            IChartDataSeries AddSecondChartFX(FX f, double from, double to, double step, Color color);
  	
			/// <summary>
  		/// Управляет видимостью "крупной" сетки
  		/// </summary>
  		[ScriptComment("Показывает/скрывает \"крупную\" сетку.", "", "")]
  		bool MajorGrid {get;set;}

		/// <summary>
		/// Управляет видимостью "мелкой" сетки
  		/// </summary>
		[ScriptComment("Показывает/скрывает \"мелкую\" сетку.", "", "")]
		bool MinorGrid {get;set;}

		/// <summary>
		/// Управляет интерактивностью графика
  		/// </summary>
		[ScriptComment("Разрешает/запрещает панорамирование и масштабирование с помощью мыши.", "", "")]
		bool AllowInteraction {get;set;}
   	
		/// <summary>
		/// Предоставляет доступ к настройкам осей
  		/// </summary>
		[ScriptComment("Предоставляет доступ к настройкам шкал.", "", "")]
		IAxes Axes {get;}
  	
		/// <summary>
		/// Предоставляет доступ к настройкам легенды
  		/// </summary>
		[ScriptComment("Предоставляет доступ к настройкам легенды.", "", "")]
		ILegends Legends {get;}
  	
        /// <summary>
        /// The coordinates are in data units, not pixels. The returned label can be adjusted
        /// further after it is added.
        /// </summary>
        [ScriptComment("Добавляет текстовую метку с указанными координатами в пространстве данных c указанным цветом и указанным текстом." +
                       " Дальнейшая настройка параметров метки возможна через интерфейс IChartLabel", "", "")]
        IChartLabel AddLabel(double DataX, double DataY, string text);
	}
}

using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
   	/// <summary>
    /// Интерфейс визуального объекта круговая диаграмма
    /// </summary>
 	public interface IPie : IVisualElement
    	{
            /// <summary>
            /// Добавляет сектор указанного размера, цвета и подписи для данного сектора диаграммы
            /// </summary>
            /// <param name="Value">Величина</param>
            /// <param name="text">Подпись</param>
            /// <param name="color">Цвет</param>
            /// <returns>Индекс сектора</returns>
            [ScriptComment("Добавляет сектор указанного размера и цвета с указанной подписью. Возвращает индекс сектора.", "", "")]
            int AddSector(double Value, string text, Color color);

            /// <summary>
            /// Количество секторов
            /// </summary>
            [ScriptComment("Возвращает кол-во секторов.", "", "")]
            int SectorCount { get; }

            /// <summary>
            /// Процентное значение сектора с указанным индексом
            /// </summary>
            [ScriptComment("Возвращает процентное значение сектора с указанным индексом.", "", "")]
            double GetSectorPercent( int index );        

            #region Альтернативные настройки

            /// <summary>
            /// Признак необходимости показывать 3D или нет
            /// </summary>
            [ScriptComment("Указывает, является ли диаграмма трёхмерной.", "", "")]
            bool Is3D { get; set; }

            /// <summary>
            /// Глубина для 3D
            /// </summary>
            [ScriptComment("Глубина диаграммы (для 3D).", "", "")]
            int Depth3D { get; set; }

            /// <summary>
            /// Угол наклона (для 3D)
            /// </summary>
            [ScriptComment("Угол разворота диаграммы (для 3D).", "", "")]
            int Angle3D { get; set; }

            /// <summary>
            /// Предоставляет доступ к настройкам легенд
            /// </summary>
            [ScriptComment("Предоставляет доступ к настройкам легенды.", "", "")]
            ILegends Legends { get; }

            /// <summary>
            /// Предоставляет доступ к настройкам подписей
            /// </summary>
            [ScriptComment("Предоставляет доступ к настройкам подписей.", "", "")]
            ILabels Labels { get; }
            #endregion
  	
        	
     	}
}

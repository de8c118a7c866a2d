using System;
using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
	/// <summary>
	/// Описывает виртуальное представленние обьекта Ячейка таблицы
	/// </summary>
	public interface ICell
	{
        /// <summary>
        /// Делает ячейку ячейкой-заголовком (цвет фона - таблицы - выравнивание по центру)
        /// </summary>
        void MakeHeaderStyle();

        /// <summary>
        /// Строка (начиная с 0)
        /// </summary>
        [ScriptComment("Строка (начиная с 0).", "", "")]
        int Row {get;}
	
        /// <summary>
        /// Столбец (начиная с 0) 
        /// </summary>
        [ScriptComment("Столбец (начиная с 0).", "", "")]
        int Column { get; }

        /// <summary>
        /// Шрифт 
        /// </summary>
        [ScriptComment("Шрифт.", "", "")]
        Font TextFont { set; get; }

        /// <summary>
        /// Цвет фона 
        /// </summary>
        [ScriptComment("Цвет фона.", "", "")]
        Color BackColor { get; set; }

        /// <summary>
        /// Цвет текста
        /// </summary>
        [ScriptComment("Цвет текста.", "", "")]
        Color TextColor { set; get; }

        /// <summary>
        /// Выравнивание текста
        /// </summary>
        [ScriptComment("Выравнивание текста.", "", "")]
        ContentAlignment TextAlign { set; get; }

        /// <summary>
        /// Автоперенос 
        /// </summary>
        [ScriptComment("Автоперенос текста.", "", "")]
        bool WordWrap { get; set; }

        /// <summary>
        /// Текст в ячейке 
        /// </summary>
        [ScriptComment("Текст.", "", "")]
        string Text { get; set; }

        /// <summary>
        /// Возвращает true, если ячейка объединена с другими
        /// </summary>
        [ScriptComment("Возвращает true, если ячейка объединена с другими ячейками.", "", "")]
        bool IsMerge { get; }


        /// <summary>
        /// Задает текст с установкой формата
        /// </summary>
        /// <param name="number">Число</param>
        /// <param name="format">Формат</param>
        [ScriptComment("Число с плавающей точкой с указанным форматом.", "", "")]
        void SetText(double number, string format);
				
        /// <summary>
        /// Задает текст с установкой формата
        /// </summary>
        /// <param name="number">Число</param>
        /// <param name="format">Формат</param>
        [ScriptComment("Число с плавающей точкой с указанным форматом.", "", "")]
        void SetText(float number, string format);

        /// <summary>
        /// Задает текст
        /// </summary>
        /// <param name="number">Число</param>
        [ScriptComment("Число, представленное в десятичной системе счисления.", "", "")]
        void SetText(int number);

        /// <summary>
        /// Событие для отрисовки ячейки
        /// </summary>
        [ScriptComment("Событие для отрисовки ячейки.", "", "")]
        event OwnerDrawCellHandler OwnerDraw;
	}

#if OLDER_SCRIPT_API // older copy; OwnerDrawCellHandler.cs is built
	// События OwnerDraw
	public delegate void OwnerDrawCellHandler(Object sender, OwnerDrawCellEventArgs e);
#endif
	
}

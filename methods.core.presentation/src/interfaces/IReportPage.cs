/*
 * Script-facing contract for one report page: its index, margins, position, full and usable size
 * and orientation, plus factory methods that place each kind of visual element on it. Each Add
 * method takes the new element's x, y, width and height and returns the interface the script then
 * uses to fill that element in. AddElement instead attaches an element the caller already holds,
 * and SetBorder frames one with a coloured line.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using TorreNia.LanveMex.script;
using TorreNia.LanveMex.methods.core.presentation.script.controls;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Интерфейс типа страницы
    public interface IReportPage
    {
        // Номер страницы в отчете (отчет <- Страница <- Печатный элемент)
        int Index { get; }
        // Поля страницы
        Margins Margins { get; set; }
        // Расположение страницы
        PointF Location { get; }
        // Размер страницы
        SizeF Size { get; } // all size
        /// <summary>
        /// Size and WorkSize differ as the trailing notes mark: the whole page against only the
        /// region size, and both are read-only here.
        /// </summary>
        SizeF WorkSize { get; } // region size
        // Ориентация страницы
        PageOrientation Orientation { get; set; } 

        // --------------- Функции ------------------------------ //
        
        [ScriptComment("Добавить текстовое поле")]
        ITextBox AddTextBox(float x, float y, float width, float height);

        [ScriptComment("Добавить таблицу")]
        ITable AddTable(float x, float y, float width, float height);

        [ScriptComment("Добавить секторную диаграмму")]
        IPie AddPie(float x, float y, float width, float height);
    
        [ScriptComment("Добавить номограмму")]
        IChart AddChart(float x, float y, float width, float height);

        [ScriptComment("Добавить гистограмму")]
        IBarChart AddHistogram(float x, float y, float width, float height);

        [ScriptComment("Добавить \"облака\"")]
        IClouds AddClouds(float x, float y, float width, float height);

        [ScriptComment("Добавить рисунок")]
        IPicture AddPicture(float x, float y, float width, float height);
        
        /// <summary>
        /// Unlike the other factories, this one also takes a class name and an element name as
        /// strings beside the four geometry values.
        /// </summary>
        [ScriptComment("Добавить WinForms Control")]
        IReportWinFormsControl AddWinFormsControl(float x, float y, float width, float height, string className, string name);

        /// <summary>
        /// The style picks one ShapeStyle outline; the fill is set afterwards through the returned
        /// IShape.
        /// </summary>
        [ScriptComment("Добавить фигуру")]
        IShape AddShape(float x, float y, float width, float height, ShapeStyle style);

        /// <summary>
        /// Takes an element built elsewhere instead of creating one, so nothing is returned.
        /// </summary>
        [ScriptComment("Добавить элемент")]
        void AddElement(IVisualElement element);

        [ScriptComment("Добавить рамку элемента")]
        void SetBorder(IVisualElement element, Color color, float width);

        [ScriptComment("Добавляет \"профиль личности\".")]
        IPersonProfile AddPersonProfile(float x, float y, float width, float height);

        [ScriptComment("Добавляет \"Матрицу состояний\".")]
        IStateMatrix AddStateMatrix(float x, float y, float width, float height);

        [ScriptComment("Добавляет \"Радар\".")]
        IRadar AddRadar(float x, float y, float width, float height);

        [ScriptComment("Добавляет \"Уровень работоспособности\".")]
        IWorkLevel AddWorkLevel(float x, float y, float width, float height);
    }
}

using System.Drawing;
using TorreNia.LanveMex.script;
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    // Интерфейс объекта "Матрица состояний".
    public interface IStateMatrix: IVisualElement
    {
        // Установить параметры
        [ScriptComment("Установить параметры матрицы состояний (кол-во строк, столбцов, цвета ячеек)")]
        void SetMatrixParams(int cols, int rows, Color[,] colors);

        /// <summary>
        /// Sets only the grid size and leaves cell colours to Style, BlendColors and BlendRate.
        /// </summary>
        [ScriptComment("Установить параметры матрицы состояний (кол-во строк, столбцов)")]
        void SetMatrixParams(int cols, int rows);

        // Установить класс
        [ScriptComment("Показать текущий класс в матрице (строка, столбец).")]
        void SetClass(int col, int row); 

        // Установить состояние
        [ScriptComment("Показать текущее состояние в матрице (координаты точек в линейном пространстве состояний x,y).")]
        void SetState(int x, int y);   

        // Пиктограмма, отображающая состояние на матрице (например, силуэт человечка)
        [ScriptComment("Пиктограмма, отображающая состояние на матрице (например, силуэт человечка)")]
        StateMatrixIndicatorImage IndicatorImage { get; set; }
        // Шрифт
        [ScriptComment("Шрифт подписей осей")]
        System.Drawing.Font SubTitleFont { get; set; }
        // Подпись оси абциссы
        [ScriptComment("Подпись оси абсцисс")]
        string colsSubTitle { get; set; }
        // Подпись оси ординат
        [ScriptComment("Подпись оси ординат")]
        string rowsSubTitle { get; set; }
        // Назначить границы классов по оси ординат
        [ScriptComment("Границы классов по оси ординат")]
        double[] RowClassBoundary { set; }
        // Назначить границы классов по оси абциссы
        [ScriptComment("Границы классов по оси абсцисс")]
        double[] ColClassBoundary { set; }
        // Назначить названия классов по оси абциссы
        [ScriptComment("Названия классов по оси абсцисс")]
        string[] ColClassNames { set; }
        // Назначить названия классов по оси ординат
        [ScriptComment("Названия классов по оси ординат")]
        string[] RowClassNames { set; }
        // Стиль закраски матрицы
        [ScriptComment("Стиль закраски матрицы")]
        StateMatrixStyle Style { get; set; }
        // Цвета закраски матрицы (в случае градиента)
        [ScriptComment("Цвета закраски матрицы (в случае градиента)")]
        Color[] BlendColors { set; }
        // % заполнения перехода от одного цвета к другому (от 0 до 1)
        [ScriptComment("% заполнения перехода от одного цвета к другому (от 0 до 1)")]
        float[] BlendRate { set; }

        /// <summary>
        /// Names come from ColClassNames and RowClassNames, so set those first or nothing useful is
        /// shown.
        /// </summary>
        [ScriptComment("Отображать подписи классов")]
        bool DrawClassNames { set; }

        /// <summary>
        /// Values shown are those given in ColClassBoundary and RowClassBoundary.
        /// </summary>
        [ScriptComment("Отображать граничные значения классов")]
        bool DrawClassValue { set; }

        /// <summary>
        /// The state point is the one placed by SetState. SetClass marks a whole cell instead.
        /// </summary>
        [ScriptComment("Цвет точки текущего состояния")]
        Color StateColor { get; set; }

        /// <summary>
        /// Used as the drawn size of the state point, in element units.
        /// </summary>
        [ScriptComment("Размер точки текущего состояния")]
        SizeF StateSize { get; set; }

        /// <summary>
        /// Background only. Cell colours come from SetMatrixParams or the blend settings.
        /// </summary>
        [ScriptComment("Цвет фона у контрола")]
        Color BackColor { get; set; }
    }
}

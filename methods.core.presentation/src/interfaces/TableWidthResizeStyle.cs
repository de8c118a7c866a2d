/*
 * Chooses which columns of an ITable take up a change in its width: the first, the last, or all of
 * them in proportion.
 */
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    [ScriptComment("Стили поведения таблицы при изменении ее размера по горизонтали.")]
    public enum TableWidthResizeStyle
    {
        [ScriptComment("Растягивается первый столбец (по умолчанию).")]
        Head,
        [ScriptComment("Растягивается последний столбец.")]
        Tail,
        [ScriptComment("Сохраняются пропорциональные ширины столбцов.")]
        Ratio
    }
}

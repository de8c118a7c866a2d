/*
 * Legend item layouts: automatic, or horizontal or vertical with fixed or variable item size.
 */
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    [ScriptComment("Расположение подписей в легенде.")]
    public enum LegendOrientationEnum
    {
        Auto,
        Horizontal,
        HorizontalVariableItemWidth,
        Vertical,
        VerticalVariableItemHeight
    };
}

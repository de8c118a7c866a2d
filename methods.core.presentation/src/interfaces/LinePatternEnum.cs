/*
 * Chart line dash styles; lpSolid is an alias sharing Solid's value, so both compare equal.
 */
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    [ScriptComment("Стили линий графика.")]
    public enum LinePatternEnum
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        lpSolid = Solid,
    };
}

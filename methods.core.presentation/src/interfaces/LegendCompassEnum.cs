/*
 * Four compass sides where a chart legend can sit around the data area.
 */
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    [ScriptComment("Расположение легенды относительно области данных.")]
    public enum LegendCompassEnum
    {
        North,
        South,
        East,
        West
    };
}

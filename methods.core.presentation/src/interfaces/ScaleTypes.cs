/*
 * Chart axis scale, linear or logarithmic; stLinear is an alias of Linear, so both compare equal.
 */
using C1.Win.C1Chart;
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    [ScriptComment("Тип масштаба осей графика.")]
    public enum ScaleTypes
    {
        Linear,
        Logarithmic,
        stLinear = Linear
    };
}

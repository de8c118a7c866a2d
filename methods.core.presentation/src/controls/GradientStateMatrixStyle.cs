using System;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
    /// <summary>
    /// Стили для матрицы уровня (надо держать их все в одном месте - StateMatrixPresentationControl)
    /// </summary>
    [Flags]
    public enum GradientStateMatrixStyle : int    {
        /// <summary>
        /// This is a Flags enum, but no value is zero, so "no style" has no named value.
        /// </summary>
        Normal=1,
        CircularWithNoGridAndWhiteBackground=2
    }
}

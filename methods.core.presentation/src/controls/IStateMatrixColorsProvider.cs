using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
    /// <summary>
    /// Интерфейс для провайдеров цвета матричного отчёта
    /// </summary>
    public interface IStateMatrixColorsProvider
    {
        /// <summary>
        /// These are the colours for the red, yellow and green zones of the state matrix.
        /// </summary>
        Color RedZoneColor { get; }
        Color YellowZoneColor { get; }
        Color GreenZoneColor { get; }
    }
}

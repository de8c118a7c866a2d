/*
 * Describes a text label placed at data coordinates X and Y, with colour, compass position and
 * rotation; IChart.AddLabel returns it.
 */
using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    public interface IChartLabel
    {
        double X { get; set; }
        double Y { get; set; }
        string Text { get; set; }
        Color TextColor { get; set; }
        Compass TextPosition { get; set; }
        Rotation Rotation { get; set; }
    }
}

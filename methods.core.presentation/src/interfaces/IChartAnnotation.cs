/*
 * Declares a chart annotation: a text and its font, placed at an x, y point.
 */
using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    public interface IChartAnnotation
    {
        double x { get; set; }
        double y { get; set; }
        string Text { get; set; }
        Font Font { get; set; }
    }
}

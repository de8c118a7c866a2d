/*
 * Geometric page element whose interior is painted by one of three fills: a single colour, a
 * linear gradient at an angle, or a hatch pattern.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Интесфейс типа фигуры.
    public interface IShape: IVisualElement
    {
        void SolidFill(Color foreColor);
        void LinearGradientFill(Color startColor, Color endColor, float angle);
        void HatchFill(Color foreColor, Color backColor, HatchStyle hstyle);
        
    }
}

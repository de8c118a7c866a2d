/*
 * Outline kinds that IReportPage.AddShape can draw, from arrows and lines to stars and triangles.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    public enum ShapeStyle{ ArrowShape, DiamondShape, EllipseShape, LineShape, 
                            ParallelogramShape, RectangleShape, RectTriangleShape, 
                            RoundRectangleShape, StarShape, TriangleShape}
}

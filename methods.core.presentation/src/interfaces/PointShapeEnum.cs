/*
 * Marker shapes for chart points; psCircle, psStar and Pick are aliases that reuse the values of
 * Circle, Star and VerticalLine.
 */
using C1.Win.C1Chart;
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
	[ScriptComment("Стили точек графика.")]
	public enum PointShapeEnum
	{
		Box,
		Circle,
		Cross,
		DiagCross,
		Diamond,
		Dot,
		HorizontalLine,
		InvertedTri,
		None,
		OpenDiamond,
		OpenInvertedTri,
		OpenTri,
		Square,
		Star,
		Tri,
		VerticalLine,
		psCircle = Circle,
		psStar = Star,
		Pick = VerticalLine
	};
}

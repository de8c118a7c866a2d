/*
 * Translates chart-library enums (legend compass, legend orientation, line pattern and symbol
 * shape) into the program's own enums and back, with one static method for each direction. Values
 * are matched by member name in a switch, not by numeric value, so the two enums may number their
 * members differently. What happens to a value with no matching case differs by pair: compass
 * falls back to West, shapes fall back to Box, line patterns become Solid, and orientation throws.
 * The class holds no state, so the methods can be called in any order.
 */
using System;
using C1.Win.C1Chart;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using LinePatternEnum = TorreNia.LanveMex.methods.core.presentation.script.interfaces.LinePatternEnum;
using LegendOrientationEnum = TorreNia.LanveMex.methods.core.presentation.script.interfaces.LegendOrientationEnum;
namespace TorreNia.LanveMex.methods.core.presentation.script
{
	/// <summary>
	/// Maps chart library enums to the program's own enums and back.
	/// </summary>
	internal class Convert
	{
		/// <summary>
		/// Any unmatched value falls back to West.
		/// </summary>
		internal static LegendCompassEnum CompassConvert (C1.Win.C1Chart.CompassEnum compass)
        {
            // Each of the four compass names maps to the same name; any other value, for example
            // one cast from an integer, skips every case and reaches the return below.
            switch (compass) 
            {
                case C1.Win.C1Chart.CompassEnum.East:
                    return LegendCompassEnum.East;
                case C1.Win.C1Chart.CompassEnum.North:
                    return LegendCompassEnum.North;
                case C1.Win.C1Chart.CompassEnum.South:
                    return LegendCompassEnum.South;
                case C1.Win.C1Chart.CompassEnum.West:
                    return LegendCompassEnum.West;
            }
            // Because a real West also returns West, a caller cannot tell a matched West from an
            // unmatched value: (CompassEnum)99 gives West too.
            return LegendCompassEnum.West;
        }

        /// <summary>
        /// Any unmatched value falls back to West.
        /// </summary>
        internal static C1.Win.C1Chart.CompassEnum CompassConvert(LegendCompassEnum compass)
        {
            // Mirror of the method above, so a named value survives a round trip: library North
            // gives program North, which gives library North again.
            switch (compass)
            {
                case LegendCompassEnum.East:
                    return C1.Win.C1Chart.CompassEnum.East;
                case LegendCompassEnum.North:
                    return C1.Win.C1Chart.CompassEnum.North;
                case LegendCompassEnum.South:
                    return C1.Win.C1Chart.CompassEnum.South;
                case LegendCompassEnum.West:
                    return C1.Win.C1Chart.CompassEnum.West;
            }
            // Same fallback as the other direction, so an unmatched program value becomes the
            // library's West.
            return C1.Win.C1Chart.CompassEnum.West;
        }


        /// <summary>
        /// Any value outside the five listed ones throws instead of falling back.
        /// </summary>
        internal static LegendOrientationEnum LegendOrientationConvert(C1.Win.C1Chart.LegendOrientationEnum orientation)
        {
            // The five orientation names map one to one, so converting one way and back returns
            // the input unchanged.
            switch (orientation)
            {
                case C1.Win.C1Chart.LegendOrientationEnum.Auto:
                    return LegendOrientationEnum.Auto;
                case C1.Win.C1Chart.LegendOrientationEnum.Horizontal:
                    return LegendOrientationEnum.Horizontal;
                case C1.Win.C1Chart.LegendOrientationEnum.HorizontalVariableItemWidth:
                    return LegendOrientationEnum.HorizontalVariableItemWidth;
                case C1.Win.C1Chart.LegendOrientationEnum.Vertical:
                    return LegendOrientationEnum.Vertical;
                case C1.Win.C1Chart.LegendOrientationEnum.VerticalVariableItemHeight:
                    return LegendOrientationEnum.VerticalVariableItemHeight;
            }

            // There is no default value here, unlike the compass pair: an undefined orientation,
            // such as one cast from an integer, raises ArgumentOutOfRangeException, which the
            // caller must be ready to handle. The message says the element is not in the
            // enumeration.
            throw new ArgumentOutOfRangeException("Указанного элемента нет в перечислении.");
        }

        /// <summary>
        /// Any value outside the five listed ones throws, as in the other direction.
        /// </summary>
        internal static C1.Win.C1Chart.LegendOrientationEnum LegendOrientationConvert(LegendOrientationEnum orientation)
        {
            // Same five names as the overload above, in the opposite direction.
            switch (orientation)
            {
                case LegendOrientationEnum.Auto:
                    return C1.Win.C1Chart.LegendOrientationEnum.Auto;
                case LegendOrientationEnum.Horizontal:
                    return C1.Win.C1Chart.LegendOrientationEnum.Horizontal;
                case LegendOrientationEnum.HorizontalVariableItemWidth:
                    return C1.Win.C1Chart.LegendOrientationEnum.HorizontalVariableItemWidth;
                case LegendOrientationEnum.Vertical:
                    return C1.Win.C1Chart.LegendOrientationEnum.Vertical;
                case LegendOrientationEnum.VerticalVariableItemHeight:
                    return C1.Win.C1Chart.LegendOrientationEnum.VerticalVariableItemHeight;
            }

            // The same exception and message as the other direction, so both overloads reject an
            // undefined value in the same way.
            throw new ArgumentOutOfRangeException("Указанного элемента нет в перечислении.");
        }

        /// <summary>
        /// Solid and any unlisted pattern both map to Solid, so unknown patterns are not preserved
        /// on the round trip.
        /// </summary>
        internal static LinePatternEnum FromC1LinePattern(C1.Win.C1Chart.LinePatternEnum line_pattern)
        {
            // Solid has no case of its own and is reached only through the default branch.
            switch (line_pattern)
            {
                case C1.Win.C1Chart.LinePatternEnum.Dash:
                    return LinePatternEnum.Dash;
                case C1.Win.C1Chart.LinePatternEnum.DashDot:
                    return LinePatternEnum.DashDot;
                case C1.Win.C1Chart.LinePatternEnum.DashDotDot:
                    return LinePatternEnum.DashDotDot;
                case C1.Win.C1Chart.LinePatternEnum.Dot:
                    return LinePatternEnum.Dot;
                // None maps to None, not to the Solid default, so a hidden line stays hidden after
                // a round trip.
                case C1.Win.C1Chart.LinePatternEnum.None:
                    return LinePatternEnum.None;
                default:
                    // Example: library Solid gives program Solid. A library pattern outside the
                    // five named cases also gives Solid, and ToC1LinePattern then turns it into
                    // library Solid, so the original value is lost.
                    return LinePatternEnum.Solid;
            }
        }

        /// <summary>
        /// Solid and any unlisted value become the library's Solid.
        /// </summary>
        internal static C1.Win.C1Chart.LinePatternEnum ToC1LinePattern(LinePatternEnum line_pattern)
        {
            // Five patterns map by name; program Solid and any other value go through the default
            // branch.
            switch (line_pattern)
            {
                case LinePatternEnum.Dash:
                    return C1.Win.C1Chart.LinePatternEnum.Dash;
                case LinePatternEnum.DashDot:
                    return C1.Win.C1Chart.LinePatternEnum.DashDot;
                case LinePatternEnum.DashDotDot:
                    return C1.Win.C1Chart.LinePatternEnum.DashDotDot;
                case LinePatternEnum.Dot:
                    return C1.Win.C1Chart.LinePatternEnum.Dot;
                case LinePatternEnum.None:
                    return C1.Win.C1Chart.LinePatternEnum.None;
                default:
                    // Example: program Dash returns library Dash, while program Solid, or an
                    // undefined value cast from an integer, returns library Solid.
                    return C1.Win.C1Chart.LinePatternEnum.Solid;
            }
        }
        
        /// <summary>
        /// Any unlisted shape falls back to Box, the same as a real Box.
        /// </summary>
        internal static PointShapeEnum FromC1PointShape(C1.Win.C1Chart.SymbolShapeEnum symbol_shape)
        {
            // Sixteen shapes map by identical name; ToC1PointShape lists the same sixteen, so each
            // of them survives a round trip.
            switch (symbol_shape)
            {
                case C1.Win.C1Chart.SymbolShapeEnum.Box:
                    return PointShapeEnum.Box;

                case C1.Win.C1Chart.SymbolShapeEnum.Circle:
                    return PointShapeEnum.Circle;

                case C1.Win.C1Chart.SymbolShapeEnum.Cross:
                    return PointShapeEnum.Cross;

                case C1.Win.C1Chart.SymbolShapeEnum.DiagCross:
                    return PointShapeEnum.DiagCross;

                case C1.Win.C1Chart.SymbolShapeEnum.Diamond:
                    return PointShapeEnum.Diamond;

                case C1.Win.C1Chart.SymbolShapeEnum.Dot:
                    return PointShapeEnum.Dot;

                case C1.Win.C1Chart.SymbolShapeEnum.HorizontalLine:
                    return PointShapeEnum.HorizontalLine;

                case C1.Win.C1Chart.SymbolShapeEnum.InvertedTri:
                    return PointShapeEnum.InvertedTri;

                // None maps to None rather than to the Box fallback, so a series drawn without
                // symbols keeps that setting.
                case C1.Win.C1Chart.SymbolShapeEnum.None:
                    return PointShapeEnum.None;

                case C1.Win.C1Chart.SymbolShapeEnum.OpenDiamond:
                    return PointShapeEnum.OpenDiamond;

                case C1.Win.C1Chart.SymbolShapeEnum.OpenInvertedTri:
                    return PointShapeEnum.OpenInvertedTri;

                case C1.Win.C1Chart.SymbolShapeEnum.OpenTri:
                    return PointShapeEnum.OpenTri;

                case C1.Win.C1Chart.SymbolShapeEnum.Square:
                    return PointShapeEnum.Square;

                case C1.Win.C1Chart.SymbolShapeEnum.Star:
                    return PointShapeEnum.Star;

                case C1.Win.C1Chart.SymbolShapeEnum.Tri:
                    return PointShapeEnum.Tri;

                case C1.Win.C1Chart.SymbolShapeEnum.VerticalLine:
                    return PointShapeEnum.VerticalLine;
            }
            // Reached only when no case matched, for example (SymbolShapeEnum)999, which yields
            // Box just as a real Box does.
            return PointShapeEnum.Box;
        }

        /// <summary>
        /// Any unlisted shape falls back to Box.
        /// </summary>
        internal static C1.Win.C1Chart.SymbolShapeEnum ToC1PointShape(PointShapeEnum symbol_shape)
        {
            // Same sixteen names in the opposite direction; the order of the cases does not affect
            // the result.
            switch (symbol_shape)
            {
                case PointShapeEnum.Box:
                    return C1.Win.C1Chart.SymbolShapeEnum.Box;

                case PointShapeEnum.Circle:
                    return C1.Win.C1Chart.SymbolShapeEnum.Circle;

                case PointShapeEnum.Cross:
                    return C1.Win.C1Chart.SymbolShapeEnum.Cross;

                case PointShapeEnum.DiagCross:
                    return C1.Win.C1Chart.SymbolShapeEnum.DiagCross;

                case PointShapeEnum.Diamond:
                    return C1.Win.C1Chart.SymbolShapeEnum.Diamond;

                case PointShapeEnum.Dot:
                    return C1.Win.C1Chart.SymbolShapeEnum.Dot;

                case PointShapeEnum.HorizontalLine:
                    return C1.Win.C1Chart.SymbolShapeEnum.HorizontalLine;

                case PointShapeEnum.InvertedTri:
                    return C1.Win.C1Chart.SymbolShapeEnum.InvertedTri;

                // None is converted explicitly here too, so "no symbol" is not turned into Box in
                // this direction.
                case PointShapeEnum.None:
                    return C1.Win.C1Chart.SymbolShapeEnum.None;

                case PointShapeEnum.OpenDiamond:
                    return C1.Win.C1Chart.SymbolShapeEnum.OpenDiamond;

                case PointShapeEnum.OpenInvertedTri:
                    return C1.Win.C1Chart.SymbolShapeEnum.OpenInvertedTri;

                case PointShapeEnum.OpenTri:
                    return C1.Win.C1Chart.SymbolShapeEnum.OpenTri;

                case PointShapeEnum.Square:
                    return C1.Win.C1Chart.SymbolShapeEnum.Square;

                case PointShapeEnum.Star:
                    return C1.Win.C1Chart.SymbolShapeEnum.Star;

                case PointShapeEnum.Tri:
                    return C1.Win.C1Chart.SymbolShapeEnum.Tri;

                case PointShapeEnum.VerticalLine:
                    return C1.Win.C1Chart.SymbolShapeEnum.VerticalLine;
            }
            // An unmatched program shape is drawn as the library's Box, which cannot be told apart
            // from a shape that really is Box.
            return C1.Win.C1Chart.SymbolShapeEnum.Box;
        }
        /// <summary>
        /// The private constructor blocks instances; the class has only static members.
        /// </summary>
        private Convert()
		{
		}
	}
}

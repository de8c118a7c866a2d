/*
 * Translates label rotation both ways between C1Chart's RotationEnum and the application's
 * Rotation. Each direction is a switch that maps the three quarter turns one to one. Any other
 * value falls to Rotate0.
 */
using C1.Win.C1Chart;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart
{
    /// <summary>
    /// Maps label rotation between C1Chart and the application's Rotation enum.
    /// </summary>
    static class ChartRotationConverter
    {
        internal static Rotation C1RotationToTorreNiaRotation(RotationEnum rotation)
        {
            switch (rotation)
            {
                case RotationEnum.Rotate90: return Rotation.Rotate90;
                case RotationEnum.Rotate180: return Rotation.Rotate180;
                case RotationEnum.Rotate270: return Rotation.Rotate270;
                // Rotate0 and any value outside the three quarter turns both end here. A round
                // trip of such a value therefore comes back as Rotate0.
                default: return Rotation.Rotate0;
            }
        }

        internal static RotationEnum TorreNiaRotationToC1Rotation(Rotation rotation)
        {
            switch (rotation)
            {
                case Rotation.Rotate90: return RotationEnum.Rotate90;
                case Rotation.Rotate180: return RotationEnum.Rotate180;
                case Rotation.Rotate270: return RotationEnum.Rotate270;
                default: return RotationEnum.Rotate0;
            }
        }
    }
}

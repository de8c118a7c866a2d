/*
 * Translates label positions between C1Chart's LabelCompassEnum and the program's Compass enum
 * through two static dictionaries, filled once by the static constructor. The eight directions map
 * one-to-one, and Center pairs with Compass.c in both directions. Orthogonal, Radial and Auto
 * exist only in the C1-to-program map and all become NorthEast, so a round trip of those values
 * comes back as NorthEast. Looking up a value that has no entry throws KeyNotFoundException.
 */
using System.Collections.Generic;

using C1.Win.C1Chart;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart
{
    static class ChartCompassConverter
    {
        /// <summary>
        /// C1-to-program map. It ends with 12 entries: the eight directions, Center, and the three
        /// values that fold to NorthEast.
        /// </summary>
        static private Dictionary<LabelCompassEnum, TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass> m_C1CompassToTorreNiaCompass
            = new Dictionary<LabelCompassEnum,TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass>(13);

        /// <summary>
        /// Program-to-C1 map. It ends with nine entries: the eight directions and c.
        /// </summary>
        static private Dictionary<TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass, LabelCompassEnum> m_TorreNiaCompassToC1Compass
            = new Dictionary<TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass, LabelCompassEnum>(9);

        /// <summary>
        /// Throws KeyNotFoundException for a Compass value that has no entry.
        /// </summary>
        internal static LabelCompassEnum TorreNiaCompassToC1Compass(TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass compass)
        {
            return m_TorreNiaCompassToC1Compass[compass];
        }

        internal static TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass C1CompassToTorreNiaCompass(LabelCompassEnum compass)
        {
            return m_C1CompassToTorreNiaCompass[compass];
        }

        static ChartCompassConverter()
        {
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.East]       = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.East;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.North]      = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.North;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.NorthEast]  = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.NorthEast;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.NorthWest]  = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.NorthWest;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.South]      = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.South;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.SouthEast]  = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.SouthEast;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.SouthWest]  = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.SouthWest;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.West]       = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.West;

            // Builds the reverse map from the eight one-to-one entries. It must run before the
            // NorthEast aliases are added below, or the reverse entry for NorthEast would end up
            // as whichever alias the loop visited last.
            foreach (LabelCompassEnum C1key in ChartCompassConverter.m_C1CompassToTorreNiaCompass.Keys)
            {
                m_TorreNiaCompassToC1Compass[m_C1CompassToTorreNiaCompass[C1key]] = C1key;
            }
            // Center and c are paired by hand in both maps.
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.Center] = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.c;
            m_TorreNiaCompassToC1Compass[TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.c] = LabelCompassEnum.Center;

            // These C1-only positions have no program equivalent. They read as NorthEast, and the
            // reverse lookup never produces them.
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.Orthogonal] = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.NorthEast;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.Radial] = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.NorthEast;
            m_C1CompassToTorreNiaCompass[LabelCompassEnum.Auto] = TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass.NorthEast;
        }
    }
}

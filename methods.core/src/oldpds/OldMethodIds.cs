/*
 * Numbers the test kinds of the old format, 0 through 21 with no gaps. Each member has an explicit
 * value, so reordering the list keeps the numbers, but editing a value changes which test that
 * number maps to.
 */
namespace TorreNia.LanveMex.methods.core.oldpds
{
    public enum OldMethodIds
    {
        /// <summary>
        /// Value 0 is the enum default, so an unset field reads as TE_ERROR_TEST.
        /// </summary>
        TE_ERROR_TEST               = 0,
        TE_CVMR_TEST                = 1,
        TE_CARDIO_TEST              = 2,
        TE_MINIMULT_TEST            = 3,
        TE_ASSOCIATIVE_TEST         = 4,
        TE_SVMR_TEST                = 5,
        TE_MMPI_TEST                = 6,
        TE_LITCHKO_TEST             = 7,
        TE_SUMMATION_TEST           = 8,
        TE_ATTENTION_TEST           = 9,
        TE_BAT_TEST                 = 10,
        TE_MMIL_TEST                = 11,
        TE_HOMEOSTATIC_TEST         = 12,
        TE_MIRRORCOORDINOGRAPH_TEST = 13,
        TE_LIE_DETECTOR_TEST        = 14,
        TE_MOVE_OBJ_TEST            = 15,
        TE_RELAXOMETER_TEST         = 16,
        TE_CLF_TEST                 = 17,
        TE_KETTELL_TEST             = 18,
        TE_AMTHAUER_TEST            = 19,
        TE_RAVEN_TEST               = 20,
        TE_TAPPING_TEST             = 21,
    }
}

/*
 * Numbers the kinds of blocks in the old PDS format, with 0 as UNDEFINED.
 */
namespace TorreNia.LanveMex.methods.core.oldpds
{
    public enum BLOCK_TYPE
    {
        UNDEFINED       = 0,
        TEST_INFO       = 1,
        PATIENT_INFO    = 2,
        CHANNEL_DATA    = 3,
        TEST_RESULTS    = 4,
        TEST_STIMULS    = 5,
        TEST_REACTIONS  = 6,
        ARBITRARY       = 7,
        BINARY          = 8,
        PHYSIO_LABELS   = 9,
    }
}

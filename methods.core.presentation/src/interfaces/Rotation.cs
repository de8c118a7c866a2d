/*
 * Quarter-turn rotations; r0 is an alias for Rotate0, so both compare equal.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    public enum Rotation { Rotate0, Rotate90, Rotate180, Rotate270, r0 = Rotate0 }
}

/*
 * Lists four gradient kinds; None has value zero, so it is the default.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
    public enum Gradient:int { None, Vertical, BlendTriangular, SigmaBell }

}

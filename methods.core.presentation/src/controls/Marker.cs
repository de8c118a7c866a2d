/*
 * Lists four marker shapes; Square has value zero, so it is the default.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
    public enum Marker:int { Square, Triangle, Round, Line }

}

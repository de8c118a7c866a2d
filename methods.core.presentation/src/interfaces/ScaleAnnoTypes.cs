/*
 * Axis label formats, numeric or time; TimeHhMmSs is an alias of Time.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    public enum ScaleAnnoTypes { Numeric, Time, TimeHhMmSs = Time }
}

/*
 * Three status levels, OK, Warning and Error, numbered 0 to 2.
 */
namespace TorreNia.LanveMex.common.gui.status {
    public enum StatusState
    {
        OK,
        Warning,
        Error
    }
}

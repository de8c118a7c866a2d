/*
 * Holds a test's needed signal types and device functions. Both setters store a private copy and
 * turn null into an empty array, so the arrays are never null.
 */
namespace TorreNia.LanveMex.methods.core.settings
{
    using System;

    /// <summary>
    /// Which signals (channel interface full names) and device functions a test needs; a device is needed when it
    /// names any.
    /// </summary>
    public class BasicDeviceSettings : IDeviceSettings
    {
        private string[] m_SignalTypes = new string[0];
        private string[] m_DeviceFunctions = new string[0];

        public BasicDeviceSettings() { }

        public BasicDeviceSettings(IDeviceSettings src)
        {
            SignalTypes = src.SignalTypes;
            DeviceFunctions = src.DeviceFunctions;
        }

        public bool IsDeviceNeeded
        {
            // With both arrays empty (the state after the parameterless constructor), no device is
            // needed.
            get { return m_SignalTypes.Length > 0 || m_DeviceFunctions.Length > 0; }
        }

        public string[] SignalTypes
        {
            get { return m_SignalTypes; }
            // The clone means later changes to the caller's array do not reach these settings.
            set { m_SignalTypes = value == null ? new string[0] : (string[])value.Clone(); }
        }

        public string[] DeviceFunctions
        {
            get { return m_DeviceFunctions; }
            set { m_DeviceFunctions = value == null ? new string[0] : (string[])value.Clone(); }
        }

        public object Clone()
        {
            return new BasicDeviceSettings(this);
        }
    }
}

/*
 * Extends the test settings with the device requirements and the extra-load options, and either
 * one can be replaced.
 */
namespace TorreNia.LanveMex.methods.core.settings
{
    using System;

    //---------------------------------------------------------------------------
    public interface ITestSettings : ISettings, ICloneable
    {
        IDeviceSettings DeviceSettings { get; set; }
        IExtraLoadSettings ExtraLoadSettings { get; set; }
    }
}

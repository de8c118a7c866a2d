using System;

using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device;

namespace TorreNia.LanveMex.methods.core.settings
{

    #region Interfaces

    /// <summary>
    /// This interface is used by TestSettings to 
    /// specify device-related parameters and conditions
    /// </summary>
    //---------------------------------------------------------------------------
    public interface IDeviceSettings : ICloneable
    {
		/// <summary>
		/// Read-only, while the signal types and device functions can be replaced.
		/// </summary>
		bool		IsDeviceNeeded { get; }
		/// <summary>
		/// Names of the signal types and device functions the test works with.
		/// </summary>
		string[]	SignalTypes { get; set; }
		string[]	DeviceFunctions { get; set; }
    }
    #endregion // Interfaces

}

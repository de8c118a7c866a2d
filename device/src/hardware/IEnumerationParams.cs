namespace TorreNia.LanveMex.device.hardware
{
	/// <summary>
	/// How DeviceManager looks for devices (see DeviceManager.EnumerationModesFactory).
	/// </summary>
	public interface IEnumerationParams
	{
		/// <summary>
		/// Also look for device enumerators in device*.dll next to the program and, when the device emulator is on,
		/// in its folder (fs.DeviceSettingsSupport); otherwise only the enumerators built into the device library.
		/// </summary>
		bool SearchExternalAssemblies { get; set; }
	}

	/// <summary>
	/// Finds the devices of one kind that are attached; DeviceManager creates each with its parameterless constructor.
	/// </summary>
	public interface IDeviceEnumerator
	{
		IDevice[] EnumerateDevices();
	}
}

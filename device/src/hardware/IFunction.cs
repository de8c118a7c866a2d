namespace TorreNia.LanveMex.device.hardware
{
	/// <summary>
	/// Marks a processing function a hardware device offers (see functions.*), asked for by IDevice.GetFunctions.
	/// </summary>
	public interface IFunction
	{
	}
}

namespace TorreNia.LanveMex.device.hardware
{
	/// <summary>
	/// A channel whose hardware settings can be tuned by the user (monitor's HardwareChannelSettings).
	/// </summary>
	public interface IAdjustable
	{
		IAdjustableParameter[] GetAdjustableParameters();
	}

	public interface IAdjustableParameter
	{
		string GetName();
		double GetMin();
		double GetMax();
		double Value { get; set; }
	}

	/// <summary>
	/// No device of this program has adjustable parameters; the monitor names only these nested types.
	/// </summary>
	public class AdjustableMergedLimitsParameter
	{
		public class LimitsInfo { }

		public enum AdjustableType { }
	}
}

namespace TorreNia.LanveMex.math.psa.ppg
{
	/// <summary>
	/// sample_count: absolute (fractional) sample index of the beat, counted from the first sample
	/// fed; timestamp: the timestamp of the block in which the beat was found.
	/// </summary>
	public delegate void HeartContractionDetectedDelegate(double sample_count, long timestamp);

	/// <summary>
	/// Finds heart beats in a pulse wave (PPG) fed block by block.
	/// </summary>
	public interface IPpgPulseDetector
	{
		event HeartContractionDetectedDelegate HeartContractionDetected;

		void AddData(int[] samples, long timestamp);
	}
}

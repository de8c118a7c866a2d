namespace TorreNia.LanveMex.math.psa.sgr
{
	/// <summary>
	/// Features of one skin galvanic response (SGR) segment; times in seconds, levels in signal units.
	/// </summary>
	public class SgrDescriptor
	{
		/// <summary>Amplitude: largest deviation from the starting level.</summary>
		public double A;
		/// <summary>Duration: from the onset until the response has fallen back to half its amplitude (or the segment ends).</summary>
		public double D;
		/// <summary>General (tonic) skin level at the start of the segment.</summary>
		public double GS;
		/// <summary>Latency: from the start of the segment to the onset (10% of the amplitude).</summary>
		public double L;
		/// <summary>Area of the response above the starting level, units * s.</summary>
		public double S;
		/// <summary>Rise velocity: amplitude / (peak time - onset time), units per s.</summary>
		public double V;
	}
}

using TorreNia.LanveMex.math.statistics;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.processing;
using TorreNia.LanveMex.methods.physio.cardio.processing.HrvSpectrumAnalyzer;

namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
	/// <summary>
	/// Parameters of the scattergram (RR(i+1) against RR(i)).
	/// </summary>
	public class SCATTEROGRAMM_PARAMETERS
	{
		/// <summary>
		/// Functional state index, %: the width of the point cloud across the identity line (SD1)
		/// relative to its length along it (SD2), 100 * SD1 / SD2.
		/// </summary>
		public double FSI;
	}

	/// <summary>
	/// Statistics of the valid cardio intervals (ms) with the heart rate variability indices.
	/// </summary>
	public class CRV_STAT_DATA : StatData
	{
		/// <summary>Tension (stress) index SI = AMo / (2 Mo MxDMn), AMo in %, Mo and MxDMn in s.</summary>
		public double IN;
		/// <summary>Vegetative balance index, LF / HF.</summary>
		public double IVR;
		/// <summary>Vegetative rhythm factor, (LF + HF) / ULF.</summary>
		public double VPR;
		/// <summary>Regulation processes activity factor, AMo / Mo.</summary>
		public double PAPR;
		/// <summary>Psychophysiological price, %: the mean heart rate above the personal rate at rest.</summary>
		public double PPPA;
		/// <summary>Share of successive differences above 50 ms, %.</summary>
		public double pNN50;
		/// <summary>Root mean square of the successive differences, ms.</summary>
		public double RMSSD;
		/// <summary>Interval count / height of the 1/128 s histogram.</summary>
		public double HRV_Triangular_Index;
		public SCATTEROGRAMM_PARAMETERS CRV_SCATTEROGRAMM_PARAMETERS;
		public CYCLE_PARAMETERS CRV_AVERAGE_CYCLE_PARAMETERS;
	}

	/// <summary>
	/// The results of processing one cardio recording.
	/// </summary>
	public class CardioResults : BasicSingleMethodOutData
	{
		public CRV_STAT_DATA CRV_STAT;
		/// <summary>The valid intervals in time order (moment = end, ms from the signal start).</summary>
		public cardio_interval[] CRV_INTERVALS = new cardio_interval[0];
		/// <summary>Every detected beat, rated by the valid intervals it bounds.</summary>
		public rated_heart_contraction_mark[] RATED_HR_MARKS = new rated_heart_contraction_mark[0];
		/// <summary>The pulse wave (or ECG) of the test.</summary>
		public ISignal CRV_CARDIO_SIGNAL;
		public HrvSpectrumResult IntervalsSpectrum;
		public Spectrum SignalSpectrum;
		/// <summary>The conclusion for the state-matrix cell of this result.</summary>
		public string CRV_CONCLUSION = string.Empty;
	}
}

using System;
using System.Collections.Generic;
using log4net;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.math.psa.ppg;
using TorreNia.LanveMex.math.statistics;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.processing;
using TorreNia.LanveMex.methods.core.processing.pulse;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;
using TorreNia.LanveMex.methods.physio.cardio.processing.HrvSpectrumAnalyzer;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.methods.physio.cardio.test;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.pds;

namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
	/// <summary>
	/// Processes one cardio recording: the pulse wave (else the ECG) of the test period is searched
	/// for beats, the intervals between them are checked as in the live test (HeartContractionsAnalyzer),
	/// and the valid ones give the statistics, the HRV indices, the scattergram, the average pulse-wave
	/// cycle, the spectra and the state-matrix conclusion.
	/// </summary>
	public class BasicCardioDataProcessor : BasicDataProcessor
	{
		private ILog log = LogManager.GetLogger( typeof( BasicCardioDataProcessor ) );

		private ProcessingSettings m_Settings = new ProcessingSettings();

		public BasicCardioDataProcessor()
		{
			m_ProcessorOutputData = new CardioResults();
		}

		/// <summary>
		/// The conclusion texts of the state matrix; none unless an edition gives them.
		/// </summary>
		protected virtual CrvTwoDimConclusionDatabase GetTwoDimConslusionDatabase()
		{
			return null;
		}

		protected override string GetMethodAlias( string id )
		{
			return Method_Utils.GetMethodInfo().Alias;
		}

		protected override string GetMethodTitle( string id )
		{
			return Method_Utils.GetMethodInfo().Title;
		}

		public override ISettings Get()
		{
			return m_Settings;
		}

		/// <summary>
		/// Settings of another type are ignored.
		/// </summary>
		public override void Set( ISettings settings )
		{
			ProcessingSettings ps = settings as ProcessingSettings;
			if ( ps != null )
			{
				m_Settings = (ProcessingSettings)ps.Clone();
			}
		}

		public override int Version
		{
			get { return 1; }
		}

		public override IOutputData ProcessData( IInputData source_data )
		{
			CardioResults results = new CardioResults();
			m_ProcessorOutputData = results;
			if ( base.ProcessData( source_data ) == null )
			{
				return null;
			}

			IContainer container = source_data.data[0].container;
			PhysioData.ChannelData channel = GetChannelData( container, typeof( IPPGChannel ) );
			if ( channel == null )
			{
				channel = GetChannelData( container, typeof( IECGChannel ) );
			}
			if ( channel == null )
			{
				throw new RequiredPhysioSignalsNotFoundException( new string[] { typeof( IPPGChannel ).FullName, typeof( IECGChannel ).FullName } );
			}

			results.ProcessingSettings = (ISettings)m_Settings.Clone();
			results.CRV_CARDIO_SIGNAL = new PhysioSignal( channel );

			int[] samples = channel.GetData();
			double rate = channel.SamplingRate;
			List<double> beats = DetectBeats( samples, rate, channel.BitsPerSample, channel.DeviceTypeName );
			log.DebugFormat( "{0} beats detected in {1} samples", beats.Count, samples.Length );

			RateBeats( results, beats, rate );
			cardio_interval[] intervals = results.CRV_INTERVALS;
			double[] durations = new double[intervals.Length];
			for ( int i = 0; i < intervals.Length; i++ )
			{
				durations[i] = intervals[i].duration;
			}

			CRV_STAT_DATA stat = new CRV_STAT_DATA();
			Calculator.CalcStatistics( durations, stat );
			Calculator.MakeDistribution( durations, stat, 0.0, 2500.0, 50.0 );
			Calculator.MakeProbabilityDensity( durations, stat, 400.0, 2000.0, 4.0 );
			results.CRV_STAT = stat;

			results.IntervalsSpectrum = Analyzer.Analyze( intervals );
			results.SignalSpectrum = Spectrum.OfSignal( results.CRV_CARDIO_SIGNAL.data, rate, 20.0 );

			CalcTimeDomainIndices( stat, intervals );
			CalcRegulationIndices( stat, results.IntervalsSpectrum, m_Settings.PersonalNorm.NormalHeartRate );
			stat.CRV_SCATTEROGRAMM_PARAMETERS = CalcScattergram( intervals );
			stat.CRV_AVERAGE_CYCLE_PARAMETERS = CalcAverageCycle( samples, rate, results.RATED_HR_MARKS, intervals, stat.m );

			IStateMatrixStateClassifier classifier = StateMatrixStateClassifierFactory.GetStateMatrixClassifier( (int)m_Settings.PersonalNorm.NormalHeartRate );
			CrvTwoDimConclusionDatabase db = GetTwoDimConslusionDatabase();
			if ( db != null )
			{
				results.CRV_CONCLUSION = db.GetConclusion( 1 + classifier.GetStateMatrix_Row( stat.m ), 1 + classifier.GetStateMatrix_Col( stat.sigma ) ) ?? string.Empty;
			}
			return results;
		}

		/// <summary>
		/// Beat positions (fractional samples from the start of the signal) by the pulse detector.
		/// </summary>
		private static List<double> DetectBeats( int[] samples, double rate, int bits, string deviceTypeName )
		{
			List<double> beats = new List<double>();
			IPpgPulseDetector detector = PulseDetectorFactory.GetPpgPulseDetector( rate, bits, deviceTypeName, false );
			detector.HeartContractionDetected += delegate( double sample_count, long timestamp ) { beats.Add( sample_count ); };
			detector.AddData( samples, 0 );
			IDisposable d = detector as IDisposable;
			if ( d != null )
			{
				d.Dispose();
			}
			return beats;
		}

		/// <summary>
		/// Checks the intervals as the live test does. A mark counts the valid intervals it bounds:
		/// 2 inside a run of valid intervals, 1 at its edge, 0 when both neighbours were rejected.
		/// </summary>
		private static void RateBeats( CardioResults results, List<double> beats, double rate )
		{
			HeartContractionsAnalyzer analyzer = new HeartContractionsAnalyzer( rate );
			int[] counts = new int[beats.Count];
			List<cardio_interval> valid = new List<cardio_interval>();
			for ( int i = 0; i < beats.Count; i++ )
			{
				HeartContractionsAnalyzer.CardioIntervalInformation info = analyzer.AddHeartContraction( beats[i] );
				if ( info != null && info.IsValid )
				{
					counts[i - 1]++;
					counts[i]++;
					valid.Add( new cardio_interval( beats[i - 1] / rate * 1000.0, beats[i] / rate * 1000.0, i - 1, i ) );
				}
			}
			results.RATED_HR_MARKS = new rated_heart_contraction_mark[beats.Count];
			for ( int i = 0; i < beats.Count; i++ )
			{
				rated_heart_contraction_mark mark = new rated_heart_contraction_mark();
				mark.position = beats[i];
				mark.count_of_intervals = counts[i];
				mark.is_valid = counts[i] > 0;
				results.RATED_HR_MARKS[i] = mark;
			}
			results.CRV_INTERVALS = valid.ToArray();
		}

		/// <summary>
		/// Whether interval b follows interval a with no beat between them.
		/// </summary>
		private static bool AreSuccessive( cardio_interval a, cardio_interval b )
		{
			return a.m_End_HC_Number == b.m_Begin_HC_Number;
		}

		/// <summary>
		/// pNN50 and RMSSD over the differences of successive intervals; the triangular index with
		/// 1/128 s bins.
		/// </summary>
		private static void CalcTimeDomainIndices( CRV_STAT_DATA stat, cardio_interval[] intervals )
		{
			int pairs = 0, over50 = 0;
			double sumSquares = 0;
			for ( int i = 1; i < intervals.Length; i++ )
			{
				if ( AreSuccessive( intervals[i - 1], intervals[i] ) )
				{
					double d = intervals[i].duration - intervals[i - 1].duration;
					pairs++;
					sumSquares += d * d;
					if ( Math.Abs( d ) > 50.0 )
					{
						over50++;
					}
				}
			}
			stat.pNN50 = pairs > 0 ? 100.0 * over50 / pairs : 0;
			stat.RMSSD = pairs > 0 ? Math.Sqrt( sumSquares / pairs ) : 0;

			Dictionary<int, int> histogram = new Dictionary<int, int>();
			int highest = 0;
			foreach ( cardio_interval ci in intervals )
			{
				int bin = (int)Math.Floor( ci.duration / ( 1000.0 / 128.0 ) );
				int count;
				histogram.TryGetValue( bin, out count );
				histogram[bin] = ++count;
				highest = Math.Max( highest, count );
			}
			stat.HRV_Triangular_Index = highest > 0 ? (double)intervals.Length / highest : 0;
		}

		/// <summary>
		/// The Baevsky indices (Mo and MxDMn in s, AMo in %), the spectral balance indices as their
		/// labels name them (LF/HF and (LF+HF)/ULF), and the psychophysiological price as the mean heart
		/// rate's excess over the rate at rest, %.
		/// </summary>
		private static void CalcRegulationIndices( CRV_STAT_DATA stat, HrvSpectrumResult spectrum, double restHeartRate )
		{
			double Mo = stat.distribution.mode / 1000.0;
			double AMo = stat.distribution.mode_amplitude * 100.0;
			double MxDMn = stat.varRange / 1000.0;
			stat.IN = ( Mo > 0 && MxDMn > 0 ) ? AMo / ( 2.0 * Mo * MxDMn ) : 0;
			stat.PAPR = Mo > 0 ? AMo / Mo : 0;
			stat.IVR = spectrum.HFTP > 0 ? spectrum.LFTP / spectrum.HFTP : 0;
			stat.VPR = spectrum.ULFTP > 0 ? ( spectrum.LFTP + spectrum.HFTP ) / spectrum.ULFTP : 0;
			double heartRate = stat.m > 0 ? 60000.0 / stat.m : 0;
			stat.PPPA = ( heartRate > 0 && restHeartRate > 0 ) ? ( heartRate - restHeartRate ) / restHeartRate * 100.0 : 0;
		}

		/// <summary>
		/// SD1 and SD2 of the point cloud (RR(i), RR(i+1)) of successive intervals; null with fewer
		/// than 3 points or no spread along the identity line.
		/// </summary>
		private static SCATTEROGRAMM_PARAMETERS CalcScattergram( cardio_interval[] intervals )
		{
			List<double> across = new List<double>(), along = new List<double>();
			for ( int i = 1; i < intervals.Length; i++ )
			{
				if ( AreSuccessive( intervals[i - 1], intervals[i] ) )
				{
					across.Add( ( intervals[i].duration - intervals[i - 1].duration ) / Math.Sqrt( 2.0 ) );
					along.Add( ( intervals[i].duration + intervals[i - 1].duration ) / Math.Sqrt( 2.0 ) );
				}
			}
			if ( across.Count < 3 )
			{
				return null;
			}
			StatData sd1 = new StatData(), sd2 = new StatData();
			Calculator.CalcStatistics( across.ToArray(), sd1 );
			Calculator.CalcStatistics( along.ToArray(), sd2 );
			if ( sd2.sigma <= 0 )
			{
				return null;
			}
			SCATTEROGRAMM_PARAMETERS p = new SCATTEROGRAMM_PARAMETERS();
			p.FSI = 100.0 * sd1.sigma / sd2.sigma;
			return p;
		}

		/// <summary>
		/// The ensemble average of the signal over the valid intervals, each cut from 20% of the mean
		/// interval before its first beat mark for one mean interval. From its foot (the last minimum before
		/// the systolic peak): A0 and T0 are the height and time (ms) of the systolic peak, A1 and T1 of
		/// the diastolic wave (the highest point after the dicrotic notch, or where the fall is slowest
		/// when there is no notch), T the mean interval. Null when no interval fits in the signal.
		/// </summary>
		private static CYCLE_PARAMETERS CalcAverageCycle( int[] samples, double rate, rated_heart_contraction_mark[] marks, cardio_interval[] intervals, double meanInterval )
		{
			int length = (int)Math.Round( meanInterval / 1000.0 * rate );
			int pre = (int)Math.Round( 0.2 * length );
			if ( length < 8 )
			{
				return null;
			}
			double[] avg = new double[length];
			int count = 0;
			foreach ( cardio_interval ci in intervals )
			{
				int start = (int)Math.Round( marks[ci.m_Begin_HC_Number].position ) - pre;
				if ( start < 0 || start + length > samples.Length )
				{
					continue;
				}
				for ( int i = 0; i < length; i++ )
				{
					avg[i] += samples[start + i];
				}
				count++;
			}
			if ( count == 0 )
			{
				return null;
			}
			for ( int i = 0; i < length; i++ )
			{
				avg[i] /= count;
			}

			int end = length - pre;
			int peak = pre;
			for ( int i = 0; i < end; i++ )
			{
				if ( avg[i] > avg[peak] ) peak = i;
			}
			int foot = 0;
			for ( int i = 0; i <= peak; i++ )
			{
				if ( avg[i] <= avg[foot] ) foot = i;
			}
			int notch = -1;
			for ( int i = peak + 1; i + 1 < end && notch < 0; i++ )
			{
				if ( avg[i] <= avg[i - 1] && avg[i] < avg[i + 1] ) notch = i;
			}
			int second = -1;
			if ( notch > 0 )
			{
				second = notch;
				for ( int i = notch; i < end; i++ )
				{
					if ( avg[i] > avg[second] ) second = i;
				}
			}
			else
			{
				for ( int i = peak + 2; i < end; i++ )
				{
					if ( second < 0 || avg[i] - avg[i - 1] > avg[second] - avg[second - 1] ) second = i;
				}
			}

			CYCLE_PARAMETERS p = new CYCLE_PARAMETERS();
			double ms = 1000.0 / rate;
			p.T = meanInterval;
			p.A0 = avg[peak] - avg[foot];
			p.T0 = ( peak - foot ) * ms;
			if ( second > 0 )
			{
				p.A1 = avg[second] - avg[foot];
				p.T1 = ( second - foot ) * ms;
			}
			return p;
		}
	}
}

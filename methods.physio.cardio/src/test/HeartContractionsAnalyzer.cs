/*
 * Turns heartbeat positions, given as sample counts, into cardio intervals in milliseconds. Each
 * contraction after the first forms an interval with the one before it. Every interval is
 * recorded, but only those passing range and successive-change checks join the valid list.
 * Rejection state carries over between calls and changes what the next interval is compared
 * against. Once more than two intervals are valid, statistics, a distribution and a probability
 * density are recomputed from all valid durations.
 */
using System;
using System.Collections.Generic;
using TorreNia.LanveMex.math.statistics;
using TorreNia.LanveMex.methods.physio.cardio.processing;
using log4net;

namespace TorreNia.LanveMex.methods.physio.cardio.test
{
	public class HeartContractionsAnalyzer
	{
		private readonly ILog log = LogManager.GetLogger( typeof( HeartContractionsAnalyzer ) );

		/// <summary>
		/// Holds raw sample positions, converted to time only when an interval is formed.
		/// </summary>
		private List<double> m_HeartContractions = new List<double>( 500 );
		private StatData m_Statistics;
		private List<cardio_interval> m_ValidCardioIntervals = new List<cardio_interval>( 500 );
		private List<cardio_interval> m_AllDetectedCardioIntervals = new List<cardio_interval>( 500 );

		/// <summary>
		/// Set when the most recent interval was rejected. The next check then compares against a
		/// recent average instead of the last valid interval.
		/// </summary>
		private bool m_bLastIntervalSkipped;

		private double m_SamplingRate;	// must be positive

		public class CardioIntervalInformation
		{
			public double Duration;
			public bool IsValid;
		}

		public HeartContractionsAnalyzer( double SamplingRate )
		{
			// A zero or negative rate is rejected here because every later conversion divides by
			// it.
			if ( SamplingRate <= 0 )
				throw new ArgumentException();
			m_SamplingRate = SamplingRate;
		}

		/// <summary>
		/// Returns null for the first contraction. Example: at 500 Hz, contractions at samples 1000
		/// and 1400 give 2.0 s and 2.8 s, so the interval is 800 ms. An interval is reported even
		/// when rejected, with IsValid left false.
		/// </summary>
		public CardioIntervalInformation AddHeartContraction( double sample_count )
		{
			m_HeartContractions.Add( sample_count );
			double SampleCountToSeconds = sample_count / m_SamplingRate;

			CardioIntervalInformation intervalInformation = null;

			if ( m_HeartContractions.Count > 1 )
			{
				intervalInformation = new CardioIntervalInformation();
				intervalInformation.IsValid = false;

				int last_hc_index = m_HeartContractions.Count - 1;
				double EndOfCycle_s = m_HeartContractions[ last_hc_index ] / m_SamplingRate;
				double StartOfCycle_s = m_HeartContractions[ last_hc_index-1 ] / m_SamplingRate;
				//Интервал между сердечными сокращениями, в мс
				double duration_ms = ( EndOfCycle_s - StartOfCycle_s ) * 1000.0;

				intervalInformation.Duration = duration_ms;

				// Start and end are passed in milliseconds; the resulting duration and moment
				// drive the validity checks below.
				cardio_interval new_interval = new cardio_interval( StartOfCycle_s * 1000.0, EndOfCycle_s * 1000.0, 0, 0 );
				m_AllDetectedCardioIntervals.Add( new_interval );
				if ( IsNewIntervalValid( new_interval ) )
				{
					intervalInformation.IsValid = true;

					m_ValidCardioIntervals.Add( new_interval );
					// Runs only when an interval is accepted, so rejected intervals never change
					// the statistics.
					UpdateStatistics();
				}
			}

			return intervalInformation;
		}

		/// <summary>
		/// Null until the third valid interval; afterwards the same StatData instance is passed to
		/// each recalculation.
		/// </summary>
		public StatData GetStatistics()
		{
			return m_Statistics;
		}

		/// <summary>
		/// Builds a fresh list on each call, so changes to it do not affect the analyzer.
		/// </summary>
		public List<double> GetValidIntervalsDurations()
		{
			int count = m_ValidCardioIntervals.Count;
			List<double> retList = new List<double>( count );

			for ( int i=0; i<count; i++ )
			{
				retList.Add( m_ValidCardioIntervals[i].duration );
			}

			return retList;
		}

		/// <summary>
		/// Checks run in order: the upper bound, then the lower bound, then the relative change.
		/// The first in-range interval is accepted with no change check, because there is nothing
		/// to compare it with.
		/// </summary>
		private bool IsNewIntervalValid( cardio_interval interval )
		{
			if ( interval.duration > GlobalMethodLimits.MaxCardioCycleInMilliseconds )
			{
				m_bLastIntervalSkipped = true;
				log.DebugFormat( "skipping cardio interval {0} > {1} milliseconds", 
					interval.duration.ToString( "0.0" ), 
					GlobalMethodLimits.MaxCardioCycleInMilliseconds.ToString( "0.0" ) );
				return false;
			}
			else if ( interval.duration < GlobalMethodLimits.MinCardioCycleInMilliseconds )
			{
				log.DebugFormat( "skipping cardio interval - {0} < {1} milliseconds", 
					interval.duration.ToString( "0" ), 
					GlobalMethodLimits.MinCardioCycleInMilliseconds.ToString( "0.0" ) );
				m_bLastIntervalSkipped = true;
				return false;
			}
			else if ( m_ValidCardioIntervals.Count > 0 )
			{
				double prev_interval = 0;
				if ( !m_bLastIntervalSkipped )
				{
					prev_interval = m_ValidCardioIntervals[ m_ValidCardioIntervals.Count - 1 ].duration;
				}
				else
				{
					// Averages the valid intervals within the last 10 s. If there are none, the
					// interval is accepted straight away and the skipped flag stays set, so the
					// next interval is also judged against an average.
					prev_interval = GetAverageValidIntervalForTheRecentPeriod( interval.moment, 10 );
					log.DebugFormat( "previous interval calculated using averaging = {0}", prev_interval.ToString( "0.0" ) );
					if ( prev_interval == double.NegativeInfinity )
						return true;
				}

				double relative_interval_change_0_1 =
					GlobalMethodLimits.GetRelativeDifferenceOfIntervals( prev_interval, interval.duration );

				// A change above the allowed relative difference counts as a rejection, so the
				// flag is set and the next check uses averaging.
				if ( relative_interval_change_0_1 > GlobalMethodLimits.MaxRelativeDifferenceOfSuccessiveIntervals )
				{
					m_bLastIntervalSkipped = true;
					double relative_interval_change_percents = relative_interval_change_0_1 * 100;
					log.DebugFormat( "skipped interval ({0} ms). too big change {1}% relative to the previous interval ({2} ms).",
						interval.duration.ToString( "0.0" ),
						relative_interval_change_percents.ToString( "0.0" ),
						prev_interval.ToString( "0.0" ) );
					return false;
				}
			}

			// Cleared only on this path, after all checks have passed.
			m_bLastIntervalSkipped = false;
			return true;
		}

		/// <summary>
		/// Example: moment 30000 and period 10 count an interval with moment 25000 (5 s earlier)
		/// but not one at 18000 (12 s). Returns negative infinity when no interval qualifies, which
		/// the caller tests for.
		/// </summary>
		private double GetAverageValidIntervalForTheRecentPeriod( double moment, double period )
		{
			double retVal = 0;
			double valid_count = 0;
			double seconds_from_moment = 0;

			for ( int i=0; i<m_ValidCardioIntervals.Count; i++ )
			{
				seconds_from_moment = ( moment - m_ValidCardioIntervals[i].moment ) / 1000;

				if ( seconds_from_moment < period )
				{
					retVal += m_ValidCardioIntervals[i].duration;
					valid_count++;
				}
			}

			if ( valid_count == 0.0 )
			{
				return double.NegativeInfinity;
			}

			return retVal / valid_count;
		}

		private double GetAverageValidInterval()
		{
			double sum = 0;

			for ( int i = 0; i < m_ValidCardioIntervals.Count; i++ )
			{
				sum += m_ValidCardioIntervals[i].duration;
			}

			// With no valid intervals this is 0 / 0, which gives NaN.
			return sum / m_ValidCardioIntervals.Count;
		}

		private void UpdateStatistics()
		{
			// Needs at least three valid durations. Each update recomputes over the whole valid
			// list rather than incrementally.
			if ( m_ValidCardioIntervals.Count > 2 )
			{
				double[] durations = GetValidIntervalsDurations().ToArray();

				if ( m_Statistics == null )
				{
					m_Statistics = new StatData();
				}

				Calculator.CalcStatistics( durations, m_Statistics );

				Calculator.MakeDistribution( durations, m_Statistics,
					0.0, 2500.0, 50.0 );

				Calculator.MakeProbabilityDensity( durations, m_Statistics,
					400.0, 2000.0, 4.0 );
			}
		}
	}
}

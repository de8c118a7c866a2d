/*
 * Three threads meet here: the device thread calls OnData, which feeds the detector, and the
 * detector reports beats to OnHeartContraction. A thread-pool timer ticks once a second, and the
 * window thread raises the button events. m_Lock guards the per-atom state they share. OnBeginAtom
 * resets that state before it registers as a listener and starts the timer. OnEndAtom and Dispose
 * undo this through Stop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using log4net;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.math.psa.ppg;
using TorreNia.LanveMex.math.statistics;
using TorreNia.LanveMex.methods.core.processing.pulse;
using IDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace TorreNia.LanveMex.methods.physio.cardio.test.control
{
	/// <summary>
	/// Runs the pulse detector on the test's pulse wave (else ECG) channel while an atom runs, feeds
	/// HeartContractionsAnalyzer with the beats and shows each beat, the interval counts, the heart
	/// rate, the statistics, the progress and the remaining time in the window. The atom is finished
	/// when the valid intervals reach the stimulus' count (or its time is over); Stop cancels the test.
	/// </summary>
	public class TestController : ITestController, IDataListener
	{
		private ILog log = LogManager.GetLogger( typeof( TestController ) );

		/// <summary>
		/// Guards the limits, counters, clock, analyzer, device and detector of the current atom.
		/// </summary>
		private readonly object m_Lock = new object();
		private ITestControllerGui m_Gui;
		private Test m_Test;
		private bool m_bAllowManualFinish;

		private bool m_bUseIntervals;
		private int m_MaxIntervals;
		private double m_Timeout;
		private Stopwatch m_Clock = new Stopwatch();

		private IDevice m_Device;
		private IChannel m_Channel;
		private IPpgPulseDetector m_Detector;
		private HeartContractionsAnalyzer m_Analyzer;
		private System.Threading.Timer m_Timer;
		private int m_ValidIntervals;
		private double m_LastValidInterval;
		/// <summary>
		/// Set by Finish or Stop. FinishCurrentAtom then runs at most once per atom, and
		/// OnHeartContraction drops any later beats.
		/// </summary>
		private bool m_bFinished;

		public TestController( ITestControllerGui gui, Test test, bool bAllowManualFinish )
		{
			m_Gui = gui;
			m_Test = test;
			m_bAllowManualFinish = bAllowManualFinish;
			if ( m_Gui != null )
			{
				m_Gui.StopButtonClicked += OnStopButtonClicked;
				m_Gui.EnoughButtonClicked += OnEnoughButtonClicked;
			}
		}

		private void OnStopButtonClicked( object sender, EventArgs e )
		{
			m_Test.OnUserCancelledTest();
		}

		private void OnEnoughButtonClicked( object sender, EventArgs e )
		{
			// When manual finishing was not allowed at construction, the Enough button does
			// nothing.
			if ( m_bAllowManualFinish )
			{
				Finish();
			}
		}

		#region ITestController

		public float GetProgress()
		{
			lock ( m_Lock )
			{
				// For example, 30 of 120 valid intervals gives 0.25. A zero limit gives 0, and the
				// clamp keeps an overshoot from going past 1.
				double progress = m_bUseIntervals
					? ( m_MaxIntervals > 0 ? (double)m_ValidIntervals / m_MaxIntervals : 0 )
					: ( m_Timeout > 0 ? m_Clock.Elapsed.TotalSeconds / m_Timeout : 0 );
				return (float)Math.Min( 1.0, progress );
			}
		}

		/// <summary>
		/// With an interval limit: the remaining intervals times the mean valid interval (one second
		/// each until the first is found); with a time limit: the remaining seconds.
		/// </summary>
		public double GetRemainingTimeInSeconds()
		{
			lock ( m_Lock )
			{
				if ( m_bUseIntervals )
				{
					StatData stat = m_Analyzer != null ? m_Analyzer.GetStatistics() : null;
					// For example, a mean of 800 ms with 100 intervals left gives 100 * 800 / 1000
					// = 80 s.
					double mean = stat != null ? stat.m : ( m_LastValidInterval > 0 ? m_LastValidInterval : 1000.0 );
					return Math.Max( 0, m_MaxIntervals - m_ValidIntervals ) * mean / 1000.0;
				}
				return Math.Max( 0, m_Timeout - m_Clock.Elapsed.TotalSeconds );
			}
		}

		public void OnBeginAtom( Stimulus s, Reaction r )
		{
			IDevice device = m_Test.GetSinglePatient().physio_data_dispatcher.GetDevice();
			// A pulse wave channel is preferred; the first ECG channel is used only when no pulse
			// wave channel exists.
			IChannel channel = FindChannel( device, typeof( IPPGChannel ) ) ?? FindChannel( device, typeof( IECGChannel ) );
			lock ( m_Lock )
			{
				m_bUseIntervals = s.m_bUseIntervals;
				m_MaxIntervals = s.maxintervals;
				m_Timeout = s.timeout;
				m_ValidIntervals = 0;
				m_LastValidInterval = 0;
				m_bFinished = false;
				m_Device = device;
				m_Channel = channel;
				m_Analyzer = new HeartContractionsAnalyzer( channel.GetSamplingRate() );
				m_Detector = PulseDetectorFactory.GetPpgPulseDetector( channel.GetSamplingRate(), channel.GetBitsPerSample(), device.GetType().FullName, false );
				m_Detector.HeartContractionDetected += OnHeartContraction;
				m_Clock.Reset();
				m_Clock.Start();
			}
			log.DebugFormat( "Atom begins: by intervals {0}, {1} intervals, {2} s, channel {3}", s.m_bUseIntervals, s.maxintervals, s.timeout, channel.GetName() );
			UpdateGui( null );
			// Registration comes after the reset and the first window update, so the first data
			// block finds a ready analyzer and detector. The timer's first tick comes one second
			// later.
			device.RegisterDataListener( this, channel );
			m_Timer = new System.Threading.Timer( OnTimer, null, 1000, 1000 );
		}

		public void OnEndAtom()
		{
			Stop();
		}

		public void Dispose()
		{
			Stop();
			if ( m_Gui != null )
			{
				m_Gui.StopButtonClicked -= OnStopButtonClicked;
				m_Gui.EnoughButtonClicked -= OnEnoughButtonClicked;
			}
		}

		#endregion

		private static IChannel FindChannel( IDevice device, Type signalType )
		{
			foreach ( IChannel channel in device.GetChannels() )
			{
				if ( SignalNameProvider.GetPhysioDataType( channel ) == signalType.FullName )
				{
					return channel;
				}
			}
			return null;
		}

		private void Stop()
		{
			// Disposing the timer does not wait for a tick already running. Such a tick can still
			// update the window, but its Finish finds m_bFinished set and returns.
			System.Threading.Timer timer = m_Timer;
			m_Timer = null;
			if ( timer != null )
			{
				timer.Dispose();
			}
			IDevice device;
			IChannel channel;
			IPpgPulseDetector detector;
			// The device and detector are taken out under the lock and released after it. OnData
			// reads m_Detector without locking, so once it is null, new blocks are dropped.
			lock ( m_Lock )
			{
				m_Clock.Stop();
				m_bFinished = true;
				device = m_Device;
				channel = m_Channel;
				detector = m_Detector;
				m_Device = null;
				m_Detector = null;
			}
			if ( device != null )
			{
				device.UnregisterDataListener( this, channel );
			}
			if ( detector != null )
			{
				detector.HeartContractionDetected -= OnHeartContraction;
				IDisposable d = detector as IDisposable;
				if ( d != null )
				{
					d.Dispose();
				}
			}
		}

		public void OnData( IChannel channel, int[] data, int offset, int length, long timestamp, long raw_timestamp )
		{
			IPpgPulseDetector detector = m_Detector;
			if ( channel != m_Channel || detector == null || length == 0 )
			{
				return;
			}
			// The detector gets a separate array holding only the new samples, from offset for
			// length.
			int[] block = new int[length];
			Array.Copy( data, offset, block, 0, length );
			detector.AddData( block, timestamp );
		}

		private void OnHeartContraction( double sample_count, long timestamp )
		{
			HeartContractionsAnalyzer.CardioIntervalInformation info;
			bool bLimitReached;
			lock ( m_Lock )
			{
				if ( m_Analyzer == null || m_bFinished )
				{
					return;
				}
				// Only valid intervals count toward the limit and set the interval used for the
				// pulse rate.
				info = m_Analyzer.AddHeartContraction( sample_count );
				if ( info != null && info.IsValid )
				{
					m_ValidIntervals++;
					m_LastValidInterval = info.Duration;
				}
				// With a limit of 120, the 120th valid interval triggers the finish. The window is
				// updated first, and Finish runs outside the lock.
				bLimitReached = m_bUseIntervals && m_ValidIntervals >= m_MaxIntervals;
			}
			UpdateGui( info );
			if ( bLimitReached )
			{
				Finish();
			}
		}

		private void OnTimer( object state )
		{
			bool bTimeOver;
			lock ( m_Lock )
			{
				// The time limit is checked only on ticks, so the atom can end up to one second
				// after the timeout.
				bTimeOver = !m_bUseIntervals && m_Clock.Elapsed.TotalSeconds >= m_Timeout;
			}
			UpdateGui( null );
			if ( bTimeOver )
			{
				Finish();
			}
		}

		private void Finish()
		{
			lock ( m_Lock )
			{
				if ( m_bFinished )
				{
					return;
				}
				m_bFinished = true;
			}
			log.Debug( "Test duration limit reached" );
			// Called outside the lock, once per atom, whichever of the beat, the tick or the
			// button gets here first.
			m_Test.FinishCurrentAtom();
		}

		/// <summary>
		/// Shows the current state; with a new interval also the beat, the interval and the statistics.
		/// </summary>
		private void UpdateGui( HeartContractionsAnalyzer.CardioIntervalInformation info )
		{
			if ( m_Gui == null )
			{
				return;
			}
			StatData stat;
			List<double> durations;
			int valid, max;
			bool bUseIntervals;
			double lastValid;
			lock ( m_Lock )
			{
				stat = m_Analyzer != null ? m_Analyzer.GetStatistics() : null;
				durations = m_Analyzer != null ? m_Analyzer.GetValidIntervalsDurations() : new List<double>();
				valid = m_ValidIntervals;
				max = m_MaxIntervals;
				bUseIntervals = m_bUseIntervals;
				lastValid = m_LastValidInterval;
				// The analyzer keeps filling its statistics on the device thread, so the window gets a
				// snapshot that matches the durations it is shown with.
				if ( stat != null )
				{
					StatData copy = new StatData();
					Calculator.CalcStatistics( durations.ToArray(), copy );
					// The mean and deviation are recomputed from the copied durations, but
					// distribution and probability_density are still the analyzer's own objects.
					copy.distribution = stat.distribution;
					copy.probability_density = stat.probability_density;
					stat = copy;
				}
			}
			// These take the lock again, so they can reflect a slightly later state than the
			// snapshot above.
			float progress = GetProgress();
			TimeSpan remaining = TimeSpan.FromSeconds( Math.Round( GetRemainingTimeInSeconds() ) );

			MethodInvoker update = delegate
			{
				if ( info != null )
				{
					m_Gui.IndicateHeartContraction();
					m_Gui.LastDetectedIntervalDuration = info.Duration.ToString( "0" );
					if ( lastValid > 0 )
					{
						// A last valid interval of 800 ms shows 60000 / 800 = 75.
						m_Gui.PulseRate = ( 60000.0 / lastValid ).ToString( "0" );
					}
					if ( stat != null && durations.Count >= 2 )
					{
						m_Gui.DisplayStatistics( stat, durations );
					}
				}
				m_Gui.DetectedIntervalsCount = valid.ToString();
				m_Gui.RemainingIntervalsCount = bUseIntervals ? Math.Max( 0, max - valid ).ToString() : string.Empty;
				m_Gui.Progress = progress;
				// 125 s shows as 02:05. Minutes are not capped at 59, so 3700 s shows as 61:40.
				m_Gui.RemainingTime = string.Format( "{0:00}:{1:00}", (int)remaining.TotalMinutes, remaining.Seconds );
			};

			Control control = m_Gui.GuiControl;
			try
			{
				// From the device or timer thread, the update is posted without waiting, and
				// skipped once the control is disposed. On the window thread, or with no control,
				// it runs at once.
				if ( control != null && control.InvokeRequired )
				{
					if ( !control.IsDisposed )
					{
						control.BeginInvoke( update );
					}
				}
				else
				{
					update();
				}
			}
			catch ( Exception ex )
			{
				// A failure here is logged and not rethrown, so the caller's beat or tick handling
				// goes on.
				log.Error( ex );
			}
		}
	}
}

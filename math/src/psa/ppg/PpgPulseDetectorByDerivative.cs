using System;
using System.Collections.Generic;
using log4net;

namespace TorreNia.LanveMex.math.psa.ppg
{
	/// <summary>
	/// Marks each beat at the steepest rise of the pulse wave: the signal is smoothed (40 ms moving
	/// average), differentiated over 20 ms, and every maximum of the derivative above an adaptive
	/// threshold (half the running beat slope, not below 5% of full scale per second) that comes
	/// at least 300 ms after the previous beat is reported, refined between samples by a parabola.
	/// The filter delay is taken off, so positions refer to the raw samples. The first 2 s of the
	/// derivative are held back until their largest value has set the beat slope, then replayed.
	/// </summary>
	public class PpgPulseDetectorByDerivative : IPpgPulseDetector, IDisposable
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(PpgPulseDetectorByDerivative));

		private const double THRESHOLD_RATIO = 0.5;
		private const double REFRACTORY_S = 0.3;
		private const double LEVEL_DECAY_S = 3.0;
		private const double LEARNING_S = 2.0;

		public event HeartContractionDetectedDelegate HeartContractionDetected;

		private readonly int m_Window;      // moving average length, samples
		private readonly int m_Lag;         // differentiation distance, samples
		private readonly double m_Delay;    // group delay of both, samples
		private readonly double m_Floor;    // minimal beat slope, counts per sample
		private readonly double m_Refractory;
		private readonly double m_Decay;
		private readonly bool m_bEnableDebugMonitor;
		private readonly int m_LearningLength;
		private List<double> m_Learning = new List<double>();

		private readonly int[] m_Raw;       // last m_Window raw samples
		private readonly double[] m_Sums;   // last m_Lag + 1 moving sums
		private long m_Count;               // samples fed so far
		private double m_Sum;
		private double m_D1, m_D2;          // derivative one and two samples back
		private double m_Level;             // running slope of the beats
		private bool m_bInPulse;
		private double m_CandValue, m_CandPos;
		private double m_LastBeat = double.NegativeInfinity;

		public PpgPulseDetectorByDerivative(double samplingRate, int bitsPerSample, bool enableDebugMonitor)
		{
			m_Window = Math.Max(1, (int)Math.Round(0.04 * samplingRate));
			m_Lag = Math.Max(1, (int)Math.Round(0.02 * samplingRate));
			m_Delay = (m_Window - 1) / 2.0 + m_Lag / 2.0;
			m_Floor = 0.05 * Math.Pow(2, bitsPerSample) / samplingRate;
			m_Refractory = REFRACTORY_S * samplingRate;
			m_Decay = Math.Exp(-1.0 / (LEVEL_DECAY_S * samplingRate));
			m_Raw = new int[m_Window];
			m_Sums = new double[m_Lag + 1];
			m_LearningLength = (int)(LEARNING_S * samplingRate);
			// The debug signal monitor (common.debug.signalmonitor) is not opened in this build.
			m_bEnableDebugMonitor = enableDebugMonitor;
			log.DebugFormat("Created: rate {0} Hz, {1} bits, window {2}, lag {3}", samplingRate, bitsPerSample, m_Window, m_Lag);
		}

		public void AddData(int[] samples, long timestamp)
		{
			foreach (int x in samples)
			{
				long n = m_Count++;
				m_Sum += x - m_Raw[n % m_Window];
				m_Raw[n % m_Window] = x;
				m_Sums[n % m_Sums.Length] = m_Sum;
				if (n < m_Window + m_Lag)
				{
					continue;
				}
				double d = (m_Sum - m_Sums[(n - m_Lag) % m_Sums.Length]) / ((double)m_Window * m_Lag);
				if (m_Learning == null)
				{
					Step(n, d, timestamp);
					continue;
				}
				m_Learning.Add(d);
				m_Level = Math.Max(m_Level, d);
				if (m_Learning.Count >= m_LearningLength)
				{
					List<double> learnt = m_Learning;
					m_Learning = null;
					for (int i = 0; i < learnt.Count; i++)
					{
						Step(n - learnt.Count + 1 + i, learnt[i], timestamp);
					}
				}
			}
		}

		private void Step(long n, double d, long timestamp)
		{
			m_Level *= m_Decay;
			double threshold = Math.Max(m_Floor, THRESHOLD_RATIO * m_Level);

			// a local maximum of the derivative one sample back
			if (m_D1 > threshold && m_D1 > m_D2 && m_D1 >= d && (!m_bInPulse || m_D1 > m_CandValue))
			{
				double den = m_D2 - 2 * m_D1 + d;
				double shift = den != 0 ? 0.5 * (m_D2 - d) / den : 0;
				m_CandValue = m_D1;
				m_CandPos = n - 1 + shift - m_Delay;
				m_bInPulse = true;
			}

			if (m_bInPulse && d < threshold)
			{
				m_bInPulse = false;
				if (m_CandPos - m_LastBeat >= m_Refractory)
				{
					m_LastBeat = m_CandPos;
					m_Level = m_Level == 0 ? m_CandValue : 0.75 * m_Level + 0.25 * m_CandValue;
					if (HeartContractionDetected != null)
					{
						HeartContractionDetected(m_CandPos, timestamp);
					}
				}
			}
			m_D2 = m_D1;
			m_D1 = d;
		}

		public void Dispose()
		{
		}
	}
}

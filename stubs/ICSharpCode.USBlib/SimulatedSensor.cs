// Stand-in for the USB finger pulse sensor behind ICSharpCode.USBlib: one simulated sensor on the simulated bus.
// It is attached only while the environment variable LANVEMEX_SIM_RR names a text file of RR intervals in ms
// (one a line) and Unplug() has not been called. The file taken away (renamed, deleted) pulls the sensor out as
// Unplug() does: open handles fail and the bus no longer lists it, until the file is there again.
// It answers the project's rb_18/rb_20 protocol:
//   host -> sensor   SYN code ENQ
//   sensor -> host   SYN code ACK|NAK n payload[n]             (reply to a command; unknown codes get none)
//                    SYN START SYN n sample[n] (16 bit, LE)    (pulse wave block, after START until STOP)
// The pulse wave is synthesized at SamplingRate from the RR intervals: beat k+1 starts RR[k] after beat k (the first
// beat 0.1 s after START, the list repeated when it ends), each beat of the same shape, 12-bit samples.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace ICSharpCode.USBlib
{
	public static class SimulatedSensor
	{
		public const int VendorId = 0x2A1E;
		public const double SamplingRate = 200.0;
		public const int SamplesPerBlock = 20;
		public static int ProductId = 0x08;
		public static string Version = "2.04";

		private const byte SYN = 0x16, ENQ = 0x05, ACK = 0x06;
		private const byte GET_VERSION = 0xDA, START = 0x53, GET_PWM_VALUE = 0x44, STOP = 0xA0;
		private static bool s_unplugged;
		private static readonly List<Session> s_sessions = new List<Session>();

		/// <summary>Pulls the sensor out: open handles fail and the bus no longer lists it until Plug().</summary>
		public static void Unplug()
		{
			s_unplugged = true;
			lock (s_sessions)
			{
				foreach (Session s in s_sessions.ToArray())
				{
					s.Close();
				}
			}
		}

		public static void Plug()
		{
			s_unplugged = false;
		}

		internal static bool IsAttached
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("LANVEMEX_SIM_RR");
				return !s_unplugged && !string.IsNullOrEmpty(file) && File.Exists(file);
			}
		}

		/// <summary>The rb_20x model (product 0x10) carries its data on interface 0, the others on interface 1.</summary>
		internal static int PhysioInterfaceNumber
		{
			get { return ProductId == 0x10 ? 0 : 1; }
		}

		private static double[] ReadIntervals()
		{
			List<double> rr = new List<double>();
			foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable("LANVEMEX_SIM_RR")))
			{
				double ms;
				if (double.TryParse(line.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out ms) && ms > 0)
				{
					rr.Add(ms / 1000.0);
				}
			}
			return rr.Count > 0 ? rr.ToArray() : new double[] { 1.0 };
		}

		/// <summary>One opened handle of the sensor.</summary>
		internal class Session
		{
			private readonly object m_lock = new object();
			private readonly List<byte> m_out = new List<byte>();
			private readonly Stopwatch m_clock = new Stopwatch();
			private bool m_gone, m_streaming;
			private long m_sent;
			private double[] m_rr;
			private int m_beat;
			private double m_onset, m_prevOnset, m_nextOnset;

			internal Session()
			{
				lock (s_sessions)
				{
					s_sessions.Add(this);
				}
			}

			internal void Close()
			{
				lock (s_sessions)
				{
					s_sessions.Remove(this);
				}
				lock (m_lock)
				{
					m_gone = true;
					Monitor.PulseAll(m_lock);
				}
			}

			internal int Write(byte[] data)
			{
				lock (m_lock)
				{
					CheckAttached();
					for (int i = 0; i + 2 < data.Length; i += 3)
					{
						if (data[i] == SYN && data[i + 2] == ENQ)
						{
							Answer(data[i + 1]);
						}
					}
					Monitor.PulseAll(m_lock);
				}
				return data.Length;
			}

			/// <summary>A handle whose sensor has been pulled out (its RR file gone) stays dead, as after Unplug().</summary>
			private void CheckAttached()
			{
				if (!IsAttached)
				{
					m_gone = true;
				}
				if (m_gone)
				{
					throw new UsbException("device disconnected");
				}
			}

			private void Answer(byte code)
			{
				switch (code)
				{
					case GET_VERSION: Reply(code, Encoding.ASCII.GetBytes(Version)); break;
					case GET_PWM_VALUE: Reply(code, new byte[] { 0x80 }); break;
					case START:
						m_rr = ReadIntervals();
						m_beat = 0;
						m_onset = 0.1;
						m_prevOnset = double.NegativeInfinity;
						m_nextOnset = m_onset + m_rr[0];
						m_sent = 0;
						m_clock.Reset();
						m_clock.Start();
						m_streaming = true;
						Reply(code, new byte[0]);
						break;
					case STOP: m_streaming = false; Reply(code, new byte[0]); break;
				}
			}

			private void Reply(byte code, byte[] payload)
			{
				m_out.AddRange(new byte[] { SYN, code, ACK, (byte)payload.Length });
				m_out.AddRange(payload);
			}

			internal int Read(byte[] buffer, int timeout)
			{
				Stopwatch waited = Stopwatch.StartNew();
				lock (m_lock)
				{
					while (true)
					{
						CheckAttached();
						Generate();
						if (m_out.Count > 0)
						{
							int n = Math.Min(buffer.Length, m_out.Count);
							m_out.CopyTo(0, buffer, 0, n);
							m_out.RemoveRange(0, n);
							return n;
						}
						long wait = timeout - waited.ElapsedMilliseconds;
						if (m_streaming)
						{
							long due = (long)((m_sent + SamplesPerBlock) * 1000.0 / SamplingRate) - m_clock.ElapsedMilliseconds;
							wait = Math.Min(wait, Math.Max(due, 1));
						}
						if (wait <= 0)
						{
							return 0;
						}
						Monitor.Wait(m_lock, (int)wait);
					}
				}
			}

			private void Generate()
			{
				if (!m_streaming)
				{
					return;
				}
				long due = (long)(m_clock.Elapsed.TotalSeconds * SamplingRate);
				while (due - m_sent >= SamplesPerBlock)
				{
					m_out.AddRange(new byte[] { SYN, START, SYN, SamplesPerBlock });
					for (int i = 0; i < SamplesPerBlock; i++, m_sent++)
					{
						int v = Sample(m_sent / SamplingRate);
						m_out.Add((byte)(v & 0xFF));
						m_out.Add((byte)(v >> 8));
					}
				}
			}

			private int Sample(double t)
			{
				while (t >= m_nextOnset)
				{
					m_prevOnset = m_onset;
					m_onset = m_nextOnset;
					m_beat = (m_beat + 1) % m_rr.Length;
					m_nextOnset = m_onset + m_rr[m_beat];
				}
				double v = 1500 + Pulse(t - m_onset) + Pulse(t - m_prevOnset);
				return (int)Math.Max(0, Math.Min(4095, Math.Round(v)));
			}

			/// <summary>One beat: a systolic wave peaking 120 ms after the onset and a smaller diastolic one.</summary>
			private static double Pulse(double x)
			{
				if (x < -0.1 || x > 1.5)
				{
					return 0;
				}
				double s = (x - 0.12) / 0.04, d = (x - 0.34) / 0.07;
				return 1000 * Math.Exp(-s * s) + 350 * Math.Exp(-d * d);
			}
		}
	}
}

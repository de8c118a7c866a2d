using System;
using System.Collections.Generic;
using TorreNia.LanveMex.methods.physio.cardio.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.processing.HrvSpectrumAnalyzer
{
	/// <summary>
	/// A one-sided power spectral density: bin k lies at k * FreqResolution Hz; the presentation
	/// shows SpectrumLow..SpectrumHigh.
	/// </summary>
	public class Spectrum
	{
		public List<double> SpectrumBins = new List<double>();
		public double FreqResolution;
		public double SpectrumLow;
		public double SpectrumHigh;

		/// <summary>
		/// Welch estimate of a signal's spectrum (Hann segments of at least 10 s, half overlapping, the
		/// mean removed), in signal units squared per Hz, up to maxFrequency.
		/// </summary>
		public static Spectrum OfSignal(float[] data, double samplingRate, double maxFrequency)
		{
			int segment = Fft.NextPowerOfTwo(Math.Max(16, (int)(10 * samplingRate)));
			segment = Math.Min(segment, Fft.NextPowerOfTwo(Math.Max(16, data.Length)));
			double mean = 0;
			foreach (float x in data)
			{
				mean += x;
			}
			mean /= Math.Max(1, data.Length);

			double[] psd = new double[segment / 2 + 1];
			int count = 0;
			for (int start = 0; count == 0 || start + segment <= data.Length; start += segment / 2)
			{
				double[] x = new double[segment];
				for (int i = 0; i < segment && start + i < data.Length; i++)
				{
					x[i] = data[start + i] - mean;
				}
				Fft.AddPeriodogram(x, Math.Min(segment, data.Length - start), samplingRate, psd);
				count++;
			}

			Spectrum result = new Spectrum();
			result.FreqResolution = samplingRate / segment;
			result.SpectrumLow = 0;
			result.SpectrumHigh = Math.Min(maxFrequency, samplingRate / 2);
			for (int k = 0; k < psd.Length && k * result.FreqResolution <= result.SpectrumHigh; k++)
			{
				result.SpectrumBins.Add(psd[k] / count);
			}
			return result;
		}
	}

	/// <summary>
	/// The spectrum of the cardio intervals (ms^2/Hz) with its bands (Hz) and their powers (ms^2).
	/// </summary>
	public class HrvSpectrumResult : Spectrum
	{
		public double ULF_LowBound = 0.0, ULF_HighBound = 0.003;
		public double VLF_LowBound = 0.003, VLF_HighBound = 0.04;
		public double LF_LowBound = 0.04, LF_HighBound = 0.15;
		public double HF_LowBound = 0.15, HF_HighBound = 0.4;
		public double ULFTP, VLFTP, LFTP, HFTP;
	}

	/// <summary>
	/// The tachogram (interval durations at their end times, ms) and its uniform resampling.
	/// Interpolated sample i lies at (i + 1) * InterpolatedSamplingPeriod after the first interval's end.
	/// </summary>
	public class SourceDataForHrvSpectrum
	{
		public List<double> SourceDataSampleTimes = new List<double>();
		public List<double> SourceDataSamples = new List<double>();
		public List<double> InterpolatedData = new List<double>();
		public double InterpolatedSamplingPeriod;
	}

	/// <summary>
	/// HRV spectrum: the tachogram is resampled at 4 Hz by linear interpolation, its mean removed,
	/// Hann-windowed and zero-padded to at least 1024 points; the periodogram is shown up to 0.5 Hz and
	/// each band's power is the sum of its bins (lower bound included, upper excluded) times the resolution.
	/// </summary>
	public static class Analyzer
	{
		public const double SamplingPeriodMs = 250.0;
		public const double ShownHighFrequency = 0.5;

		public static SourceDataForHrvSpectrum Resample(cardio_interval[] intervals)
		{
			SourceDataForHrvSpectrum src = new SourceDataForHrvSpectrum();
			src.InterpolatedSamplingPeriod = SamplingPeriodMs;
			foreach (cardio_interval ci in intervals)
			{
				src.SourceDataSampleTimes.Add(ci.moment);
				src.SourceDataSamples.Add(ci.duration);
			}
			int n = src.SourceDataSampleTimes.Count;
			int j = 0;
			for (double t = (n > 0 ? src.SourceDataSampleTimes[0] : 0) + SamplingPeriodMs; n > 1 && t <= src.SourceDataSampleTimes[n - 1]; t += SamplingPeriodMs)
			{
				while (src.SourceDataSampleTimes[j + 1] < t)
				{
					j++;
				}
				double t0 = src.SourceDataSampleTimes[j], t1 = src.SourceDataSampleTimes[j + 1];
				double v0 = src.SourceDataSamples[j], v1 = src.SourceDataSamples[j + 1];
				src.InterpolatedData.Add(t1 > t0 ? v0 + (v1 - v0) * (t - t0) / (t1 - t0) : v1);
			}
			return src;
		}

		public static HrvSpectrumResult Analyze(cardio_interval[] intervals)
		{
			return Analyze(Resample(intervals));
		}

		public static HrvSpectrumResult Analyze(SourceDataForHrvSpectrum src)
		{
			double fs = 1000.0 / src.InterpolatedSamplingPeriod;
			List<double> y = src.InterpolatedData;
			int nfft = Fft.NextPowerOfTwo(Math.Max(1024, y.Count));
			double mean = 0;
			foreach (double v in y)
			{
				mean += v;
			}
			mean /= Math.Max(1, y.Count);
			double[] x = new double[nfft];
			for (int i = 0; i < y.Count; i++)
			{
				x[i] = y[i] - mean;
			}
			double[] psd = new double[nfft / 2 + 1];
			Fft.AddPeriodogram(x, y.Count, fs, psd);

			HrvSpectrumResult r = new HrvSpectrumResult();
			r.FreqResolution = fs / nfft;
			r.SpectrumLow = 0;
			r.SpectrumHigh = ShownHighFrequency;
			for (int k = 0; k < psd.Length; k++)
			{
				double f = k * r.FreqResolution;
				if (f <= ShownHighFrequency)
				{
					r.SpectrumBins.Add(psd[k]);
				}
				double p = psd[k] * r.FreqResolution;
				if (f < r.ULF_HighBound) r.ULFTP += p;
				else if (f < r.VLF_HighBound) r.VLFTP += p;
				else if (f < r.LF_HighBound) r.LFTP += p;
				else if (f < r.HF_HighBound) r.HFTP += p;
			}
			return r;
		}
	}

	/// <summary>
	/// Radix-2 FFT and the one-sided Hann periodogram.
	/// </summary>
	internal static class Fft
	{
		public static int NextPowerOfTwo(int n)
		{
			int p = 1;
			while (p < n)
			{
				p <<= 1;
			}
			return p;
		}

		/// <summary>
		/// Windows the first dataLength points of x with a Hann window, zero-pads to x.Length (a power of
		/// two) and adds |X(k)|^2 / (fs * sum(w^2)), doubled except at 0 and fs/2, to psd.
		/// </summary>
		public static void AddPeriodogram(double[] x, int dataLength, double fs, double[] psd)
		{
			int n = x.Length;
			double[] re = new double[n], im = new double[n];
			double w2 = 0;
			for (int i = 0; i < dataLength; i++)
			{
				double w = dataLength > 1 ? 0.5 - 0.5 * Math.Cos(2 * Math.PI * i / (dataLength - 1)) : 1;
				re[i] = x[i] * w;
				w2 += w * w;
			}
			Transform(re, im);
			for (int k = 0; k <= n / 2; k++)
			{
				double p = (re[k] * re[k] + im[k] * im[k]) / (fs * Math.Max(w2, double.Epsilon));
				psd[k] += (k == 0 || k == n / 2) ? p : 2 * p;
			}
		}

		private static void Transform(double[] re, double[] im)
		{
			int n = re.Length;
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1)
				{
					j ^= bit;
				}
				j ^= bit;
				if (i < j)
				{
					double t = re[i]; re[i] = re[j]; re[j] = t;
					t = im[i]; im[i] = im[j]; im[j] = t;
				}
			}
			for (int len = 2; len <= n; len <<= 1)
			{
				double a = -2 * Math.PI / len;
				for (int i = 0; i < n; i += len)
				{
					for (int k = 0; k < len / 2; k++)
					{
						double c = Math.Cos(a * k), s = Math.Sin(a * k);
						int p = i + k, q = i + k + len / 2;
						double tr = re[q] * c - im[q] * s, ti = re[q] * s + im[q] * c;
						re[q] = re[p] - tr; im[q] = im[p] - ti;
						re[p] += tr; im[p] += ti;
					}
				}
			}
		}
	}
}

/*
 * Creates PPG pulse detectors for a given sampling rate and sample bit depth; both overloads
 * return a new derivative-based detector, and the shorter one turns its debug monitor on.
 */
using TorreNia.LanveMex.math.psa.ppg;

namespace TorreNia.LanveMex.methods.core.processing.pulse
{
    public static class PulseDetectorFactory
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(PulseDetectorFactory));

        public static IPpgPulseDetector GetPpgPulseDetector(double SamplingRate, int BitsPerSample, string deviceTypeName)
        {
            // Passes true, so callers that do not choose get the debug monitor enabled.
            return GetPpgPulseDetector(SamplingRate, BitsPerSample, deviceTypeName, true);
        }

        public static IPpgPulseDetector GetPpgPulseDetector(double SamplingRate, int BitsPerSample, string deviceTypeName, bool bEnableDebugMonitor)
        {
            log.Debug("Creating PPG pulse detector by derivatives");
            return new PpgPulseDetectorByDerivative(SamplingRate, BitsPerSample, bEnableDebugMonitor);
        }
    }
}

/*
 * Holds a settable device channel and an enable flag, and raises FrontDetected with a sample count
 * and a timestamp.
 */
namespace TorreNia.LanveMex.methods.core.test.realtime
{
    using System;
    using TorreNia.LanveMex.device.hardware;

    public delegate void FrontDetectedDelegate(double sample_count, long timestamp);

    public interface IRealTimePulseDetector : IDisposable
    {
        IChannel Channel { get; set; }
        bool Enabled { get; set; }

        event FrontDetectedDelegate FrontDetected;
    }
}

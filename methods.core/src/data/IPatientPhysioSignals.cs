/*
 * Pairs a patient id with that patient's array of signals.
 */
namespace TorreNia.LanveMex.methods.core.data
{
    using TorreNia.LanveMex.monitor;

    public interface IPatientPhysioSignals
    {
        ISignal[] signals { get; }
        long patient_id { get; }
    }
}

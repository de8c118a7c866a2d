/*
 * Defines the terms for test lifecycle reporting: the event kinds and subkinds carried through
 * TestEventHandler, the states a test passes through, and the progress of an interrupted test.
 */
namespace TorreNia.LanveMex.methods.core.test
{
    using System;

    using TorreNia.LanveMex.methods.core;
    using TorreNia.LanveMex.methods.core.data;

    public enum TestEventType
    {
        /// <summary>
        /// None is the first member and so has value 0, the default of an unset field.
        /// </summary>
        None,
        Started,
        ProgressStep,
        Paused,
        Stopped,
        Finished,
        TestError,
        OperatorAttentionNeeded,
        OperatorCancelled,
        InformUI,
        Interrupted,
        Suspended,
        Stopping,
        InspectionStarted,
        InspectionRunning,
        InspectionFinished,
        InspectionAborted
    }

    public enum TestEventSubType
    {
        None,
        PatientErrorsOutOfRange,
    }

    public enum TestStateEnum
    {
        /// <summary>
        /// Undefined holds 0, so an unassigned state reads as Undefined rather than Created.
        /// </summary>
        Undefined,
        Created,
        Initializing,
        Initialized,
        Starting,
        Started,
        Pausing,
        Paused,
        Stopping,
        Stopped,
        Finishing,
        Finished,
        UnexpectedlyInterrupted,
        ERROR,
        USER_ERROR,
        Completed,
        OperatorCanceled
    }

    public delegate void TestEventHandler(TestEventArgs args);

    public interface IInterruptedTestState
    {
        float Progress { get; }
    }
}

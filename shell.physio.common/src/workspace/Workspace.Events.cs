using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.shell.physio.common.assignment;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	/// <summary>
	/// Handlers for the events of the running test and of its devices. They follow methods.core's Test: Started
	/// when the test opens, Stopped when it is interrupted (the stopper then saves its state), Finished from the
	/// test thread once no atom is left, TestError with the exception. Events of other threads are handled on
	/// the main form's thread. Besides the test's own event, TestEvent tells of the inspection: InspectionStarted
	/// or InspectionRunning when a test starts, InspectionFinished after its last test is saved, InspectionAborted
	/// when a test is stopped.
	/// </summary>
	public partial class Workspace
	{
		private void internalTestEventHandler (TestEventArgs args)
		{
			if (m_MainAppForm != null && m_MainAppForm.InvokeRequired)
			{
				m_MainAppForm.BeginInvoke (new TestEventHandler (internalTestEventHandler), args);
				return;
			}

			TestEventType lInspectionEvent = TestEventType.None;
			AssignedMethodInfo ami = args.Param as AssignedMethodInfo;
			if (ami != null)
			{
				PatientsTeam lTeam = ami.Owner != null ? ami.Owner.Owner : null;
				switch (args.TestEvent)
				{
					case TestEventType.Started:
						ami.NewStateFromTestEvent (args.TestEvent, false);
						lInspectionEvent = (lTeam != null && lTeam.InspectionEverStarted) ? TestEventType.InspectionRunning : TestEventType.InspectionStarted;
						break;
					case TestEventType.Stopped:
						ami.NewStateFromTestEvent (TestEventType.Interrupted, false);
						lInspectionEvent = TestEventType.InspectionAborted;
						break;
					case TestEventType.Finished:
						// A test stopped before its queued Finished arrived is not the running test any more.
						if (ami.m_RunningTestData == null || ami.m_RunningTestData.m_Test != args.Sender)
							break;
						// Finished before saving, so the next test started from FinishTest is another one.
						ami.State = AssignState.Finished;
						FinishTest (ami);
						if (lTeam != null && lTeam.IsInspectionFinished)
						{
							lInspectionEvent = TestEventType.InspectionFinished;
						}
						break;
					case TestEventType.TestError:
						ami.NewStateFromTestEvent (args.TestEvent, true);
						StopTestOnError (ami, args);
						break;
					case TestEventType.OperatorCancelled:
						ami.NewStateFromTestEvent (args.TestEvent, false);
						// after the click that raised it, as the stop disposes the test's window
						if (m_MainAppForm != null)
							m_MainAppForm.BeginInvoke (new System.Action<PatientsTeam> (StopTest), lTeam);
						else
							StopTest (lTeam);
						break;
					default:
						ami.NewStateFromTestEvent (args.TestEvent, false);
						break;
				}
			}

			if (TestEvent != null)
			{
				TestEvent (args);
				if (lInspectionEvent != TestEventType.None)
				{
					TestEventArgs lInspectionArgs = new TestEventArgs ().SetEventType (lInspectionEvent);
					lInspectionArgs.Param = ami;
					lInspectionArgs.Sender = this;
					lInspectionArgs.TestState = args.TestState;
					TestEvent (lInspectionArgs);
				}
			}
		}

		private void internalDeviceEventHandler (LogicalDeviceEventArgs args)
		{
			if (m_MainAppForm != null && m_MainAppForm.InvokeRequired)
			{
				m_MainAppForm.BeginInvoke (new LogicalDeviceEventHandler (internalDeviceEventHandler), args);
				return;
			}

			if (DeviceEvent != null)
			{
				DeviceEvent (args);
			}
		}
	}
}

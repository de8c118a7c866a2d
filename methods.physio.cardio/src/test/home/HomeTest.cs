/*
 * Home test where each atom lasts until FinishCurrentAtom signals or the stop handle fires; no
 * patient GUI is created, and HomeTestControlForm controls the duration.
 */
using System.Threading;

using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.methods.physio.cardio.settings.home;
using TorreNia.LanveMex.methods.physio.cardio.test.control;
using TorreNia.LanveMex.methods.physio.cardio.test.generic;

namespace TorreNia.LanveMex.methods.physio.cardio.test.home
{
	public class HomeTest : Test
	{
		private AutoResetEvent FinishAtomEvent = new AutoResetEvent(false);

		protected override bool RunAtom(IAtom atom)
		{
			int result;
			while (true)
			{
				// Each wait lasts up to 5000 ms. A timeout raises InformUI and waits again, index
				// 1 (StopThread) returns false, and index 0 ends the atom with true. The
				// AutoResetEvent resets on release, so one Set ends one atom.
				result = WaitHandle.WaitAny(new WaitHandle[] { FinishAtomEvent, StopThread }, 5000, false);

				if (result == WaitHandle.WaitTimeout)
					RaiseTestEvent(DefaultArg.SetEventType(TestEventType.InformUI));
				else if (result == 1)
					return false;
				else 
					break;
			}

			return true;
		}

		public override void FinishCurrentAtom()
		{
			FinishAtomEvent.Set();
		}

		protected override IPatientGui CreatePatientGui(PatientWithWorkplace pww)
		{
			return null;
		}

		protected override ITestControllerGui CreateTestDurationControllerGui()
		{
			return new HomeTestControlForm();
		}
	}
}

using System;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.exportimport;
using TorreNia.LanveMex.device;
using TorreNia.LanveMex.methods.core.test;

namespace TorreNia.LanveMex.methods.core
{
	/// <summary>
	/// The delegate to be called when the test is finished (NOT interrupted)
	/// </summary>
	//---------------------------------------------------------------------------
	public delegate void TestDelegate(ITest sender, object parent);

	/// <summary>
	/// main test object interface (contains main test loop)
	/// </summary>
	/// <remarks>
	/// ITest itself is not used to store settings data; instead, test control code
	/// can store all required settings data by accessing ISettingsStorage interface.
	/// </remarks>
	//---------------------------------------------------------------------------
	public interface ITest : ICustomizable, IDisposable
	{
		/// <summary>
		/// Open prepares the test, Run starts the main loop and Interrupt stops it early;
		/// TestDelegate fires only when the test finishes normally.
		/// </summary>
		void Open(TestParameters parameters);
		void Run();
		void Interrupt();


		void Finish();	// CALLED TO INDICATE THAT TEST IS OVER AND YOU CAN SAVE DATA 

		/// <summary>
		/// Pause and UnPause apply only when PauseSupported returns true.
		/// </summary>
		bool PauseSupported();
		void Pause();
		void UnPause();

		/// <summary>
		/// Writes recorded data into the given container once Finish has signalled that saving may
		/// begin.
		/// </summary>
		void SaveData(TorreNia.LanveMex.pds.IContainer container);

		ITestState GetTestState();

		IPhysioGui GetPhysioGui();
		IPatientGui GetPatientGui();

		event TestEventHandler TestEvent;

		/// <summary>
		/// Describes how far an interrupted test got.
		/// </summary>
		IInterruptedTestState GetInterruptedTestState();
	}
}

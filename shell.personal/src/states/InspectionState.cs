using System;
using System.Windows.Forms;
using log4net;

using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.shell.physio.common.workspace;
using TorreNia.LanveMex.shell.personal.users;
using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;

namespace TorreNia.LanveMex.shell.personal.states
{
	/// <summary>
	/// The inspection screen: the start panel and then the live test window above, the monitor
	/// below. Entering it starts a new test of the cardio method for the logged-in user with the
	/// user's own test settings; when the test has been saved its results are shown.
	/// </summary>
	class InspectionState : BasicState
	{
		ILog log = LogManager.GetLogger(typeof(InspectionState));

		inspection.InspectionView m_View = new inspection.InspectionView();
		TestHelper m_TestHelper;
		helpers.PhysioGuiHelper m_PhysioGuiHelper;
		helpers.PhysioMonitorHelper m_PhysioMonitorHelper;
		TemporaryTestDataAndResultsContainer m_SavedResults;
		bool m_bStopping;

		public InspectionState(MainForm MainForm, ProgramContext Context, PresentationHelper PresentationHelper)
			: base(MainForm, Context)
		{
			m_TestHelper = new TestHelper(new helpers.DeviceHelper(MainForm), null);
			m_PhysioGuiHelper = new helpers.PhysioGuiHelper(m_TestHelper, m_View.PhysioGuiContainerPanel);
			m_PhysioMonitorHelper = new helpers.PhysioMonitorHelper(m_View.PhysioMonitorContainerPanel);
			m_TestHelper.TestResultsSaved += new TestHelper.TestResultsSavedDelegate(TestHelper_TestResultsSaved);
		}

		public TestHelper TestHelper
		{
			get { return m_TestHelper; }
		}

		public helpers.PhysioGuiHelper PhysioGuiHelper
		{
			get { return m_PhysioGuiHelper; }
		}

		public helpers.PhysioMonitorHelper PhysioMonitorHelper
		{
			get { return m_PhysioMonitorHelper; }
		}

		/// <summary>
		/// Without a started test (no sensor, a refused start) the program goes back to the main
		/// screen; the reason has already been shown.
		/// </summary>
		public override void Enter()
		{
			MainForm.InstallView(m_View);
			m_SavedResults = null;
			if (!Context.Workspace.BeginNextTest(PrepareTeam()))
			{
				Context.CurrentState = Context.States.LoggedInState;
			}
		}

		/// <summary>
		/// The user's patient alone, with the cardio method and the test settings the user keeps.
		/// </summary>
		PatientsTeam PrepareTeam()
		{
			TeamList teams = Context.Workspace.CurrentPatientsTeams;
			teams.RemoveAllPatients();
			PatientsTeam team;
			teams.Add(Context.CurrentPatient, out team);

			IMethodInfo info = Context.Workspace.MethodFactory.GetMethodInfo(MethodID.CardioMethodID);
			AssignedMethodSet set = new AssignedMethodSet();
			set.set_id = info.id;
			set.alias = set.title = info.Alias;
			set.Add(info);
			team.AssignMethodSet(set);
			new UserMethodSettingsManager(Context.DatabaseHelper.CurrentUser).LoadSettings(set[0].Settings);
			return team;
		}

		/// <summary>
		/// A test that is only being prepared is stopped, and its inspection, which holds no test
		/// yet, is removed from the database.
		/// </summary>
		void StopPreparedTest()
		{
			PatientsTeam team = Context.CurrentPatientsTeam;
			if (team == null)
			{
				return;
			}
			m_bStopping = true;
			try
			{
				Context.Workspace.StopTest(team);
			}
			finally
			{
				m_bStopping = false;
			}
			if (team.InspectionEverStarted && !team.IsInspectionFinished)
			{
				Context.Workspace.CurrentDbManager.GetDataInterface().CancelInspection(team.DbInspectionId);
				team.InspectionEverStarted = false;
			}
		}

		/// <summary>
		/// The test counts as preparing (Preparing or Running to the workspace) while its start panel is
		/// shown, and as recording once the panel has given way to the test's own window.
		/// </summary>
		bool IsTestPreparing
		{
			get
			{
				PatientsTeam team = Context.CurrentPatientsTeam;
				return team != null && team.RunningTest != null && team.RunningTest.m_RunningTestData.m_PhysioGuiContainerControl is helpers.ITestStartControl;
			}
		}

		bool IsTestRecording
		{
			get
			{
				PatientsTeam team = Context.CurrentPatientsTeam;
				return team != null && team.RunningTest != null && !IsTestPreparing;
			}
		}

		bool RefuseWhileRecording()
		{
			if (IsTestRecording)
			{
				MessageBox.Show(strings.StopTheTestFirst, MessageBoxIcon.Information);
				return true;
			}
			return false;
		}

		public override void Leave()
		{
			try
			{
				StopPreparedTest();
			}
			finally
			{
				MainForm.InstallView(null);
				if (m_SavedResults != null)
				{
					MainForm.BeginInvoke(new MethodInvoker(ShowSavedResults));
				}
			}
		}

		/// <summary>
		/// Space or Enter on the start panel starts the recording.
		/// </summary>
		public override bool KeyPressed(Keys key)
		{
			if ((key == Keys.Space || key == Keys.Enter) && Form.ActiveForm == MainForm && IsTestPreparing)
			{
				m_PhysioGuiHelper.StartRecording();
				return true;
			}
			return false;
		}

		public override void PrepareInspection()
		{
			if (!RefuseWhileRecording())
			{
				Context.CurrentState = Context.States.InspectionState;
			}
		}

		public override void SelectResults()
		{
			if (!RefuseWhileRecording())
			{
				base.SelectResults();
			}
		}

		public override void Logout()
		{
			if (!RefuseWhileRecording())
			{
				StopPreparedTest();
				base.Logout();
			}
		}

		public override void Quit()
		{
			if (IsTestRecording && !Context.Workspace.CanExitNow())
			{
				throw new StateTransitionException();
			}
		}

		/// <summary>
		/// The workspace reports a stopped test as an aborted inspection; a stop made by this state
		/// itself is no reason for another transition.
		/// </summary>
		public override void FinishInspection()
		{
			if (!m_bStopping)
			{
				Context.CurrentState = Context.States.LoggedInState;
			}
		}

		/// <summary>
		/// Raised while the test is being saved; the results are shown once the workspace has
		/// reported the end of the inspection and the program has gone back to the main screen.
		/// </summary>
		void TestHelper_TestResultsSaved(TestHelper sender, TemporaryTestDataAndResultsContainer container)
		{
			m_SavedResults = container;
		}

		void ShowSavedResults()
		{
			if (m_SavedResults == null || Context.CurrentState != Context.States.LoggedInState)
			{
				return;
			}
			TemporaryTestDataAndResultsContainer results = m_SavedResults;
			m_SavedResults = null;
			Context.CurrentState = Context.States.PresentationState;
			Context.States.PresentationState.ShowResults(new TemporaryTestDataAndResultsContainer[] { results });
		}
	}
}

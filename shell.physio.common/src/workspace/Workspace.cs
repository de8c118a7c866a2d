using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using log4net;
using log4net.Config;

using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.security;
using TorreNia.LanveMex.methods.core.factory;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.shell.physio.common.methods;
using TorreNia.LanveMex.shell.physio.common.settings;
using TorreNia.LanveMex.common.rpc;
using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	/// <summary>
	/// Represents physiologist actions on workspace. Includes the main methods for test processing.
	/// </summary>
	public partial class Workspace : IDisposable
  {
		private ILog m_Log = LogManager.GetLogger(typeof(Workspace));

    /// <summary>
    /// There is only one instance of the class in the program. This is it.
    /// </summary>
    private static Workspace m_MainInstance = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="Workspace"/> class.
    /// </summary>
		public Workspace ()
		{
			m_CurrentPatientsTeams = new TeamList ();
			// The last constructed Workspace becomes the process-wide instance that MainInstance
			// and DefaultMethodSettingsContextProvider read, so construct only one.
			m_MainInstance = this;
		}

		/// <summary>
		/// Gets the main instance of the workspace.
		/// </summary>
		public static Workspace MainInstance
		{
			get { return m_MainInstance; }
		}

		/// <summary>
		/// This is the instance of the class which is responsible for methods creation. 
		/// </summary>
		private TorreNia.LanveMex.methods.core.factory.IMethodFactory m_MethodFactory;

		/// <summary>
		/// Gets or sets the method factory.
		/// </summary>
		/// <value>
		/// The method factory.
		/// </value>
		public TorreNia.LanveMex.methods.core.factory.IMethodFactory MethodFactory
		{
			get
			{
				return m_MethodFactory;
			}
			set
			{
				// Keeps the global MethodFactory.WorkInstance in step with this workspace, so code
				// that reads the static sees the same factory as code that goes through the
				// workspace.
				TorreNia.LanveMex.methods.core.factory.MethodFactory.WorkInstance = value;
				m_MethodFactory = value;
			}
		}

    #region Method Settings

		/// <summary>
    /// Instance of the class that is responsible for saving Method Set Hierarchy.
    /// </summary>
		private MethodSetManager m_MethodSetManager;

		/// <summary>
		/// Gets or sets the method set manager.
		/// </summary>
		/// <value>
		/// The method set manager.
		/// </value>
		public MethodSetManager MethodSetManager
		{
			get { return m_MethodSetManager; }
			set { m_MethodSetManager = value; }
		}

    #endregion

    #region Test Helper

		/// <summary>
		/// Объект, оказывающий вспомогательные в проведении тестирования
		/// </summary>
		private TestHelper m_TestHelper;

		/// <summary>
		/// Gets or sets the test helper.
		/// </summary>
		/// <value>
		/// The test helper.
		/// </value>
		public TestHelper TestHelper
		{
			get { return m_TestHelper; }
			set { m_TestHelper = value; }
		}

    #endregion

    #region PhysioMonitorHelper

		/// <summary>
		/// Объект-помощник, оказывающий помощь при визуализации данных физиологического теста
		/// </summary>
		private PhysioMonitorHelper m_PhysioMonitorHelper;

		/// <summary>
		/// Gets or sets the physio monitor helper.
		/// </summary>
		/// <value>
		/// The physio monitor helper.
		/// </value>
		public PhysioMonitorHelper PhysioMonitorHelper
		{
			get { return m_PhysioMonitorHelper; }
			set { m_PhysioMonitorHelper = value; }
		}

    #endregion

    #region PhysioGuiHelper

		/// <summary>
    /// Объект-помощник, оказывающий помощь при нативной визуализации данных физиологического теста
    /// </summary>
		private PhysioGuiHelper m_PhysioGuiHelper;

		/// <summary>
		/// Gets or sets the physio Gui helper.
		/// </summary>
		/// <value>
		/// The physio Gui helper.
		/// </value>
		public PhysioGuiHelper PhysioGuiHelper
		{
			get { return m_PhysioGuiHelper; }
			set { m_PhysioGuiHelper = value; }
		}


    #endregion

    #region Database

		/// <summary>
    /// Database helper.
    /// </summary>
		private DatabaseHelper m_DatabaseHelper;

		/// <summary>
		/// Gets or sets the database helper.
		/// </summary>
		/// <value>
		/// The database helper.
		/// </value>
		public DatabaseHelper DatabaseHelper
		{
			get { return m_DatabaseHelper; }
			set
			{
				// Detaches the handlers from the previous helper before swapping. Otherwise the
				// old helper's events would still reach this workspace, although the handlers then
				// ignore any sender that is not the current helper.
				if (m_DatabaseHelper != null)
				{
					m_DatabaseHelper.BeforeChangeDatabase -= new DatabaseHelper.BeforeChangeDatabaseDelegate (m_DatabaseHelper_BeforeChangeDatabase);
					m_DatabaseHelper.DatabaseOpened -= new DatabaseHelper.DatabaseOpenedDelegate (m_DatabaseHelper_DatabaseOpened);
					m_DatabaseHelper.DatabaseClosing -= new DatabaseHelper.DatabaseClosingDelegate (m_DatabaseHelper_DatabaseClosing);
				}
				m_DatabaseHelper = value;
				if (m_DatabaseHelper != null)
				{
					m_DatabaseHelper.BeforeChangeDatabase += new DatabaseHelper.BeforeChangeDatabaseDelegate (m_DatabaseHelper_BeforeChangeDatabase);
					m_DatabaseHelper.DatabaseOpened += new DatabaseHelper.DatabaseOpenedDelegate (m_DatabaseHelper_DatabaseOpened);
					m_DatabaseHelper.DatabaseClosing += new DatabaseHelper.DatabaseClosingDelegate (m_DatabaseHelper_DatabaseClosing);
				}
			}
		}

		/// <summary>
		/// Handles the DatabaseOpened event of the m_DatabaseHelper control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		void m_DatabaseHelper_DatabaseOpened (DatabaseHelper sender)
		{
			// Only the current helper's open event counts. Events from a helper that was replaced
			// are dropped, so they never overwrite the loaded assignments.
			if (sender == m_DatabaseHelper)
			{
				// Loads into a separate list and then copies it in. m_CurrentPatientsTeams keeps
				// its identity, so holders of CurrentPatientsTeams see the new data, and a failed
				// Deserialize leaves the old list untouched.
				TeamList lAssignments = new TeamList ();

				m_Log.Info (resources.loading_assignments);
				lAssignments.Deserialize (CurrentDbManager.GetDataInterface (), CurrentDbManager.MachineID);

				m_CurrentPatientsTeams.CopyFrom (lAssignments);

				// Subscribers are notified only after the assignments are loaded, so
				// DatabaseOpened handlers can read CurrentPatientsTeams.
				if (DatabaseOpened != null)
				{
					DatabaseOpened (this);
				}
			}
		}

		/// <summary>
		/// Handles the BeforeChangeDatabase event of the m_DatabaseHelper control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		void m_DatabaseHelper_BeforeChangeDatabase (DatabaseHelper sender)
		{
			if (sender == m_DatabaseHelper)
			{
				// Throwing here is how a database switch is refused while any team has a running
				// test; the helper is expected to let the exception stop the change.
				if (IsAnyTestRunning ())
				{
					throw new DatabaseMayNotBeChangedException (resources.change_db_with_running_test_warning);
				}
			}
		}

		/// <summary>
		/// Handles the DatabaseClosing event of the m_DatabaseHelper control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		void m_DatabaseHelper_DatabaseClosing (DatabaseHelper sender)
		{
			// Saves the assignments to the database that is closing, before subscribers hear of
			// the close. Saving is skipped when there is no db manager or data interface.
			TeamList lAssignments = CurrentPatientsTeams;
			if (lAssignments != null && CurrentDbManager != null && CurrentDbManager.GetDataInterface () != null)
			{
				m_Log.Info (resources.SavingAssignments);
				lAssignments.Serialize (CurrentDbManager.GetDataInterface (), CurrentDbManager.MachineID);
			}

			if (DatabaseClosing != null)
			{
				DatabaseClosing (this);
			}
		}

    #endregion

		/// <summary>
		/// Object that represents application main form. It is set in the child classes. Used as a target of the model dialogs.
		/// </summary>
		private Form m_MainAppForm;

		/// <summary>
		/// Gets or sets the main app form.
		/// </summary>
		/// <value>
		/// The main app form.
		/// </value>
		public Form MainAppForm
		{
			get { return m_MainAppForm; }
			set { m_MainAppForm = value; }
		}


    #region Assignments

		/// <summary>
    /// Patients Teams, checked for presence on the client machine.
    /// </summary>
		private TeamList m_CurrentPatientsTeams;

    #endregion

    /// <summary>
    /// Opens default database and loads data from it.
    /// </summary>
    /// <param name="bOpenDataBase">Indicates whether database should be opened or not.</param>
    public void Open (bool bOpenDataBase)
    {
      try
      {
				// Any failure while opening is only logged, so the workspace still finishes
				// initializing without a database. Later calls that use CurrentDbManager may then
				// find it unusable.
				if (bOpenDataBase)
        {
          m_Log.Info (resources.opening_database);
          m_DatabaseHelper.OpenCurrentDatabaseNoWarnings ();
        }
      }
			catch (Exception ex)
      {
				//no exceptions, that may arise during db manager creation, escape this place
				m_Log.Warn (ex);
      }

      m_Log.Info (resources.physiologist_workspace_initialized);
    }

    #region Settings

		/// <summary>
		/// Gets the current settings.
		/// </summary>
		/// <value>
		/// The current settings.
		/// </value>
		public Settings CurrentSettings
		{
			get { return Settings.WorkInstance; }
		}
    #endregion

    #region DB And Security

		/// <summary>
		/// Gets the current db manager.
		/// </summary>
		/// <value>
		/// The current db manager.
		/// </value>
		public DbManager CurrentDbManager
		{
			get
			{
				// Throws if no DatabaseHelper has been set; the same applies to
				// CurrentAccessController and CurrentSecurityAccountManager.
				return m_DatabaseHelper.CurrentDbManager;
			}
		}


		/// <summary>
		/// Gets the current patients teams.
		/// </summary>
		/// <value>
		/// The current patients teams.
		/// </value>
		public TeamList CurrentPatientsTeams
		{
			get { return m_CurrentPatientsTeams; }
		}

		/// <summary>
		/// Gets the current access controller.
		/// </summary>
		/// <value>
		/// The current access controller.
		/// </value>
		public AccessController CurrentAccessController
		{
			get { return m_DatabaseHelper.CurrentAccessController; }
		}

		
		/// <summary>
		/// Gets the current security account manager.
		/// </summary>
		/// <value>
		/// The current security account manager.
		/// </value>
		public IAccountManager CurrentSecurityAccountManager
		{
			get { return DatabaseHelper.CurrentSecurityAccountManager; }
		}
    #endregion 

		/// <summary>
		/// Determines whether any test is running.
		/// </summary>
		/// <returns>
		///   <c>true</c> if any test is running; otherwise, <c>false</c>.
		/// </returns>
		protected bool IsAnyTestRunning ()
		{
			// Locks on the workspace instance, so any other code that locks the same Workspace
			// object blocks here.
			lock (this)
			{
				TeamList lPatientsTeams = CurrentPatientsTeams;
				if (lPatientsTeams != null)
				{
					// Returns true as soon as one team reports a running test; an empty or null
					// team list yields false.
					foreach (PatientsTeam lPatientsTeam in lPatientsTeams)
					{
						if (lPatientsTeam.IsAnyTestRunning)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Handles event that indicates an error during test.
		/// </summary>
		/// <param name="ami">The ami.</param>
		/// <param name="args">The <see cref="TorreNia.LanveMex.methods.core.test.TestEventArgs"/> instance containing the event data.</param>
		private void StopTestOnError (AssignedMethodInfo ami, TestEventArgs args)
		{
			// The exception is logged for every event, including the ERROR and USER_ERROR states
			// that return right after.
			if (args.Exception != null)
			{
				m_Log.Error (args.Exception);
			}
			if (args.TestState == TestStateEnum.ERROR || args.TestState == TestStateEnum.USER_ERROR)
			{
				return;
			}

			// Closes the views and stops the test under the ami lock, the same lock FinishTest
			// takes, so finishing and stopping on error do not interleave for one assignment.
			// Failures are logged so the operator message is still shown.
			lock (ami)
			{
				try
				{
					CloseAllGui (ami);
					TestHelper.StopTestOnTestError (ami, args);
				}
				catch (Exception ex)
				{
					m_Log.Error (ex);
				}
			}

			string lException = resources.test_stopped_due_to_error;

			if (args.Exception != null)
			{
				if (args.Exception is RpcException)
					lException += System.Environment.NewLine + resources.remote_workplace_interaction_problem;
				else
				{
					string lExceptionThrown = resources.exception_thrown;
					string lMessage = string.Empty;
					// Falls back to the exception type name when the message is null or empty, so
					// the dialog never shows a bare header.
					if (args.Exception.Message != null && args.Exception.Message != string.Empty)
					{
						lMessage = args.Exception.Message;
					}
					else
					{
						lMessage = args.Exception.GetType ().Name;
					}

					if (args.Exception.InnerException != null
						&& args.Exception.InnerException.Message != null
						&& args.Exception.InnerException.Message != string.Empty)
					{
						lMessage += Environment.NewLine + resources.additional_message + args.Exception.InnerException.Message;
					}

					// The blank line comes from {1}{1}. Example: header "Test stopped due to
					// error:", then two newlines, then "Timeout" followed by a newline and the
					// additional_message text with the inner message.
					lException += string.Format ("{1}{1}{0}", lMessage, Environment.NewLine);
				}
			}

			MessageBox.Show (lException, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Closes all gui.
		/// </summary>
		/// <param name="ami">The ami.</param>
		private void CloseAllGui (AssignedMethodInfo ami)
		{
			// Monitors are destroyed before the physio GUI; StopTest keeps the same order.
			m_PhysioMonitorHelper.DestroyPhysioMonitors (ami);
			m_PhysioGuiHelper.DestroyPhysioGui (ami);
		}


		#region Test Management

		/// <summary>
		/// Merge results and sends them to DB.
		/// </summary>
		/// <param name="ami">The ami.</param>
		private void FinishTest (AssignedMethodInfo ami)
		{
			if (ami == null)
				return;

			PatientsTeam lPatientsTeam;
			lock (ami)
			{
				// A null m_Test means the assignment was already finished or reset, so a repeated
				// finish does nothing.
				if (ami.m_RunningTestData.m_Test == null) return;
				lPatientsTeam = CurrentPatientsTeams.GetTeamByTest (ami.m_RunningTestData.m_Test);

				// Saving failures are logged, not thrown, so the team still moves on to the next
				// test or to the finished state.
				try
				{
					Settings lSettings = CurrentSettings;
					CloseAllGui (ami);
					TestHelper.FinishTestAndSaveData (ami, lPatientsTeam, CurrentDbManager);
				}
				catch (Exception ex)
				{
					m_Log.Error (ex);
				}

				// The database inspection is closed once the last test is done. The running data
				// is then cleared so a later FinishTest on this ami returns early. Otherwise the
				// next test is started while the ami lock is still held.
				if (lPatientsTeam.IsInspectionFinished)
				{
					m_TestHelper.ShowInspectionFinishedMessage (ami.m_RunningTestData.patients);
          CurrentDbManager.GetDataInterface ().FinishInspection(lPatientsTeam.DbInspectionId, DateTime.Now);
          ami.m_RunningTestData.m_Test = null;
          ami.m_RunningTestData.m_InterruptedTestState = null;
          ami.State = AssignState.Finished;
        }
				else
				{
					BeginNextTest (lPatientsTeam);
				}
			}
		}

		#endregion

		/// <summary>
		/// Test event
		/// </summary>
		public event TorreNia.LanveMex.methods.core.test.TestEventHandler TestEvent;

		/// <summary>
		/// Device event
		/// </summary>
		public event TorreNia.LanveMex.device.logical.LogicalDeviceEventHandler DeviceEvent;

		public delegate void DatabaseDelegate (Workspace aWorkspace);

		/// <summary>
		/// Occurs when database helper opens a database (after loading it's data).
		/// </summary>
		public event DatabaseDelegate DatabaseOpened;

		/// <summary>
		/// Occurs when database helper is closing a database (just before unloading it's data).
		/// </summary>
		public event DatabaseDelegate DatabaseClosing;

    /// <summary>
    /// Resets the current test.
    /// </summary>
    /// <param name="team">The team.</param>
    /// <returns>
    /// false - if no test reseted.
    /// </returns>
		public bool ResetCurrentTest (PatientsTeam team)
		{
			// Returns false without asking when the team has neither a running nor an interrupted
			// test.
			if (team == null)
				return false;
			if (team.IsAnyTestRunning || team.IsAnyTestInterrupted)
			{
				string lWarning = string.Empty;
				if (team.IsAnyTestRunning)
				{
					lWarning = resources.ResetRunningInspectionQuestion;
				}
				else if (team.IsAnyTestInterrupted)
				{
					lWarning = resources.ResetInterruptedInspectionQuestion;
				}

				// Answering No cancels the reset and leaves the test running or interrupted.
				if (DialogResult.No ==
						System.Windows.Forms.MessageBox.Show (this as IWin32Window, lWarning, ConfigManager.DefaultMessageBoxCaption, MessageBoxButtons.YesNo))
					return false;
        
        StopTest(team);

				AssignedMethodInfo lRunningAmi = team.InterruptedTest;
				team.ResetTestState ();

				TestEventArgs lEventArgs = new TestEventArgs ();
				lEventArgs.Param = lRunningAmi;
				lEventArgs.Sender = this;
				// The event carries the interrupted assignment so listeners can refresh that one
				// entry.
				TestEvent (lEventArgs);
				return true;
			}
			return false;
		}

    /// <summary>
    /// Resets the all tests.
    /// </summary>
    /// <param name="team">The team.</param>
    /// <returns>
    /// false - if no test reseted.
    /// </returns>
    public bool ResetAllTests(PatientsTeam team)
    {
	    if (team == null)
		    return false;
	    // InspectionEverStarted also allows a reset of an inspection that was begun and has no
	    // running, interrupted or finished test. That case shows the interrupted-test question.
	    if (team.IsAnyTestRunning || team.IsInspectionFinished || team.IsAnyTestInterrupted || team.InspectionEverStarted)
	    {
		    string lWarning = string.Empty;
		    if (team.IsAnyTestRunning)
		    {
			    lWarning = resources.ResetRunningInspectionQuestion;
		    }
		    else if (team.IsInspectionFinished)
		    {
			    lWarning = resources.ResetFinishedInspectionQuestion;
		    }
		    else
		    {
			    lWarning = resources.ResetInterruptedInspectionQuestion;
		    }

		    if (DialogResult.No ==
		        System.Windows.Forms.MessageBox.Show(this as IWin32Window, lWarning, ConfigManager.DefaultMessageBoxCaption, MessageBoxButtons.YesNo))
			    return false;

		    StopTest(team);

		    team.ResetInspectionState ();

		    // Raises one TestEvent per assigned test, because the inspection reset affects every
		    // test of the team.
		    foreach (AssignedMethodInfo ami in team.Tests)
		    {
			    TestEventArgs lEventArgs = new TestEventArgs ();
			    lEventArgs.Param = ami;
			    lEventArgs.Sender = this;
			    TestEvent (lEventArgs);
		    }
		    return true;
	    }
			return false;
	    }

		/// <summary>
		/// Begins the next test.
		/// </summary>
		/// <param name="team">The team.</param>
    public bool BeginNextTest(PatientsTeam team)
    {
			if (team == null)
				return false;
			if (null == team.Tests)
				return false;
			if (team.Tests.Count == 0)
			{
				m_Log.Info ("No tests assigned");
				return false;
			}
			// When the inspection is finished, starting it again needs confirmation and wipes the
			// inspection state first, so the team starts over from its first test.
			if (team.IsInspectionFinished)
			{
				if (DialogResult.No == 
					MessageBox.Show (resources.RepeatInspectionQuestion, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Question))
				{
					return false;
				}
				team.ResetInspectionState();
			}

			// The wait cursor is released in finally, whichever way the method returns.
			WaitCursor lWaitCursor = new WaitCursor ();

			try
			{
				AssignedMethodInfo lNextTestAmi = m_TestHelper.BeginNextTest (team,
					new TestEventHandler (internalTestEventHandler),
					new LogicalDeviceEventHandler (internalDeviceEventHandler),
					m_MainAppForm, CurrentDbManager.GetDataInterface ());

				// A null ami means the helper started no test, and the method reports false
				// without building any views.
				if (lNextTestAmi != null)
				{
					m_PhysioMonitorHelper.ConstructPhysioMonitors (lNextTestAmi);
					m_PhysioGuiHelper.ConstructPhysioGui (lNextTestAmi);
				}
				else
				{
					return false;
				}

        // The database inspection record is created only on the first successful start. Later
        // tests of the same inspection reuse DbInspectionId, and FinishTest closes it by that id.
        if (!team.InspectionEverStarted)
        {
	        var lIDataInterface = CurrentDbManager.GetDataInterface();
	        team.DbInspectionId = lIDataInterface.BeginInspection(
		        DateTime.Now,
		        team.Tests.set_id,
		        team.Tests.Type == TorreNia.LanveMex.shell.physio.common.methods.MethodSetType.ComplexMethod,
		        team.Tests.InspectionTypeInfo,
		        team.Tests.InspectionPlaceInfo,
		        TestHelper.GetPatientsArray(team));
	        team.InspectionEverStarted = true;
        }
				return true;
      }
			catch (Exception ex)
			{
				// Every start failure, including one from the database, is logged and reported as
				// false, not thrown.
				m_Log.Error (ex);
				return false;
			}
			finally
			{
				if (lWaitCursor != null)
				{
					lWaitCursor.Dispose ();
				}
			}
	}

		/// <summary>
		/// Pauses the test.
		/// </summary>
		/// <param name="team">The team.</param>
		public void PauseTest (PatientsTeam team)
		{
			m_TestHelper.PauseCurrentTest (team);
		}

		/// <summary>
		/// Stops the test.
		/// </summary>
		/// <param name="team">The team.</param>
		public void StopTest (PatientsTeam team)
		{
			if (team == null)
				return;
			// Stopping does nothing when the team has no running test. The views are torn down
			// before the helper stops the test.
			if (team.RunningTest != null)
			{
				m_PhysioMonitorHelper.DestroyPhysioMonitors (team.RunningTest);
				m_PhysioGuiHelper.DestroyPhysioGui (team.RunningTest);
				m_TestHelper.StopCurrentTest (team);
			}
    }

		/// <summary>
		/// Опустошает РПЦ стеки и закрывает все соединения.
		/// </summary>
		public void Dispose ()
		{
			// Throws if DatabaseHelper was never set. The RPC transports are closed only after the
			// database helper is disposed.
			DatabaseHelper.Dispose ();
			RpcClientSupport.CloseAllTransports();
		}

		/// <summary>
		/// Handles event raised when team has selected another patient in gui.
		/// </summary>
		/// <param name="team">The team.</param>
		/// <param name="patient">The patient.</param>
		public void PatientSelectionChangedEventHandler (PatientsTeam team, Patient patient)
		{
			if (team == null)
				return;
			// Selection changes are routed to the views only while the team has a running test.
			if (team.RunningTest == null)
				return;
			m_PhysioMonitorHelper.SelectPhysioMonitorForCurrentTeam (team.RunningTest, patient);
			m_PhysioGuiHelper.SelectPhysioGuiForCurrentTeam (team.RunningTest);
		}
		
		/// <summary>
		/// Determines whether this instance can exit now.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance can exit now; otherwise, <c>false</c>.
		/// </returns>
		public bool CanExitNow ()
		{
			// Exiting is refused, with a notice, while any team runs a test. Exit does the
			// opposite and stops them without asking.
			if (IsAnyTestRunning ())
			{
				MessageBox.Show (resources.exit_confirmation_running_test_warning, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Exits this instance.
		/// </summary>
		public void Exit ()
		{
			if (IsAnyTestRunning ())
			{
				// Once any test is running, StopCurrentTest is called for every team, including
				// teams with no running test.
				foreach (PatientsTeam lTeam in CurrentPatientsTeams)
				{
					m_TestHelper.StopCurrentTest (lTeam);
				}
			}
		}
	}
}

/*
 * Holds the personal shell's shared objects and runs its state machine. The constructor builds the
 * states, both workspaces, the database helper and the updater, wires their events, and ends by
 * entering DefaultState, which moves straight on to LoggedInState and its database login. Actions
 * such as Inspection, Presentation and Quit are forwarded to the current state. Workspace test and
 * device events, and database open and close events, switch states or update the main form. Every
 * transition goes through the CurrentState setter.
 */
using System.Collections.Generic;
using TorreNia.LanveMex.shell.physio.common.workspace;
using log4net;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.methods.physio.cardio.test;
using TorreNia.LanveMex.methods.core.test;
using System.Windows.Forms;
using TorreNia.LanveMex.methods.physio.cardio.testresults;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.update.core;
using TorreNia.LanveMex.methods.presentation.script.impl;
using TorreNia.LanveMex.methods.core.factory;

namespace TorreNia.LanveMex.shell.personal
{
	class ProgramContext
	{
		/// <summary>
		/// Created before the workspace wiring, because the inspection state supplies the test, GUI
		/// and monitor helpers that are handed to the physio workspace.
		/// </summary>
		public states.AllStates States;

		MainForm m_MainForm;

		Updater m_Updater;
		TorreNia.LanveMex.shell.patient.common.workspace.Workspace m_PatientWorkspace;
		Workspace m_PhysioWorkspace;
        PresentationHelper m_PresentationHelper;
		
		helpers.database.DatabaseHelper m_DatabaseHelper;
		helpers.PhysioMonitorHelper m_PhysioMonitorHelper;

		public helpers.database.DatabaseHelper DatabaseHelper
		{
			get { return m_DatabaseHelper; }
		}

		states.IProgramState m_CurrentState;

		List<string> m_CommandLineSwitches;

		ILog log = LogManager.GetLogger( typeof(ProgramContext) );

		public ProgramContext( MainForm MainForm, List<string> CommandLineSwitches )
		{
			m_MainForm = MainForm;
			m_CommandLineSwitches = CommandLineSwitches;

			States = new states.AllStates( MainForm, this );
			// Puts a state in place before anything else runs; this first assignment finds no old
			// state, so only NullState.Enter is called.
			CurrentState = States.NullState;

			m_Updater = new Updater(m_MainForm.AdvancedStatusIndicator);

			// Init patient program's workspace.
			m_PatientWorkspace = new TorreNia.LanveMex.shell.patient.common.workspace.Workspace( m_MainForm, false, false );

			// Init physio program's workspace.
			m_PhysioWorkspace = new Workspace();
			m_PhysioWorkspace.MethodFactory = (IMethodFactory)MethodFactory.GetInstance();

			m_DatabaseHelper = new helpers.database.DatabaseHelper();
			m_DatabaseHelper.DatabaseOpened += new DatabaseHelper.DatabaseOpenedDelegate( m_DatabaseHelper_DatabaseOpened );
			m_DatabaseHelper.DatabaseClosing += new DatabaseHelper.DatabaseClosingDelegate( m_DatabaseHelper_DatabaseClosing );
			m_DatabaseHelper.CurrentParentForm = MainForm;

			m_PhysioWorkspace.MainAppForm = m_MainForm;
			m_PhysioWorkspace.DatabaseHelper = m_DatabaseHelper;
			m_PhysioWorkspace.TestHelper = States.InspectionState.TestHelper;
			m_PhysioWorkspace.PhysioGuiHelper = States.InspectionState.PhysioGuiHelper;
			m_PhysioWorkspace.PhysioMonitorHelper = States.InspectionState.PhysioMonitorHelper;

			m_PhysioWorkspace.TestEvent += new TestEventHandler( PhysioWorkspace_TestEvent );
			m_PhysioWorkspace.DeviceEvent += new LogicalDeviceEventHandler( m_PhysioWorkspace_DeviceEvent );

			// Hook up to testhelper events
			States.InspectionState.TestHelper.TestResultsSaved += new TestHelper.TestResultsSavedDelegate(TestHelper_TestResultsSaved);

			// Kept last: entering DefaultState moves on to LoggedInState, which may open the
			// database, so the helper's events and the workspace must already be wired.
			CurrentState = States.DefaultState;
		}

		/// <summary>
		/// Disables the database-bound controls and shows the not-logged-in text in place of a
		/// name.
		/// </summary>
		void m_DatabaseHelper_DatabaseClosing( DatabaseHelper sender )
		{
			if ( m_MainForm != null )
			{
				m_MainForm.EnableAllDbDependentControls( false );
				m_MainForm.CurrentPatientName = strings.NotLoggedIn;
			}
		}

		/// <summary>
		/// Re-enables the database-bound controls and, when a user is logged in, shows that user's
		/// name.
		/// </summary>
		void m_DatabaseHelper_DatabaseOpened( DatabaseHelper sender )
		{
			if ( m_MainForm != null )
			{
				m_MainForm.EnableAllDbDependentControls( true );

				if ( DatabaseHelper.CurrentUser != null )
				{
					m_MainForm.CurrentPatientName = DatabaseHelper.CurrentUser.Name;
				}
			}
		}
		private void TestHelper_TestResultsSaved(TestHelper sender, TemporaryTestDataAndResultsContainer container)
		{
		}

		public void Open()
		{
			m_PhysioWorkspace.Open( true );

			ShowMainFormCheckForUpdatesAndBeginInspection(true);
		}

		/// <summary>
		/// Logout passes false, so the background update check runs only on the path through Open.
		/// </summary>
		public void ShowMainFormCheckForUpdatesAndBeginInspection( bool bCheckForUpdates )
		{
			m_MainForm.Visible = true;

			if ( bCheckForUpdates )
			{
				m_Updater.BeginCheckForUpdatesInBackgroundIfItsTime();
			}

			CurrentState.PrepareInspection();
		}

		void UpdateProductIfItsTime()
		{
			using ( Updater updater = new Updater( m_MainForm.AdvancedStatusIndicator ) )
			{
				updater.UpdateInteractiveIfItsTime();
			}
		}

		public void Close()
		{
			m_DatabaseHelper.Dispose();
		}

		/// <summary>
		/// Returns false and keeps the current state when its Quit throws StateTransitionException;
		/// otherwise moves to ExitingState. BasicState.Quit does nothing, so a state that does not
		/// override it lets the program quit.
		/// </summary>
		public bool Quit()
		{
			try
			{
				CurrentState.Quit();

				CurrentState = States.ExitingState;

				return true;
			}
			catch ( states.StateTransitionException )
			{
				return false;
			}
		}

		public Workspace Workspace
		{
			get { return m_PhysioWorkspace; }
			set { m_PhysioWorkspace = value; }
		}

		/// <summary>
		/// Reads the Test-category settings of the first test of the first team; returns null when
		/// there is no team or that team has no tests.
		/// </summary>
		public TestSettings CurrentSettings
		{
			get
			{
				if ( m_PhysioWorkspace.CurrentPatientsTeams != null && m_PhysioWorkspace.CurrentPatientsTeams.Count > 0 && m_PhysioWorkspace.CurrentPatientsTeams[ 0 ].Tests.Count > 0 )
				{
					var s = m_PhysioWorkspace.CurrentPatientsTeams[ 0 ].Tests[ 0 ].Settings[ TorreNia.LanveMex.methods.core.settings.Category.Test ];
					TestSettings settings = (TestSettings)s;
					return settings;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Only the first team counts as current; returns null when the list is null or empty.
		/// </summary>
		public PatientsTeam CurrentPatientsTeam
		{
			get
			{
				if ( m_PhysioWorkspace.CurrentPatientsTeams != null && m_PhysioWorkspace.CurrentPatientsTeams.Count > 0 )
				{
					return m_PhysioWorkspace.CurrentPatientsTeams[ 0 ];
				}
				else
				{
					return null;
				}
			}
		}

		public Patient CurrentPatient
		{
			get
			{
				if ( m_DatabaseHelper != null )
				{
					return m_DatabaseHelper.GetAssociatedPatientFromDb();
				}

				return null;
			}
		}

		/// <summary>
		/// Start and running events are ignored. A finished inspection returns to LoggedInState,
		/// and an abort lets the current state decide how to finish.
		/// </summary>
		void PhysioWorkspace_TestEvent( TestEventArgs args )
		{
			if ( args.TestEvent == TestEventType.InspectionStarted || args.TestEvent == TestEventType.InspectionRunning )
			{
				return;
			}
			else if ( args.TestEvent == TestEventType.InspectionFinished )
			{
				CurrentState = States.LoggedInState;
			}
			else if ( args.TestEvent == TestEventType.InspectionAborted )
			{
				CurrentState.FinishInspection();
			}
		}

		/// <summary>
		/// On a disconnect, the current team's test is stopped before the warning dialog is shown.
		/// </summary>
		void m_PhysioWorkspace_DeviceEvent( LogicalDeviceEventArgs args )
		{
			if ( args.EventDetail == LogicalDeviceEventDetail.Disconnected )
			{
				Workspace.StopTest(CurrentPatientsTeam);
				XMessageBox.ShowDialog( strings.HardwareDeviceDisconnected, XMessageBox.DefaultCaption, m_MainForm, 5 * 1000, null, false,
					MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Warning );
			}
		}

		public states.IProgramState CurrentState
		{
			get
			{
				return m_CurrentState;
			}
			// Exceptions from the old state's Leave are swallowed so the new state is still
			// entered. m_CurrentState is set before Enter, so a state whose Enter assigns another
			// state, as DefaultState does, is left correctly in the nested call. A
			// StateTransitionException from Enter is logged and reported, but the new state stays
			// current; other exception types pass out of the setter.
			set
			{
				states.IProgramState oldState = m_CurrentState;
				states.IProgramState newState = value;

				try
				{
					if ( oldState != null )
					{
						oldState.Leave();
					}
				}
				catch
				{
				}

				try
				{
					m_CurrentState = newState;

					newState.Enter();
				}
				catch ( states.StateTransitionException ex )
				{
					log.Error( ex );
					ErrorMessageBox.Show( strings.StateTransitionErrorMessage, ex, true, true );
				}
			}
		}

		public void Inspection()
		{
			CurrentState.PrepareInspection();
		}

		public void Presentation()
		{
			CurrentState.SelectResults();
		}

		public void Settings()
		{
		}

		internal void EditPersonalData()
		{
			// Editing is allowed after login, during presentation, or during inspection while no
			// test of the current team is running.
			if ( CurrentState == States.LoggedInState || CurrentState == States.PresentationState || 
				( CurrentState == States.InspectionState && ( CurrentPatientsTeam == null || !CurrentPatientsTeam.IsAnyTestRunning ) ) )
			{
				// The state is notified and the displayed name is re-read from the database only
				// when the edit is confirmed.
				if ( DatabaseHelper.EditCurrentUserDetails() )
				{
					CurrentState.PersonalInformationChanged();

					m_MainForm.CurrentPatientName = CurrentPatient.Name;
				}
			}
		}

		internal List<string> GetCommandLineSwitches()
		{
			return m_CommandLineSwitches;
		}
	}
}

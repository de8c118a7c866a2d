/*
 * State reached after login. Entering it waits for the splash screen to close and, if no database
 * is connected, asks the user to select and open one. From here inspection or presentation can
 * start.
 */
using System.Windows.Forms;
using System.Threading;

namespace TorreNia.LanveMex.shell.personal.states
{
	class LoggedInState : BasicState
	{
		public LoggedInState( MainForm Form, ProgramContext Context ) : base( Form, Context )
		{
		}

		bool AlreadyLoggedIn
		{
			get
			{
				return Context.DatabaseHelper != null && Context.DatabaseHelper.CurrentDbManager != null && Context.DatabaseHelper.CurrentDbManager.IsConnected;
			}
		}

		public override void Enter()
		{
			// Tells the splash form it may close, then polls every 50 ms until it reports being
			// closed, blocking the calling thread.
			if (SplashForm.instance != null)
			{
				SplashForm.instance.bReadyToClose = true;
				while (!SplashForm.instance.bWasClosed) Thread.Sleep(50);
			}

			// Skipped when a connected database already exists, so coming back here from another
			// state does not prompt again.
			if ( !AlreadyLoggedIn )
			{
				// A false return ends the transition with UserCancelledException; an open that
				// leaves no database manager ends it with StateTransitionException.
				if ( !Context.DatabaseHelper.SelectAndOpenDatabase() )
				{
					throw new UserCancelledException();
				}

				if ( Context.DatabaseHelper.CurrentDbManager == null )
				{
					throw new StateTransitionException();
				}

				if (this.MainForm.ReadyToShow)
				{
					this.MainForm.Visible = true;
				}

				this.MainForm.InstallView( null );
			}
		}

		public override void Leave()
		{
		}

		public override void Login()
		{
		}

		public override void Logout()
		{
			base.Logout();
		}

		public override void PrepareInspection()
		{
			Context.CurrentState = Context.States.InspectionState;
		}

		public override void RunInspection()
		{
			throw new StateTransitionException();
		}

		public override void CancelInspection()
		{
			throw new StateTransitionException();
		}

		public override void FinishInspection()
		{
			throw new StateTransitionException();
		}

		public override void FinishInspectionAndShowResults()
		{
			throw new StateTransitionException();
		}

		public override void SelectResults()
		{
			Context.CurrentState = Context.States.PresentationState;
		}

		public override void MakePresentationOfSelectedResults()
		{
			throw new StateTransitionException();
		}

		public override void CancelPresentation()
		{
			throw new StateTransitionException();
		}
	}
}

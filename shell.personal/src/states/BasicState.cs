/*
 * Base for the program states. Inspection and presentation transitions throw
 * StateTransitionException unless a subclass overrides them. SelectResults moves to
 * PresentationState, Logout runs the full logout, and the other hooks do nothing.
 */
using System.Windows.Forms;
using log4net;

namespace TorreNia.LanveMex.shell.personal.states
{
	class BasicState : IProgramState
	{
		ILog log = LogManager.GetLogger(typeof(BasicState));
		protected MainForm MainForm;
		protected ProgramContext Context;

		public BasicState(MainForm MainForm, ProgramContext Context)
		{
			this.MainForm = MainForm;
			this.Context = Context;
		}

		public virtual bool KeyPressed( Keys key )
		{
			return false;
		}

		public virtual void Enter()
		{
		}

		public virtual void Leave()
		{
		}
		public virtual void Login()
		{
		}
		/// <summary>
		/// Logs out of the database and hides the form, then re-enters DefaultState, which leads
		/// back through LoggedInState to a new database login. Finally it shows the form and
		/// prepares inspection without an update check.
		/// </summary>
		public virtual void Logout()
		{
			log.DebugFormat( "CurrentState: {0}", Context.CurrentState.GetType().FullName );
			Context.DatabaseHelper.Logout();
			Context.Workspace.MainAppForm.Visible = false;
			Context.CurrentState = Context.States.DefaultState;
			Context.ShowMainFormCheckForUpdatesAndBeginInspection(false);
		}

		/// <summary>
		/// ProgramContext.Quit and the CurrentState setter catch this exception type.
		/// </summary>
		public virtual void PrepareInspection()
		{
			throw new StateTransitionException();
		}

		public virtual void RunInspection()
		{
			throw new StateTransitionException();
		}

		public virtual void CancelInspection()
		{
			throw new StateTransitionException();
		}

		public virtual void FinishInspection()
		{
			throw new StateTransitionException();
		}

		public virtual void FinishInspectionAndShowResults()
		{
			throw new StateTransitionException();
		}

		public virtual void SelectResults()
		{
			Context.CurrentState = Context.States.PresentationState;
		}

		public virtual void MakePresentationOfSelectedResults()
		{
			throw new StateTransitionException();
		}

		public virtual void CancelPresentation()
		{
			throw new StateTransitionException();
		}

		public virtual void Quit()
		{
		}

		public virtual void PersonalInformationChanged()
		{
		}
	}
}

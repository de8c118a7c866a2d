/*
 * Logged-out state that hides and clears the main form if it is shown, then moves straight on to
 * LoggedInState.
 */
namespace TorreNia.LanveMex.shell.personal.states
{
	class DefaultState : BasicState
	{
		public DefaultState( MainForm MainForm, ProgramContext Context ) : base( MainForm, Context )
		{
		}

		public override void Enter()
		{
			if ( MainForm.Visible )
			{
				MainForm.Visible = false;
				MainForm.InstallView( null );
				MainForm.EnableAllDbDependentControls( false );
			}
			Login();
		}

		public override void Leave()
		{
		}

		public override void Login()
		{
			Context.CurrentState = Context.States.LoggedInState;
		}
	}
}

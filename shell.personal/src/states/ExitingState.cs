/*
 * Shuts the UI down when the program exits. Enter hides the main form, removes its current view
 * and disables the controls that depend on the database. Every other IProgramState call is empty,
 * so while this state is active, login, inspection, presentation and quit requests are all
 * ignored.
 */
using System.Windows.Forms;

namespace TorreNia.LanveMex.shell.personal.states
{
    class ExitingState : IProgramState
    {
        protected MainForm MainForm = null;
        protected ProgramContext Context = null;

        public ExitingState(MainForm MainForm, ProgramContext Context)
        {
            this.MainForm = MainForm;
            this.Context = Context;
        }

        public void Enter()
        {
            // disable Controls
            if (MainForm.Visible)
            {
                MainForm.Visible = false;

                // uninstall current View
                MainForm.InstallView(null);

                MainForm.EnableAllDbDependentControls(false);
            }
        }

        public void Leave()
        { }

        /// <summary>
        /// Returning false reports every key as not handled while exiting.
        /// </summary>
        public bool KeyPressed(Keys key)
        { return false; }

        public void Login()
        { }

        public void Logout()
        {  }

        public void PersonalInformationChanged()
        {  }

        public void PrepareInspection()
        { }

        public void RunInspection()
        { }

        public void CancelInspection()
        { }

        public void FinishInspection()
        {  }

        public void FinishInspectionAndShowResults()
        { }

        public void SelectResults()
        { }

        public void MakePresentationOfSelectedResults()
        {  }

        public void CancelPresentation()
        { }

        public void Quit()
        { }
    }
}

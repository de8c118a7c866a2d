/*
 * Implements every IProgramState member as a no-op: KeyPressed reports false, so no key counts as
 * handled, and Enter and Leave touch no view.
 */
using System.Windows.Forms;

namespace TorreNia.LanveMex.shell.personal.states
{
	/// <summary>
	/// The state before the first real one; every request is ignored.
	/// </summary>
	class NullState : IProgramState
	{
		public void Enter() { }
		public void Leave() { }
		public bool KeyPressed(Keys key) { return false; }
		public void Login() { }
		public void Logout() { }
		public void PersonalInformationChanged() { }
		public void PrepareInspection() { }
		public void RunInspection() { }
		public void CancelInspection() { }
		public void FinishInspection() { }
		public void FinishInspectionAndShowResults() { }
		public void SelectResults() { }
		public void MakePresentationOfSelectedResults() { }
		public void CancelPresentation() { }
		/// <summary>
		/// Unlike InspectionState's Quit, this throws no StateTransitionException, so this state
		/// never refuses a quit.
		/// </summary>
		public void Quit() { }
	}
}

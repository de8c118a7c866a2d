using System;
using System.Windows.Forms;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.rpc;
using PatientWorkspace = TorreNia.LanveMex.shell.patient.common.workspace.Workspace;

namespace TorreNia.LanveMex.shell.patient.common.gui
{
	/// <summary>
	/// Shows things on the patient's screen; made through the workplace's PatientSideObjectFactory.
	/// </summary>
	public class PatientGuiHelper : MarshalByRefObject, IRpcable
	{
		private delegate void ShowMessageDelegate(string message, int timeout);

		/// <summary>
		/// Shows the message on the patient workplace's window until the user closes it or timeout (ms) ends;
		/// returns when it is gone.
		/// </summary>
		public void ShowMessage(string message, int timeout)
		{
			Form owner = PatientWorkspace.MainInstance != null ? PatientWorkspace.MainInstance.MainForm : null;
			if (owner != null && owner.InvokeRequired)
			{
				owner.Invoke(new ShowMessageDelegate(ShowMessage), new object[] { message, timeout });
				return;
			}
			XMessageBox.ShowDialog(message, XMessageBox.DefaultCaption, owner, timeout, null, false, MessageBoxButtons.OK);
		}
	}
}

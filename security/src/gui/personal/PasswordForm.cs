/*
 * A modal password prompt built in code: a label, a masked box and OK and Cancel as accept and
 * cancel buttons, so Enter and Escape close it with the matching DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.security.gui.personal
{
	/// <summary>
	/// Asks for the password of the named user; Password holds the entry after OK.
	/// </summary>
	public class PasswordForm : Form
	{
		private Label m_UserLabel = new Label();
		private TextBox m_PasswordBox = new TextBox();
		private string m_UserName = String.Empty;

		public PasswordForm()
		{
			Text = "Password";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 100);

			m_UserLabel.SetBounds(12, 12, 276, 20);
			m_PasswordBox.SetBounds(12, 36, 276, 20);
			m_PasswordBox.UseSystemPasswordChar = true;

			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.SetBounds(132, 66, 75, 23);
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.SetBounds(213, 66, 75, 23);

			Controls.AddRange(new Control[] { m_UserLabel, m_PasswordBox, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		public string UserName
		{
			get { return m_UserName; }
			set
			{
				m_UserName = value;
				// The label changes only here, so set UserName before showing; the value "admin"
				// gives Password of user "admin":.
				m_UserLabel.Text = String.Format("Password of user \"{0}\":", value);
			}
		}

		public string Password
		{
			// This is read straight from the box, so it is filled after Cancel too; only the
			// DialogResult tells the two apart.
			get { return m_PasswordBox.Text; }
		}
	}
}

/*
 * Edits a file database's parameters on a settings page. SetPreferences takes the
 * FileDatabaseParameters object and fills the boxes through Reset, and GetPreferences writes the
 * boxes back into that same object and returns it. SetPreferences must therefore come before
 * GetPreferences or Reset has anything to show.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.common.settings;
using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;

namespace TorreNia.LanveMex.database.connections.common
{
	/// <summary>
	/// Settings page of a file database: the file name with a browse button and, when security
	/// is used, the file password typed twice. m_BasicSettingsUI is the page itself.
	/// </summary>
	public class FileDatabaseParametersControl : UserControl, ISettingsUI
	{
		public readonly ISettingsUI m_BasicSettingsUI;

		private FileDatabaseParameters m_Settings;
		private string m_DefaultExtension;
		private string m_FileFilter;
		private TextBox m_FileName = new TextBox();
		private TextBox m_Password = new TextBox();
		private TextBox m_PasswordConfirmation = new TextBox();

		public FileDatabaseParametersControl(bool useSecurity, string defaultExtension, string fileFilter)
		{
			m_DefaultExtension = defaultExtension;
			m_FileFilter = fileFilter;
			m_BasicSettingsUI = this;

			Button browse = new Button();
			browse.Text = "...";
			browse.Width = 30;
			browse.Click += new EventHandler(OnBrowse);
			m_FileName.Width = 300;
			m_Password.UseSystemPasswordChar = m_PasswordConfirmation.UseSystemPasswordChar = true;
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.Controls.AddRange(new Control[] { m_FileName, browse });
			panel.SetFlowBreak(browse, true);
			// Without security the password boxes get no parent; GetPreferences and IsModified
			// test m_Password.Parent to know whether the password counts.
			if (useSecurity)
			{
				panel.Controls.AddRange(new Control[] { m_Password, m_PasswordConfirmation });
			}
			Controls.Add(panel);
		}

		private void OnBrowse(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = m_FileFilter;
				dialog.DefaultExt = m_DefaultExtension;
				// Off, so the name of a file that does not exist yet can be chosen.
				dialog.CheckFileExists = false;
				dialog.FileName = m_FileName.Text;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					m_FileName.Text = dialog.FileName;
			}
		}

		#region ISettingsUI
		public Control GetTabPage()
		{
			return this;
		}

		public void SetPreferences(ISettings sourcePreferences)
		{
			m_Settings = (FileDatabaseParameters)sourcePreferences;
			Reset();
		}

		/// <summary>
		/// Null (after a message) while the two passwords differ.
		/// </summary>
		public ISettings GetPreferences()
		{
			// Without security both hidden boxes hold the same text that Reset or Default put in
			// them, so this check passes.
			if (m_Password.Text != m_PasswordConfirmation.Text)
			{
				MessageBox.Show(strings.PasswordsDonotMatch, MessageBoxIcon.Warning);
				return null;
			}
			m_Settings.DatabaseFileName = m_FileName.Text;
			if (m_Password.Parent != null)
				m_Settings.FileDbmsPasswordOverride = m_Password.Text;
			return m_Settings;
		}

		public void Reset()
		{
			m_FileName.Text = m_Settings != null ? m_Settings.DatabaseFileName : string.Empty;
			// A null override is shown as empty text in both boxes.
			m_Password.Text = m_PasswordConfirmation.Text = (m_Settings != null && m_Settings.FileDbmsPasswordOverride != null) ? m_Settings.FileDbmsPasswordOverride : string.Empty;
		}

		public void Default()
		{
			m_FileName.Text = m_Password.Text = m_PasswordConfirmation.Text = string.Empty;
		}

		public bool IsModified()
		{
			// With no settings yet the page counts as modified; a null override equals an empty
			// box, so an untouched empty box is no change.
			return m_Settings == null || m_FileName.Text != m_Settings.DatabaseFileName
				|| (m_Password.Parent != null && m_Password.Text != (m_Settings.FileDbmsPasswordOverride ?? string.Empty));
		}
		#endregion
	}
}

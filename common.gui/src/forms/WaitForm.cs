/*
 * Builds and shows a small message window at once from its constructor; given a visible owner it
 * centres itself over that owner, shows as an owned window and disables the owner, remembering the
 * owner's earlier Enabled state. ReleaseOwner restores that state and activates the owner, and
 * runs from both OnFormClosed and Dispose, so either closing or disposing the form gives the owner
 * back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.common.gui.forms
{
    /// <summary>
    /// A small window with a message and a progress bar, shown over its owner while work runs; the
    /// owner takes no input until the wait form is closed or disposed.
    /// </summary>
    public class WaitForm : Form
    {
        private Label m_Message = new Label();
        private ProgressBar m_Progress = new ProgressBar();
        private Form m_OwnerForm;
        private bool m_OwnerWasEnabled;

        public static WaitForm ShowInMainAppForm(string message)
        {
            // With App.MainForm null or hidden the form centres on the screen and disables
            // nothing.
            return new WaitForm(App.MainForm, message);
        }

        public WaitForm(Form owner, string message)
        {
            Text = ConfigManager.DefaultMessageBoxCaption;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 80);
            m_Message.SetBounds(12, 8, 336, 36);
            m_Message.TextAlign = ContentAlignment.MiddleCenter;
            m_Message.Text = message;
            m_Progress.SetBounds(12, 50, 336, 18);
            m_Progress.Style = ProgressBarStyle.Marquee;
            Controls.Add(m_Message);
            Controls.Add(m_Progress);

            if (owner != null && owner.Visible)
            {
                m_OwnerForm = owner;
                m_OwnerWasEnabled = owner.Enabled;
                StartPosition = FormStartPosition.Manual;
                // Centres on the owner: an owner 800 wide at Left 100 and a form 376 wide give 100
                // + (800 - 376) / 2 = 312.
                Location = new Point(owner.Left + (owner.Width - Width) / 2, owner.Top + (owner.Height - Height) / 2);
                Show(owner);
                owner.Enabled = false;
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
                Show();
            }
            // Refresh paints the form at once, before the caller continues.
            Refresh();
        }

        public string ActionMessage
        {
            get { return m_Message.Text; }
            set
            {
                m_Message.Text = value;
                // Refresh redraws the label at once, so a new message shows while the UI thread is
                // still busy with the work.
                m_Message.Refresh();
            }
        }

        /// <summary>
        /// True: the bar runs without a percentage; false: it shows ProgressPercent.
        /// </summary>
        public bool ProgressIndicatorEnabled
        {
            get { return m_Progress.Style == ProgressBarStyle.Marquee; }
            set { m_Progress.Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous; }
        }

        public int ProgressPercent
        {
            get { return m_Progress.Value; }
            set
            {
                // ProgressBar.Value throws outside 0 to 100, so 150 becomes 100 and -5 becomes 0;
                // in marquee style the value is not drawn.
                m_Progress.Value = Math.Max(0, Math.Min(100, value));
                m_Progress.Refresh();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ReleaseOwner();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseOwner();
            }
            base.Dispose(disposing);
        }

        private void ReleaseOwner()
        {
            if (m_OwnerForm != null)
            {
                m_OwnerForm.Enabled = m_OwnerWasEnabled;
                m_OwnerForm.Activate();
                // Clearing the reference makes the second call, after close and then dispose, do
                // nothing.
                m_OwnerForm = null;
            }
        }
    }
}

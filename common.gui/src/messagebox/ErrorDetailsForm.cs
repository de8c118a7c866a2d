/*
 * Builds a resizable dialog with a read-only, scrollable text box and an OK button, and fills the
 * box with the exception text when ShowDialog(ex, owner) is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.gui.messagebox
{
    /// <summary>
    /// Shows an exception in full (type, message, stack trace and inner exceptions).
    /// </summary>
    public class ErrorDetailsForm : Form
    {
        private TextBox m_Details = new TextBox();

        public ErrorDetailsForm()
        {
            Text = strings.ErrorDetailsButtonText;
            ClientSize = new Size(600, 360);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;

            m_Details.Multiline = true;
            m_Details.ReadOnly = true;
            m_Details.WordWrap = false;
            m_Details.ScrollBars = ScrollBars.Both;
            m_Details.Dock = DockStyle.Fill;

            Button buttonClose = new Button();
            buttonClose.Text = "OK";
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.Dock = DockStyle.Right;
            Panel panelButtons = new Panel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 31;
            panelButtons.Padding = new Padding(4);
            panelButtons.Controls.Add(buttonClose);

            Controls.Add(m_Details);
            // The text box, added first, sits at index 0, so the bottom panel docks first and the
            // fill box takes the rest.
            Controls.Add(panelButtons);
            AcceptButton = buttonClose;
            // Enter and Escape both close the dialog with OK.
            CancelButton = buttonClose;
            ActiveControl = buttonClose;
        }

        public DialogResult ShowDialog(Exception ex, IWin32Window owner)
        {
            m_Details.Text = ex.ToString();
            DialogResult result = ShowDialog(owner);
            // The form disposes itself after closing, so each instance can be shown only once.
            Dispose();
            return result;
        }
    }
}

using System;
using System.Windows.Forms;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.common.gui.messagebox {

    /// <summary>
    /// Class for reporting exceptions through MessageBox.
    /// </summary>
    public class ErrorMessageBox
    {
        /// <summary>
        /// Shows the specified caption and exception.
        /// </summary>
        /// <param name="MessageCaption">The message caption.</param>
        /// <param name="ex">The exception.</param>
        /// <param name="bShowCallStack">if set to <c>true</c> [b show call stack].</param>
        /// <param name="bShowDetailsButton">if set to <c>true</c> [b show details button].</param>
        public static void Show(string MessageCaption,Exception ex,bool bShowCallStack,bool bShowDetailsButton)
        {
            new ErrorMessageBox().ShowInternal(MessageCaption, ex, bShowCallStack, bShowDetailsButton);
        }

        /// <summary>
        /// Reports the fatal error.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="bShowCallStack">if set to <c>true</c> [b show call stack].</param>
        /// <param name="bShowDetailsButton">if set to <c>true</c> [b show details button].</param>
        public static void ReportFatalError(Exception ex, bool bShowCallStack, bool bShowDetailsButton)
        {
            new ErrorMessageBox().ShowInternal(strings.FatalErrorCaption, ex, bShowCallStack, bShowDetailsButton);
        }

        protected void ShowInternal(string MessageCaption, Exception ex, bool bShowCallStack, bool bShowDetailsButton)
        {
            m_Exception = ex;
            // Message layout is the caption, a colon, a blank line, then the exception text; a
            // null exception throws here before any dialog is built.
            string strMessage = string.Format("{0}:{1}{1}{2}", MessageCaption, Environment.NewLine, ex.Message);
            if (bShowCallStack)
            {
                // The stack trace follows after one more blank line, so with it on the dialog
                // shows caption, message and trace as three blocks.
                strMessage += string.Format("{0}{0}{1}", Environment.NewLine, ex.StackTrace);
            }

            // The box is kept in a field so the details click handler can pass it as owner of the
            // details form.
            emb = new XMessageBox();
            // The details button is added before ShowDialog because the modal call blocks until
            // the box closes.
            if (bShowDetailsButton)
            {

                Button btnDetails = new Button();
                btnDetails.Width = 80;
                btnDetails.Text = strings.ErrorDetailsButtonText;
                btnDetails.Click += new EventHandler(details_button_Click);
                emb.AddCustomButton(btnDetails);
            }
            emb.ShowCopyMessageButton = true;
            emb.Caption = ConfigManager.DefaultMessageBoxCaption;
            emb.Message = strMessage;
            emb.MessageBoxIcon = MessageBoxIcon.Hand;
            emb.ShowDialog();
        }

        /// <summary>
        /// Runs while the message box is still modal, so the details form is shown modal over it,
        /// not over the application window.
        /// </summary>
        void details_button_Click(object sender, EventArgs e)
        {
            new ErrorDetailsForm().ShowDialog(m_Exception,emb);
        }

        private Exception m_Exception;
        XMessageBox emb;
    }

}

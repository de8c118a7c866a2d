/*
 * Adapts a wait form to the report rendering site interface. Progress messages are shown on the
 * form's thread, errors appear in an error message box, and on completion the bar is set to 100
 * and the form waits about 200 ms while handling events before it closes. The exception and
 * progress start/end hooks are empty, and the file also declares an exception for device
 * initialization cancelled by the user.
 */
using System;

using TorreNia.LanveMex.common.exception;
using TorreNia.LanveMex.common.gui.forms;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.utils;
using methodsCore = TorreNia.LanveMex.methods.core;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
    class ReportRenderingSite : methodsCore.IReportRenderingSite
    {
        private delegate void VoidDelegateString(string message);
        private delegate void VoidDelegateVoid();
        private delegate void SleepDelegate(int milliseconds);

        private WaitForm m_RenderSiteGui;

        public event System.EventHandler CancelRender;

        public ReportRenderingSite(WaitForm RenderSiteGui)
        {
            m_RenderSiteGui = RenderSiteGui;
        }

        public void HandleException(Exception e)
        {
        }        
        
        public void ProgressStart()
        {
        }
        
        public void ProgressEnd()
        {
        }
        
        public void ShowError(Exception e)
        {
            ErrorMessageBox.Show(resources.error_during_report_generation, e, true, true);
        }
        
        /// <summary>
        /// When called from another thread, the method calls itself again on the form's thread
        /// through the synchronous Invoke and returns. Events are then processed so the new message
        /// is drawn at once.
        /// </summary>
        public void ShowProgress(string progressMessage)
        {
            if(m_RenderSiteGui.InvokeRequired)
            {
                m_RenderSiteGui.Invoke(new VoidDelegateString(ShowProgress), new object[]{progressMessage});
                return;
            }

            m_RenderSiteGui.ActionMessage = progressMessage;
            Waiter.DoEventsForCurrentThread(true);
        }
        
        /// <summary>
        /// The sleep runs through the delegate's BeginInvoke so the calling thread can keep
        /// processing events while it waits, and the full bar is drawn before the form closes.
        /// EndInvoke completes the asynchronous call.
        /// </summary>
        public void RenderingComplete()
        {
            m_RenderSiteGui.ProgressIndicatorEnabled = false;
            m_RenderSiteGui.ProgressPercent = 100;
            SleepDelegate sleepDelegate = new SleepDelegate(this.Sleep);
            IAsyncResult result = sleepDelegate.BeginInvoke(200, null, null);
            Waiter.WaitAsyncCompletionAndDoEvents(result);
            sleepDelegate.EndInvoke(result);
            m_RenderSiteGui.Close();
        }

        private void Sleep(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
        }
    }

    public class DeviceInitializationCancelledByUserException : Exception
    {
        public DeviceInitializationCancelledByUserException()
        {
        }
    }
}

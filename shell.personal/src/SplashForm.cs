using System;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;

using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Layout;
using log4net.Core;

using TorreNia.LanveMex.shell.personal.Properties;

namespace TorreNia.LanveMex.shell.personal
{
    public class SplashForm : System.Windows.Forms.Form, IAppender
    {
        public static SplashForm instance = null;
        public static Image backgroundImage = null;

        public bool bReadyToClose = false;
        public bool bWasClosed = false;
        private bool LongDisplayTimeoutExpired = false;
        private bool UserClickedForm = false;

        private System.Windows.Forms.ProgressBar m_ProgressBar;
        private System.Windows.Forms.Timer m_Timer;
        private System.Windows.Forms.Label startupProgressLabel;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.Timer timerLongDisplayTimeout;
        private System.ComponentModel.IContainer components;

        // for log.info appender
        private bool m_bAppenderClosed = false;
        private string m_strAppenderName = "TorreNia.LanveMex.shell.physio.professional.SplashForm";

        public SplashForm()
        {
            InitializeComponent();

            try
            {
                TorreNia.LanveMex.common.API.APIsUser32.SetWindowText(Handle, TorreNia.LanveMex.common.config.ConfigManager.DefaultMessageBoxCaption);
            }
            catch (Exception exc)
            {
                LogManager.GetLogger(GetType()).Debug(exc);
            }

            // note, that there can be only one instance of this class -
            instance = this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_Timer = new System.Windows.Forms.Timer(this.components);
            this.startupProgressLabel = new System.Windows.Forms.Label();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.timerLongDisplayTimeout = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // m_ProgressBar
            // 
            resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
            this.m_ProgressBar.BackgroundImage = null;
            this.m_ProgressBar.Font = null;
            this.m_ProgressBar.Name = "m_ProgressBar";
            // 
            // m_Timer
            // 
            this.m_Timer.Enabled = true;
            this.m_Timer.Interval = 50;
            this.m_Timer.Tick += new System.EventHandler(this.OnTimer);
            // 
            // startupProgressLabel
            // 
            resources.ApplyResources(this.startupProgressLabel, "startupProgressLabel");
            this.startupProgressLabel.BackColor = System.Drawing.Color.Transparent;
            this.startupProgressLabel.Font = null;
            this.startupProgressLabel.Name = "startupProgressLabel";
            // 
            // VersionLabel
            // 
            resources.ApplyResources(this.VersionLabel, "VersionLabel");
            this.VersionLabel.BackColor = System.Drawing.Color.Transparent;
            this.VersionLabel.Name = "VersionLabel";
            // 
            // timerLongDisplayTimeout
            // 
            this.timerLongDisplayTimeout.Tick += new System.EventHandler(this.timerLongDisplayTimeout_Tick);
            // 
            // SplashForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::TorreNia.LanveMex.shell.personal.Properties.Resources.splash_screen;
            this.CausesValidation = false;
            this.ControlBox = false;
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.startupProgressLabel);
            this.Controls.Add(this.m_ProgressBar);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashForm";
            this.Load += new System.EventHandler(this.SplashForm_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SplashForm_MouseClick);
            this.Click += new System.EventHandler(this.SplashForm_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SplashForm_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SplashForm_Closing);
            this.ResumeLayout(false);

        }
    #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Run()
        {
            TorreNia.LanveMex.common.config.ConfigManager.SetUserSelectedCultureForCurrentThread();

            instance = new SplashForm();
            if (backgroundImage != null)
            {
                instance.BackgroundImage = backgroundImage;
            }

            System.Windows.Forms.Application.Run(instance);
        }

        private void OnTimer(object sender, System.EventArgs e)
        {
            if (bReadyToClose && (LongDisplayTimeoutExpired || UserClickedForm))
            {
                m_Timer.Stop();
                Close();
                bWasClosed = true;
            }
            else
            {
                if (m_ProgressBar.Value == 100)
                {
                    m_ProgressBar.Value = 0;
                }
                m_ProgressBar.Value += 1;
            }
        }

        #region Show Log-messages

        private void SplashForm_Load(object sender, System.EventArgs e)
        {
            BasicConfigurator.Configure(this);

            Cursor = Cursors.WaitCursor;

            // Version-info
            string AdditionalDevInfo = String.Empty;
#if DEBUG
            AdditionalDevInfo = "d";
#endif
            Assembly execAssembly = Assembly.GetExecutingAssembly();

            VersionLabel.Text =
                String.Format(
                    VersionLabel.Text,
                    execAssembly.GetName().Version.Major,
                    execAssembly.GetName().Version.Minor,
                    execAssembly.GetName().Version.Build,
                    execAssembly.GetName().Version.Revision > 0 ? "." + execAssembly.GetName().Version.Revision : string.Empty,
                    AdditionalDevInfo
                    );


            Size = BackgroundImage.Size;

            timerLongDisplayTimeout.Interval = 2500;
            timerLongDisplayTimeout.Enabled = true;
        }

        private void SplashForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Cursor = Cursors.Default;

            m_bAppenderClosed = true;
        }

        public void DoAppend(LoggingEvent loggingEvent)
        {
            if (!m_bAppenderClosed && loggingEvent.Level == Level.Info)
            {
                String sMessage = loggingEvent.MessageObject.ToString();

                if (InvokeRequired)
                {
                    // its not thread safe
                    Invoke(new ShowLogMessageDelegate(ShowLogMessage), new object[] { sMessage });
                }
                else
                    ShowLogMessage(sMessage);
            }
        }

        private delegate void ShowLogMessageDelegate(String message);
        private void ShowLogMessage(String message)
        {
            startupProgressLabel.Text = message;
            startupProgressLabel.Update();
        }

        void IAppender.Close()
        {
            m_bAppenderClosed = true;
        }

        // Implement property to satisfy the IAppender interface
        string IAppender.Name
        {
            get 
            {
                return m_strAppenderName; 
            }
            set 
            {
                m_strAppenderName = value;
            }
        }

        #endregion

        private void SplashForm_Click(object sender, System.EventArgs e)
        {
            UserClickedForm = true;
        }

        private void SplashForm_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            UserClickedForm = true;
        }

        private void SplashForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            UserClickedForm = true;
        }

        private void timerLongDisplayTimeout_Tick(object sender, System.EventArgs e)
        {
            LongDisplayTimeoutExpired = true;
            timerLongDisplayTimeout.Enabled = false;
        }
    }
}

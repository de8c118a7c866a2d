/*
 * Main application window: a button bar, a work-area panel that shows one view control at a time,
 * and a status strip with a general status label and a patient-name label. The constructor builds
 * the controls, binds window-state persistence to the "MainFormState" configuration node, and
 * opens and closes one device as a start-up step for the device subsystem. Init must run before
 * the form is shown, because it creates the ProgramContext that Load opens and that every button,
 * key and close handler talks to. Each key-down is offered first to the context's current state,
 * through an application-wide message filter and through WndProc. Function keys reach
 * ProcessCmdKey. Closing the window asks the context to Quit and is cancelled if it refuses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;

using TorreNia.LanveMex.common.gui.utils;
using TorreNia.LanveMex.shell.personal.help;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.methods.physio.cardio.test;
using TorreNia.LanveMex.shell.physio.common.settings;
using TorreNia.LanveMex.common.gui.forms;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.shell.personal.Util.Pin_EnterDialog;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.common.gui.status;

namespace TorreNia.LanveMex.shell.personal
{
    public class MainForm : BaseAppForm
    {
        #region Construction & Destruction

        public MainForm()
        {
            InitializeComponent();
            // The static flag defaults to false, so the designer-set background image is dropped
            // unless the flag was set to true before this form was constructed.
            if (!bDisplayBackgroundImage)
            {
                panelWorkArea.BackgroundImage = null;
            }
            // Set after InitializeComponent, which assigns null to StorageEntry.
            persistFormState.StorageEntry = ConfiguratorFactory.SharedConfigurator.GetNodeByName("MainFormState");

            //
            // give a subsystem a chance to initialize itself
            //

            PrepareDeviceSubsystem();
        }

        private void PrepareDeviceSubsystem()
        {
            try
            {
                // The enumeration is limited to the IPPGChannel channel type. The device is closed
                // at once and no reference to it is kept. A failure is only logged, so the form
                // still opens without a device.
                device.logical.IDevice self_remove_device = DeviceManager.MakeDevice(
                                DeviceManager.EnumerationModesFactory.ForceEnumerateAllDevices,
                                new string[] { typeof(IPPGChannel).FullName },
                                new string[] { });
                self_remove_device.Close();
            }
            catch (Exception exc)
            {
                ILog log = log4net.LogManager.GetLogger(typeof(MainForm));
                log.Error(exc);
            }
        }

        public void Init(string[] CommandLineArguments)
        {
            // Lowercased copies are passed on; the caller's array is left unchanged.
            List<string> args = new List<string>();
            foreach (string s in CommandLineArguments)
            {
                args.Add(s.ToLower());
            }
            
            m_ProgramContext = new ProgramContext(this, args);
        }
        #endregion

        #region Class Properties

        /// <summary>
        /// False until Init has created the context, and false again after a cancelled user switch
        /// clears it.
        /// </summary>
        public bool ReadyToShow
        {
            get { return (m_ProgramContext != null); }
        }

        public string CurrentPatientName
        {
            get
            {
                return m_CurrentPatientName;
            }
            set
            {
                // One assignment updates both the backing field and the visible status label.
                statusPatientName.Text = m_CurrentPatientName = value;
            }
        }

        public IAdvancedStatusIndicator AdvancedStatusIndicator
        {
            get { return statusStripSupport; }
        }

        #endregion

        #region Class methods

        #region New Code

        /// <summary>
        /// Only these two buttons are switched; the other buttons stay enabled whatever the
        /// database state.
        /// </summary>
        public void EnableAllDbDependentControls(bool bEnable)
        {
            buttonNewInspection.Enabled = bEnable;
            buttonViewResults.Enabled = bEnable;
        }

        /// <summary>
        /// Add a control to a MainForm window and perform all necessary actions to force the control to visualize its content.
        /// </summary>
        /// <param name="ctrl">A view control to add to the work area</param>
        public void InstallView(Control ctrl)
        {
            InstallView(ctrl, true);
        }

        /// <summary>
        /// The previous view is only hidden, never removed or disposed, so views pile up in
        /// panelWorkArea. A null ctrl hides the current view and leaves m_CurrentView pointing at
        /// it.
        /// </summary>
        public void InstallView(Control ctrl, bool bVisible)
        {
            UninistallCurrentView();

            if (ctrl != null)
            {
                m_CurrentView = ctrl;

                // add control ctrl to pane's work area panelWorkArea 
                if (!panelWorkArea.Controls.Contains(ctrl))
                {
                    panelWorkArea.Controls.Add(m_CurrentView);
                }
                m_CurrentView.Parent = panelWorkArea;
                m_CurrentView.Dock = DockStyle.Fill;

                m_CurrentView.Visible = bVisible;
            }
        }

        /// <summary>
        /// Hides the view but leaves it in the panel's Controls collection, so installing the same
        /// control again later just makes it visible.
        /// </summary>
        private void UninistallCurrentView()
        {
            if (m_CurrentView != null)
            {
                m_CurrentView.Visible = false;
            }
        }

        /// <summary>
        /// Sees only key-downs sent to the form's own window. Keys sent to child controls reach the
        /// state through KeysFilter instead.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0100 /*WM_KEYDOWN*/)
            {
                // WParam of WM_KEYDOWN holds the virtual key code alone, so the resulting Keys
                // value carries no Shift, Ctrl or Alt bits.
                Keys key = ((Keys)(int)m.WParam);

                // call event keypressed of the pane's current state
                bool processKey = m_ProgramContext != null && m_ProgramContext.CurrentState.KeyPressed(key);

                if (processKey)
                {
                    //  mask processed key to not being processed anymore
                    m.Result = (IntPtr)0;  // never received by TextBox, ComboBox and other messageboxed controls 
                    return;                // doesn't work for DataGridView and some other messageless controls
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Registered with Application in MainForm_Load, so it sees every WM_KEYDOWN of the UI
        /// thread before dispatch, whichever control has focus. Returning true swallows the
        /// message.
        /// </summary>
        class KeysFilter : IMessageFilter
        {
            private MainForm m_Form;

            public KeysFilter( MainForm form)
            {
                m_Form = form;
            }

            // masks (=> doesn't make availiable) a set of keyboard messages and window messages before they are dispatched
            //
            // m - A reference to the message to be dispatched. 
            // You cannot modify this Message. 
            public bool PreFilterMessage(ref Message m)
            {
                if ((m.Msg == 0x0100 /*WM_KEYDOWN*/ ) &&
                    (m_Form != null) && 
                    m_Form.HandleKeyPressedEventFromMessageFilter((Keys)(int)m.WParam))
                {                   
                    return true; // true to filter the message and stop it from being dispatched; false to allow the message to continue to the next filter or control. 
                }

                return false;
            }
        }

        /// <summary>
        /// Returns false when no context exists, so the key is dispatched normally.
        /// </summary>
        internal bool HandleKeyPressedEventFromMessageFilter(Keys key)
        {
            // call event keypressed of the pane's current state
            // After a cancelled switch of user the context is gone while the filter stays installed.
            bool processKey = m_ProgramContext != null && m_ProgramContext.CurrentState.KeyPressed(key);

            return processKey;
        }
        #endregion

        /// <summary>
        /// Requires Init to have run first, because m_ProgramContext is used without a null check.
        /// The form is redrawn before Open so that it is painted before the context starts its
        /// work.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            common.App.MainForm = this;

            Application.AddMessageFilter( new KeysFilter( this ) );
            
            ControlHelper.UpdateAndImmediatelyRedrawControl(this);
            m_ProgramContext.Open();

        }

        private void persistFormState_LoadStateEvent(object sender, INode storage)
        {

        }

        private void persistFormState_SaveStateEvent(object sender, INode storage)
        {

        }
        
        #endregion

        /// <summary>
        /// With no context, as after a cancelled user switch, the form closes without asking.
        /// Otherwise a false result from Quit keeps the window open.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            
            if ((m_ProgramContext != null) && !m_ProgramContext.Quit())
            {
                e.Cancel = true;
            }
            
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Exit();
        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            // The two flag values are OR-ed, so the settings form covers every shell category plus
            // the method categories.
            Settings.RunSettingsForm(this, 
                settings_category.AllShell | settings_category.Methods);
        }

        private void buttonNewInspection_Click(object sender, EventArgs e)
        {
            NewInspection();
        }

        private void buttonViewResults_Click(object sender, EventArgs e)
        {
            MakePresentation();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            DisplayHelp();

        }

        private void DisplayHelp()
        {
            help.HelpManager.ShowHelp(this);
        }

        private void buttonPersonalData_Click(object sender, EventArgs e)
        {
            // Assumes a live context; there is no null check here, unlike the key handlers.
            m_ProgramContext.EditPersonalData();
        }

        private void buttonChangeUser_Click(object sender, EventArgs e)
        {
            SwitchUser();
        }

        public void SetStatusBarText(string text)
        {
            statusStrip1.Text = text;
        }

        private void NewInspection()
        {
            m_ProgramContext.Inspection();
        }
        
        private void MakePresentation()
        {
            m_ProgramContext.Presentation();
        }

        /// <summary>
        /// Auto-login is disabled first so that the logout leads to a login prompt. If that prompt
        /// is cancelled, the context is closed and set to null before Close, so FormClosing skips
        /// Quit and later key-downs pass through unhandled.
        /// </summary>
        private void SwitchUser()
        {
            try
            {
                m_ProgramContext.DatabaseHelper.DisableAutoLoginForNextLogin();
                m_ProgramContext.CurrentState.Logout();
            }
            catch (UserCancelledException)
            {
                m_ProgramContext.Close();
                m_ProgramContext = null;
                this.Close();
            }
        }

        /// <summary>
        /// Close raises FormClosing, which calls Quit a second time after it has already returned
        /// true here.
        /// </summary>
        private void Exit()
        {
            if (m_ProgramContext != null && m_ProgramContext.Quit())
            {
                this.Close();
            }
        }

        /// <summary>
        /// keyData includes modifier bits, so Shift+F5 matches no case and goes to the base class.
        /// F7 and F8 are consumed with no action.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys key = keyData;
            switch (key)
            {
                case Keys.F1: 
                    DisplayHelp();
                    return true;
                case Keys.F5:
                    NewInspection();
                    return true;
                case Keys.F6:
                    MakePresentation();
                    return true;
                case Keys.F7:
                    return true;
                case Keys.F8:
                    return true;
                case Keys.F9:
                    SwitchUser();
                    return true;
                case Keys.F10:
                    Exit();
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        #region Data

        /// <summary>
        /// Read only in the constructor, so it must be set before the form is created.
        /// </summary>
        public static bool bDisplayBackgroundImage;

        /// <summary>
        /// Null before Init and after a cancelled user switch. The key handlers, FormClosing and
        /// Exit check for that; the button handlers do not.
        /// </summary>
        private ProgramContext m_ProgramContext;

        /// <summary>
        /// The last installed view; it stays referenced after it is hidden.
        /// </summary>
        private Control m_CurrentView;

        private string m_CurrentPatientName = string.Empty;

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the button bar is in table row 0, the divider in row 1 and the work area in row
        /// 2. KeyPreview is on, and statusStripSupport writes to the statusStatus label.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusPatientName = new System.Windows.Forms.ToolStripStatusLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonNewInspection = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonViewResults = new System.Windows.Forms.Button();
            this.buttonPersonalData = new System.Windows.Forms.Button();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.buttonChangeUser = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelWorkArea = new System.Windows.Forms.Panel();
            this.panelDivider = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.persistFormState = new TorreNia.LanveMex.common.gui.utils.PersistWindowState();
            this.statusStripSupport = new TorreNia.LanveMex.common.gui.status.StatusStripSupport(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusStatus,
            this.statusPatientName});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // statusStatus
            // 
            this.statusStatus.AutoToolTip = true;
            resources.ApplyResources(this.statusStatus, "statusStatus");
            this.statusStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.statusStatus.Name = "statusStatus";
            this.statusStatus.Spring = true;
            // 
            // statusPatientName
            // 
            resources.ApplyResources(this.statusPatientName, "statusPatientName");
            this.statusPatientName.AutoToolTip = true;
            this.statusPatientName.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.statusPatientName.ForeColor = System.Drawing.Color.Red;
            this.statusPatientName.Name = "statusPatientName";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonNewInspection);
            this.flowLayoutPanel1.Controls.Add(this.buttonViewResults);
            this.flowLayoutPanel1.Controls.Add(this.buttonPersonalData);
            this.flowLayoutPanel1.Controls.Add(this.buttonSettings);
            this.flowLayoutPanel1.Controls.Add(this.buttonChangeUser);
            this.flowLayoutPanel1.Controls.Add(this.buttonHelp);
            this.flowLayoutPanel1.Controls.Add(this.buttonExit);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonNewInspection
            // 
            resources.ApplyResources(this.buttonNewInspection, "buttonNewInspection");
            this.buttonNewInspection.ImageList = this.imageList1;
            this.buttonNewInspection.Name = "buttonNewInspection";
            this.toolTip1.SetToolTip(this.buttonNewInspection, resources.GetString("buttonNewInspection.ToolTip"));
            this.buttonNewInspection.UseVisualStyleBackColor = true;
            this.buttonNewInspection.Click += new System.EventHandler(this.buttonNewInspection_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Cancel.png");
            this.imageList1.Images.SetKeyName(1, "Folder.png");
            this.imageList1.Images.SetKeyName(2, "Heart.png");
            this.imageList1.Images.SetKeyName(3, "QuestionMark.png");
            this.imageList1.Images.SetKeyName(4, "Shotdown.png");
            this.imageList1.Images.SetKeyName(5, "Tools.png");
            this.imageList1.Images.SetKeyName(6, "User.png");
            this.imageList1.Images.SetKeyName(7, "Users.png");
            this.imageList1.Images.SetKeyName(8, "Redo.png");
            this.imageList1.Images.SetKeyName(9, "Magnifier.png");
            // 
            // buttonViewResults
            // 
            resources.ApplyResources(this.buttonViewResults, "buttonViewResults");
            this.buttonViewResults.ImageList = this.imageList1;
            this.buttonViewResults.Name = "buttonViewResults";
            this.toolTip1.SetToolTip(this.buttonViewResults, resources.GetString("buttonViewResults.ToolTip"));
            this.buttonViewResults.UseVisualStyleBackColor = true;
            this.buttonViewResults.Click += new System.EventHandler(this.buttonViewResults_Click);
            // 
            // buttonPersonalData
            // 
            resources.ApplyResources(this.buttonPersonalData, "buttonPersonalData");
            this.buttonPersonalData.ImageList = this.imageList1;
            this.buttonPersonalData.Name = "buttonPersonalData";
            this.toolTip1.SetToolTip(this.buttonPersonalData, resources.GetString("buttonPersonalData.ToolTip"));
            this.buttonPersonalData.UseVisualStyleBackColor = true;
            this.buttonPersonalData.Click += new System.EventHandler(this.buttonPersonalData_Click);
            // 
            // buttonSettings
            // 
            resources.ApplyResources(this.buttonSettings, "buttonSettings");
            this.buttonSettings.ImageList = this.imageList1;
            this.buttonSettings.Name = "buttonSettings";
            this.toolTip1.SetToolTip(this.buttonSettings, resources.GetString("buttonSettings.ToolTip"));
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // buttonChangeUser
            // 
            resources.ApplyResources(this.buttonChangeUser, "buttonChangeUser");
            this.buttonChangeUser.ImageList = this.imageList1;
            this.buttonChangeUser.Name = "buttonChangeUser";
            this.toolTip1.SetToolTip(this.buttonChangeUser, resources.GetString("buttonChangeUser.ToolTip"));
            this.buttonChangeUser.UseVisualStyleBackColor = true;
            this.buttonChangeUser.Click += new System.EventHandler(this.buttonChangeUser_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.ImageList = this.imageList1;
            this.buttonHelp.Name = "buttonHelp";
            this.toolTip1.SetToolTip(this.buttonHelp, resources.GetString("buttonHelp.ToolTip"));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.ImageList = this.imageList1;
            this.buttonExit.Name = "buttonExit";
            this.toolTip1.SetToolTip(this.buttonExit, resources.GetString("buttonExit.ToolTip"));
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelWorkArea, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelDivider, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelWorkArea
            // 
            this.panelWorkArea.BackgroundImage = Properties.Resources.main_form_background_hrv_biocardio_logo_25;
            resources.ApplyResources(this.panelWorkArea, "panelWorkArea");
            this.panelWorkArea.Name = "panelWorkArea";
            // 
            // panelDivider
            // 
            this.panelDivider.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.panelDivider, "panelDivider");
            this.panelDivider.Name = "panelDivider";
            // 
            // persistFormState
            // 
            this.persistFormState.AutoLoad = true;
            this.persistFormState.AutoSave = true;
            this.persistFormState.Parent = this;
            this.persistFormState.StorageEntry = null;
            this.persistFormState.LoadStateEvent += new TorreNia.LanveMex.common.gui.utils.PersistWindowState.WindowStateDelegate(this.persistFormState_LoadStateEvent);
            this.persistFormState.SaveStateEvent += new TorreNia.LanveMex.common.gui.utils.PersistWindowState.WindowStateDelegate(this.persistFormState_SaveStateEvent);
            // 
            // statusStripSupport
            // 
            this.statusStripSupport.StatusLabel = this.statusStatus;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.statusStrip1);
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusStatus;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button buttonNewInspection;
        private System.Windows.Forms.Button buttonViewResults;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.Panel panelWorkArea;
        private TorreNia.LanveMex.common.gui.utils.PersistWindowState persistFormState;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button buttonPersonalData;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonChangeUser;
        private System.Windows.Forms.ToolStripStatusLabel statusPatientName;
        private System.Windows.Forms.Panel panelDivider;
        private TorreNia.LanveMex.common.gui.status.StatusStripSupport statusStripSupport;

        #endregion
    }
}

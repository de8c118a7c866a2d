/*
 * Shows a test start prompt with start and stop buttons and a pulse indicator, in a horizontal or
 * a vertical layout chosen from the control's width and height. On load and on every resize,
 * SelectLayout shows one of the two panels and hides the other, and on load the visible start
 * button then takes focus. Both start buttons and ForceStart go through OnStart to raise the
 * interface's StartPressed event, while both stop buttons raise CancelPressed. Callers attach to
 * these events through ITestStartControl, read the hosted control through its Control property,
 * and call IndicateHeartContraction to update the pulse indicators.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.methods.physio.cardio.test;

namespace TorreNia.LanveMex.shell.personal.helpers
{
    /// <summary>
    /// Holds two layouts, horizontal and vertical, each with its own start and stop buttons and
    /// pulse indicator. Only one panel is visible at a time.
    /// </summary>
    public class TestStartControl : UserControl, ITestStartControl
    {
        /// <summary>
        /// Backing value for Ami, which the control only stores and returns without reading it
        /// anywhere else.
        /// </summary>
        private AssignedMethodInfo m_Ami;

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnStartVer;
        private System.Windows.Forms.Panel panelVerticalLayout;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelHorizontalLayout;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button buttonStartHor;
        private System.Windows.Forms.Button buttonStopHor;
        private System.Windows.Forms.Button buttonStopVer;
        private PulseIndicator pulseIndicator1;
        private PulseIndicator pulseIndicator2;

        public TestStartControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raises StartPressed exactly as a click on either start button would, so code can start
        /// the test without user input; nothing happens if no handler is attached.
        /// </summary>
        public void ForceStart()
        {
            OnStart();
        }

        /// <summary>
        /// Disposes the components container only when called from Dispose rather than a finalizer,
        /// then lets the base class release the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestStartControl));
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnStartVer = new System.Windows.Forms.Button();
            this.panelVerticalLayout = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonStopVer = new System.Windows.Forms.Button();
            this.panelHorizontalLayout = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonStartHor = new System.Windows.Forms.Button();
            this.buttonStopHor = new System.Windows.Forms.Button();
            this.pulseIndicator1 = new PulseIndicator();
            this.pulseIndicator2 = new PulseIndicator();
            this.panelVerticalLayout.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelHorizontalLayout.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // btnStartVer
            // 
            resources.ApplyResources(this.btnStartVer, "btnStartVer");
            this.btnStartVer.Name = "btnStartVer";
            this.btnStartVer.Click += new System.EventHandler(this.btnStartVer_Click);
            // 
            // panelVerticalLayout
            // 
            this.panelVerticalLayout.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.panelVerticalLayout, "panelVerticalLayout");
            this.panelVerticalLayout.Name = "panelVerticalLayout";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblInfo, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnStartVer, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.buttonStopVer, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.pulseIndicator1, 1, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonStopVer
            // 
            resources.ApplyResources(this.buttonStopVer, "buttonStopVer");
            this.buttonStopVer.Name = "buttonStopVer";
            this.buttonStopVer.Click += new System.EventHandler(this.buttonStopVer_Click);
            // 
            // panelHorizontalLayout
            // 
            this.panelHorizontalLayout.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panelHorizontalLayout, "panelHorizontalLayout");
            this.panelHorizontalLayout.Name = "panelHorizontalLayout";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonStartHor, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonStopHor, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.pulseIndicator2, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // buttonStartHor
            // 
            resources.ApplyResources(this.buttonStartHor, "buttonStartHor");
            this.buttonStartHor.Name = "buttonStartHor";
            this.buttonStartHor.Click += new System.EventHandler(this.buttonStartHor_Click);
            // 
            // buttonStopHor
            // 
            resources.ApplyResources(this.buttonStopHor, "buttonStopHor");
            this.buttonStopHor.Name = "buttonStopHor";
            this.buttonStopHor.UseVisualStyleBackColor = true;
            this.buttonStopHor.Click += new System.EventHandler(this.buttonStopVer_Click);
            // 
            // pulseIndicator1
            // 
            resources.ApplyResources(this.pulseIndicator1, "pulseIndicator1");
            this.pulseIndicator1.Name = "pulseIndicator1";
            // 
            // pulseIndicator2
            // 
            resources.ApplyResources(this.pulseIndicator2, "pulseIndicator2");
            this.pulseIndicator2.Name = "pulseIndicator2";
            // 
            // TestStartControl
            // 
            this.Controls.Add(this.panelHorizontalLayout);
            this.Controls.Add(this.panelVerticalLayout);
            this.Name = "TestStartControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.TestStartControl_Load);
            this.SizeChanged += new System.EventHandler(this.TestStartControl_SizeChanged);
            this.panelVerticalLayout.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panelHorizontalLayout.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Both panels fill the control, so visibility alone decides which is seen. The layout must
        /// be chosen before focusing, because focus goes to the visible start button.
        /// </summary>
        private void TestStartControl_Load(object sender, EventArgs e)
        {
            // Docking both panels here overrides whatever Dock the resources applied in
            // InitializeComponent, so the two panels overlap fully and only Visible tells them
            // apart.
            panelHorizontalLayout.Dock = DockStyle.Fill;
            panelVerticalLayout.Dock = DockStyle.Fill;

            // The same selection runs again on each SizeChanged, so the layout follows later
            // resizes as well.
            this.SelectLayout();
            FocusStartButton();
        }

        /// <summary>
        /// Only the vertical panel is checked, so the horizontal start button gets focus whenever
        /// the vertical panel does not report itself visible.
        /// </summary>
        private void FocusStartButton()
        {
            if (panelVerticalLayout.Visible)
            {
                btnStartVer.Focus();
            }
            else
            {
                buttonStartHor.Focus();
            }
        }

        /// <summary>
        /// ITestStartControl events are implemented explicitly, so handlers can only be attached
        /// through the interface. The event is raised only when one is attached.
        /// </summary>
        private void OnStart()
        {
            if (m_StartPressed != null)
            {
                m_StartPressed(this, new EventArgs());
            }
        }

        private void btnStartVer_Click(object sender, EventArgs e)
        {
            this.OnStart();
        }

        private void buttonStartHor_Click(object sender, EventArgs e)
        {
            this.OnStart();
        }

        private void TestStartControl_SizeChanged(object sender, EventArgs e)
        {
            SelectLayout();
        }

        private void SelectLayout()
        {
            // Both branches set the shown panel visible before hiding the other, so exactly one
            // panel ends up visible after each call.
            Size s = this.Size;
            // Horizontal only when width is more than twice the height. For example, 500x200 is
            // horizontal (400 < 500), but 400x200 is vertical (400 is not < 400).
            if (s.Height * 2 < this.Size.Width)
            {
                panelHorizontalLayout.Visible = true;
                panelVerticalLayout.Visible = false;
            }
            else
            {
                panelVerticalLayout.Visible = true;
                panelHorizontalLayout.Visible = false;
            }
        }
        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Both stop buttons are wired to this handler, so either layout raises CancelPressed.
        /// </summary>
        private void buttonStopVer_Click(object sender, EventArgs e)
        {
            // Like OnStart, this raises nothing when no handler is attached through the interface.
            if (m_CancelPressed != null)
            {
                m_CancelPressed(this, new EventArgs());
            }
        }



        #region ITestStartControl Members

        /// <summary>
        /// Plain get and set with no checks, so null is accepted and stored as given.
        /// </summary>
        public AssignedMethodInfo Ami
        {
            get
            {
                return m_Ami;
            }
            set
            {
                m_Ami = value;
            }
        }

        /// <summary>
        /// These are the backing delegates for the explicit interface events. They stay null until
        /// a handler is added.
        /// </summary>
        EventHandler m_StartPressed = null;
        event EventHandler ITestStartControl.StartPressed
        {
            add
            {
                m_StartPressed += value;
            }
            remove
            {
                m_StartPressed -= value;
            }
        }

        EventHandler m_CancelPressed = null;
        event EventHandler ITestStartControl.CancelPressed
        {
            add
            {
                m_CancelPressed += value;
            }
            remove
            {
                m_CancelPressed -= value;
            }
        }

        /// <summary>
        /// Returns this instance, so code holding only the interface can add the control to a form
        /// or container.
        /// </summary>
        public Control Control
        {
            get
            {
                return this;
            }
        }

        #endregion

        /// <summary>
        /// Both indicators are updated because either layout may be the visible one.
        /// </summary>
        public void IndicateHeartContraction()
        {
            // The hidden indicator is updated too, so it is already current if a resize switches
            // layouts.
            pulseIndicator1.Display();
            pulseIndicator2.Display();
        }
    }
}

/*
 * Settings page for the home test, reached through its BasicSettingsUI, which calls MyDataExchange
 * both to fill the controls from a TestSettings object and to save and validate them back. The
 * duration is always an interval count, picked from three presets or typed in by hand. The text
 * box keeps the stored custom count between visits, and the manual radio button's CheckedChanged
 * handler, together with the load path, keeps it editable only while manual is chosen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.physio.cardio.settings.home
{
	public class TestSettingsPage_Home : UserControl
	{
		/// <summary>
		/// Handed out by CreateUI in the support class; it binds this page to MyDataExchange.
		/// </summary>
		public BasicSettingsUI m_BasicSettingsUI;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblStimulCount;
		private System.Windows.Forms.Label lblStimulMinTime;
		private RadioButton radioButton1;
		private RadioButton radioButton2;
		private RadioButton radioButton3;
		private RadioButton radioButton4;
		private RadioButtonGroupBox radioButtonGroupBox2;
		private RadioButton radioButtonTimeLimit;
		private RadioButton radioButtonIntervalsCountLimit;
		private Button button90seconds;
		private Button button300Seconds;
		private TextBox txtTestTimeLimit;
		private TextBox txtTestIntervalCount;
		private DeviceAndLoadButtons deviceAndLoadButtons1;
		private CheckBox cbAllowManualFinish;
		private Button button300intervals;
		private Button button100intervals;
		private Panel panel1;
		private RadioButton radioButtonNormal;
		private RadioButton radioButtonLong;
		private RadioButton radioButtonExtraLong;
		private GroupBox groupBox1;
		private RadioButton radioButtonManual;
		private Label label1;
		private FlowLayoutPanel flowLayoutPanel1;


		public TestSettingsPage_Home()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Built after InitializeComponent, so the exchange callback reads controls that
			// already exist.
			m_BasicSettingsUI = new BasicSettingsUI(this, MyDataExchange);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both loads and saves the page. The home page never offers a time limit, so the limit
		/// type is forced to interval count in both directions.
		/// </summary>
		public void MyDataExchange(DataExchangeContext dx, ISettings _data)
		{
			// The type is checked first because the cast below yields null for any other settings
			// type, and that null would be used on the next line.
			m_BasicSettingsUI.CheckArgumentType(_data, typeof(TestSettings));
			TestSettings TheSettings = _data as TestSettings;

			TheSettings.m_TestDurationLimitType = TestSettings.TestDurationLimitType.IntervalCountLimit;

			if (dx.m_bSaveAndValidate)
			{
				// Only the first checked option counts. If none is checked, the save fails and
				// points at the Normal button.
				if (radioButtonNormal.Checked)
					TheSettings.m_IntervalCountLimit = TestSettings.StandardIntervalsCount.Normal;
				else if (radioButtonLong.Checked)
					TheSettings.m_IntervalCountLimit = TestSettings.StandardIntervalsCount.Long;
				else if (radioButtonExtraLong.Checked)
					TheSettings.m_IntervalCountLimit = TestSettings.StandardIntervalsCount.ExtraLong;
				else if (radioButtonManual.Checked)
				{
					// The manual entry goes into both the active limit and the stored custom
					// value, each checked against the same manual range, so the custom value
					// survives a later switch to a preset.
					dx.Exchange(txtTestIntervalCount, ref TheSettings.m_IntervalCountLimit);
					// Each Exchange is followed by its own Validate, so the value read from the
					// box is checked against the manual range before the next step.
					dx.Validate(txtTestIntervalCount, TheSettings.m_IntervalCountLimit, 
						TestSettings.ManualIntervalCountLimits.Minimum, TestSettings.ManualIntervalCountLimits.Maximum);
					dx.Exchange(txtTestIntervalCount, ref TheSettings.m_StoredCustomIntervalCountLimit);
					dx.Validate(txtTestIntervalCount, TheSettings.m_StoredCustomIntervalCountLimit, 
						TestSettings.ManualIntervalCountLimits.Minimum, TestSettings.ManualIntervalCountLimits.Maximum);
				}
				else
					dx.Fail(radioButtonNormal, strings.SelectDurationTypeHome);
			}
			else
			{
				// A limit equal to a preset selects that preset; any other value is shown as
				// manual.
				if (TheSettings.m_IntervalCountLimit == TestSettings.StandardIntervalsCount.Normal)
					radioButtonNormal.Checked = true;
				else if (TheSettings.m_IntervalCountLimit == TestSettings.StandardIntervalsCount.Long)
					radioButtonLong.Checked = true;
				else if (TheSettings.m_IntervalCountLimit == TestSettings.StandardIntervalsCount.ExtraLong)
					radioButtonExtraLong.Checked = true;
				else
					radioButtonManual.Checked = true;

				// The text box always shows the stored custom value, even when a preset is active,
				// so picking manual again brings back the last custom entry.
				dx.Exchange(txtTestIntervalCount, ref TheSettings.m_StoredCustomIntervalCountLimit);
				// Set directly because assigning Checked its current value raises no
				// CheckedChanged, so the handler alone would leave the box in a stale state.
				txtTestIntervalCount.Enabled = radioButtonManual.Checked;
			}

			// Device and load settings are exchanged in both directions after the duration part.
			dx.Exchange(deviceAndLoadButtons1, TheSettings);
		}

		/// <summary>
		/// Keeps the count box editable only while the manual option is checked.
		/// </summary>
		private void radioButtonManual_CheckedChanged(object sender, EventArgs e)
		{
			txtTestIntervalCount.Enabled = radioButtonManual.Checked;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestSettingsPage_Home));
			TorreNia.LanveMex.methods.core.settings.BasicDeviceSettings basicDeviceSettings1 = new TorreNia.LanveMex.methods.core.settings.BasicDeviceSettings();
			TorreNia.LanveMex.methods.core.settings.BasicDeviceSettings basicDeviceSettings2 = new TorreNia.LanveMex.methods.core.settings.BasicDeviceSettings();
			this.txtTestTimeLimit = new System.Windows.Forms.TextBox();
			this.txtTestIntervalCount = new System.Windows.Forms.TextBox();
			this.lblStimulCount = new System.Windows.Forms.Label();
			this.lblStimulMinTime = new System.Windows.Forms.Label();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.radioButton4 = new System.Windows.Forms.RadioButton();
			this.button90seconds = new System.Windows.Forms.Button();
			this.button300Seconds = new System.Windows.Forms.Button();
			this.cbAllowManualFinish = new System.Windows.Forms.CheckBox();
			this.button300intervals = new System.Windows.Forms.Button();
			this.button100intervals = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.deviceAndLoadButtons1 = new TorreNia.LanveMex.methods.core.settings.DeviceAndLoadButtons();
			this.radioButtonGroupBox2 = new TorreNia.LanveMex.methods.core.settings.RadioButtonGroupBox();
			this.radioButtonIntervalsCountLimit = new System.Windows.Forms.RadioButton();
			this.radioButtonTimeLimit = new System.Windows.Forms.RadioButton();
			this.radioButtonNormal = new System.Windows.Forms.RadioButton();
			this.radioButtonLong = new System.Windows.Forms.RadioButton();
			this.radioButtonExtraLong = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.radioButtonManual = new System.Windows.Forms.RadioButton();
			this.panel1.SuspendLayout();
			this.radioButtonGroupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtTestTimeLimit
			// 
			resources.ApplyResources(this.txtTestTimeLimit, "txtTestTimeLimit");
			this.txtTestTimeLimit.Name = "txtTestTimeLimit";
			// 
			// txtTestIntervalCount
			// 
			resources.ApplyResources(this.txtTestIntervalCount, "txtTestIntervalCount");
			this.txtTestIntervalCount.MinimumSize = new System.Drawing.Size(4, 22);
			this.txtTestIntervalCount.Name = "txtTestIntervalCount";
			// 
			// lblStimulCount
			// 
			resources.ApplyResources(this.lblStimulCount, "lblStimulCount");
			this.lblStimulCount.Name = "lblStimulCount";
			// 
			// lblStimulMinTime
			// 
			resources.ApplyResources(this.lblStimulMinTime, "lblStimulMinTime");
			this.lblStimulMinTime.Name = "lblStimulMinTime";
			// 
			// radioButton2
			// 
			resources.ApplyResources(this.radioButton2, "radioButton2");
			this.radioButton2.Name = "radioButton2";
			// 
			// radioButton1
			// 
			resources.ApplyResources(this.radioButton1, "radioButton1");
			this.radioButton1.Name = "radioButton1";
			// 
			// radioButton3
			// 
			resources.ApplyResources(this.radioButton3, "radioButton3");
			this.radioButton3.Name = "radioButton3";
			// 
			// radioButton4
			// 
			resources.ApplyResources(this.radioButton4, "radioButton4");
			this.radioButton4.Name = "radioButton4";
			// 
			// button90seconds
			// 
			resources.ApplyResources(this.button90seconds, "button90seconds");
			this.button90seconds.Name = "button90seconds";
			// 
			// button300Seconds
			// 
			resources.ApplyResources(this.button300Seconds, "button300Seconds");
			this.button300Seconds.Name = "button300Seconds";
			// 
			// cbAllowManualFinish
			// 
			resources.ApplyResources(this.cbAllowManualFinish, "cbAllowManualFinish");
			this.cbAllowManualFinish.Name = "cbAllowManualFinish";
			// 
			// button300intervals
			// 
			resources.ApplyResources(this.button300intervals, "button300intervals");
			this.button300intervals.Name = "button300intervals";
			// 
			// button100intervals
			// 
			resources.ApplyResources(this.button100intervals, "button100intervals");
			this.button100intervals.Name = "button100intervals";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.deviceAndLoadButtons1);
			this.panel1.Controls.Add(this.button300intervals);
			this.panel1.Controls.Add(this.button100intervals);
			this.panel1.Controls.Add(this.cbAllowManualFinish);
			this.panel1.Controls.Add(this.txtTestTimeLimit);
			this.panel1.Controls.Add(this.lblStimulCount);
			this.panel1.Controls.Add(this.button300Seconds);
			this.panel1.Controls.Add(this.radioButtonGroupBox2);
			this.panel1.Controls.Add(this.button90seconds);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// deviceAndLoadButtons1
			// 
			basicDeviceSettings1.DeviceFunctions = new string[0];
			basicDeviceSettings1.SignalTypes = new string[0];
			this.deviceAndLoadButtons1.DeviceSettings = basicDeviceSettings1;
			this.deviceAndLoadButtons1.ExtraLoadSettings = null;
			this.deviceAndLoadButtons1.LoadSettingsButtonVisible = false;
			resources.ApplyResources(this.deviceAndLoadButtons1, "deviceAndLoadButtons1");
			this.deviceAndLoadButtons1.Name = "deviceAndLoadButtons1";
			basicDeviceSettings2.DeviceFunctions = new string[0];
			basicDeviceSettings2.SignalTypes = new string[0];
			this.deviceAndLoadButtons1.RequiredDeviceSettings = basicDeviceSettings2;
			// 
			// radioButtonGroupBox2
			// 
			this.radioButtonGroupBox2.Controls.Add(this.radioButtonIntervalsCountLimit);
			this.radioButtonGroupBox2.Controls.Add(this.radioButtonTimeLimit);
			resources.ApplyResources(this.radioButtonGroupBox2, "radioButtonGroupBox2");
			this.radioButtonGroupBox2.Name = "radioButtonGroupBox2";
			this.radioButtonGroupBox2.TabStop = false;
			// 
			// radioButtonIntervalsCountLimit
			// 
			resources.ApplyResources(this.radioButtonIntervalsCountLimit, "radioButtonIntervalsCountLimit");
			this.radioButtonIntervalsCountLimit.Name = "radioButtonIntervalsCountLimit";
			// 
			// radioButtonTimeLimit
			// 
			resources.ApplyResources(this.radioButtonTimeLimit, "radioButtonTimeLimit");
			this.radioButtonTimeLimit.Name = "radioButtonTimeLimit";
			// 
			// radioButtonNormal
			// 
			resources.ApplyResources(this.radioButtonNormal, "radioButtonNormal");
			this.radioButtonNormal.Name = "radioButtonNormal";
			this.radioButtonNormal.TabStop = true;
			this.radioButtonNormal.UseVisualStyleBackColor = true;
			// 
			// radioButtonLong
			// 
			resources.ApplyResources(this.radioButtonLong, "radioButtonLong");
			this.radioButtonLong.Name = "radioButtonLong";
			this.radioButtonLong.TabStop = true;
			this.radioButtonLong.UseVisualStyleBackColor = true;
			// 
			// radioButtonExtraLong
			// 
			resources.ApplyResources(this.radioButtonExtraLong, "radioButtonExtraLong");
			this.radioButtonExtraLong.Name = "radioButtonExtraLong";
			this.radioButtonExtraLong.TabStop = true;
			this.radioButtonExtraLong.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.flowLayoutPanel1);
			this.groupBox1.Controls.Add(this.radioButtonManual);
			this.groupBox1.Controls.Add(this.radioButtonNormal);
			this.groupBox1.Controls.Add(this.radioButtonExtraLong);
			this.groupBox1.Controls.Add(this.radioButtonLong);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.lblStimulMinTime);
			this.flowLayoutPanel1.Controls.Add(this.txtTestIntervalCount);
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// radioButtonManual
			// 
			resources.ApplyResources(this.radioButtonManual, "radioButtonManual");
			this.radioButtonManual.Name = "radioButtonManual";
			this.radioButtonManual.TabStop = true;
			this.radioButtonManual.UseVisualStyleBackColor = true;
			this.radioButtonManual.CheckedChanged += new System.EventHandler(this.radioButtonManual_CheckedChanged);
			// 
			// TestSettingsPage_Home
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.panel1);
			this.Name = "TestSettingsPage_Home";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.radioButtonGroupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

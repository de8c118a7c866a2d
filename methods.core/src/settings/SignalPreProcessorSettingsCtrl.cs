/*
 * User control that edits two flags of a PreProcessorSettings object through check boxes and opens
 * the settings' own customization from a button. Flags move between object and boxes only through
 * the Settings property: the setter loads the boxes from the object, and the getter writes the
 * boxes back into that object before returning it, so edits reach the object only when Settings is
 * read. ChannelName is the group box caption.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.methods.core.processing.processors;

namespace TorreNia.LanveMex.methods.core.settings
{
	public class SignalPreProcessorSettingsCtrl : System.Windows.Forms.UserControl
	{
		private PreProcessorSettings m_Settings;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBoxAnalyserMode;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TorreNia.LanveMex.methods.core.processing.processors.PreProcessorSettings Settings
		{
			get
			{
				// This writes into the held instance, so the object given to the setter is itself
				// changed.
				m_Settings.m_bEnableInteractiveCustomization = checkBox1.Checked;
                m_Settings.m_bAnalyserMode = checkBoxAnalyserMode.Checked;
				return m_Settings;
			}
			set
			{
				// A null value is stored and then throws NullReferenceException on the next line.
				m_Settings = value;                
				checkBox1.Checked = m_Settings.m_bEnableInteractiveCustomization;
                checkBoxAnalyserMode.Checked = m_Settings.m_bAnalyserMode;
			}
		}

		public string ChannelName
		{
			get
			{
				return groupBox1.Text;
			}
			set
			{
				groupBox1.Text = value;
			}
		}

		public SignalPreProcessorSettingsCtrl()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.checkBoxAnalyserMode = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxAnalyserMode);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(328, 88);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Канал";
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(162, 16);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(161, 24);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "Интерактивная настройка";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 17);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(146, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Настроить препроцессор";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // checkBoxAnalyserMode
            // 
            this.checkBoxAnalyserMode.Location = new System.Drawing.Point(8, 48);
            this.checkBoxAnalyserMode.Name = "checkBoxAnalyserMode";
            this.checkBoxAnalyserMode.Size = new System.Drawing.Size(312, 32);
            this.checkBoxAnalyserMode.TabIndex = 4;
            this.checkBoxAnalyserMode.Text = "Совместимость со старыми версиями анализатора (только для экспертов)";
            // 
            // SignalPreProcessorSettingsCtrl
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "SignalPreProcessorSettingsCtrl";
            this.Size = new System.Drawing.Size(328, 88);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Until Settings is assigned, a click on the button is ignored.
			if (m_Settings != null)
			{
				m_Settings.Customize(this);
			}
		}
    }
}

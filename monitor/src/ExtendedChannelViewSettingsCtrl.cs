/*
 * A designer-only container with no logic of its own. A fill-docked panel holds a
 * HardwareChannelSettings view whose Channel is set to null, a splitter docked to the top, and an
 * empty fill-docked panel1. Nothing in the class assigns a channel after InitializeComponent.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.device.hardware;

using TorreNia.LanveMex.monitor.util;
using log4net;

namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// Summary description for ExtendedChannelViewSettingsCtrl.
    /// </summary>
    public class ExtendedChannelViewSettingsCtrl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Panel channelViewSettingsPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter1;
        /// <summary>
        /// A private field, so callers outside this class cannot reach the hardware settings view
        /// or its Channel.
        /// </summary>
        private HardwareChannelSettings hardwareChannelSettings1;
		    /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ExtendedChannelViewSettingsCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer creates nothing in components, so it stays null here. The child
            // controls are in Controls, so base.Dispose releases them.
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
            this.channelViewSettingsPanel = new System.Windows.Forms.Panel();
            this.hardwareChannelSettings1 = new TorreNia.LanveMex.monitor.HardwareChannelSettings();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.channelViewSettingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // channelViewSettingsPanel
            // 
            this.channelViewSettingsPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.splitter1,
            this.hardwareChannelSettings1,
            this.panel1});
            this.channelViewSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channelViewSettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.channelViewSettingsPanel.Name = "channelViewSettingsPanel";
            this.channelViewSettingsPanel.Size = new System.Drawing.Size(336, 320);
            this.channelViewSettingsPanel.TabIndex = 1;
            // 
            // hardwareChannelSettings1
            // 
            this.hardwareChannelSettings1.AutoScroll = true;
            this.hardwareChannelSettings1.Channel = null;
            this.hardwareChannelSettings1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hardwareChannelSettings1.Location = new System.Drawing.Point(0, 0);
            this.hardwareChannelSettings1.Name = "hardwareChannelSettings1";
            this.hardwareChannelSettings1.Size = new System.Drawing.Size(336, 320);
            this.hardwareChannelSettings1.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(336, 144);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(336, 320);
            this.panel1.TabIndex = 2;
            // 
            // ExtendedChannelViewSettingsCtrl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.channelViewSettingsPanel});
            this.Name = "ExtendedChannelViewSettingsCtrl";
            this.Size = new System.Drawing.Size(336, 320);
            this.channelViewSettingsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

    }
}

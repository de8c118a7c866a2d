using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TorreNia.LanveMex.device.hardware;
using LimitsInfo = TorreNia.LanveMex.device.hardware.AdjustableMergedLimitsParameter.LimitsInfo;
using AdjustableType = TorreNia.LanveMex.device.hardware.AdjustableMergedLimitsParameter.AdjustableType;

namespace TorreNia.LanveMex.monitor
{
	/// <summary>
	/// Summary description for HardwareChannelSettings.
	/// </summary>
	public class HardwareChannelSettings : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private IChannel m_Channel;

		public HardwareChannelSettings()
		{
			// This call is required by the Windows.Forms Designer.
			//
			InitializeComponent();
		}

		public IChannel Channel
		{
			get
			{
				return m_Channel;
			}
			set
			{
				m_Channel = value;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this.AutoScroll = true;
            this.Name = "HardwareChannelSettings";
            this.Size = new System.Drawing.Size(208, 144);
            this.Load += new System.EventHandler(this.HardwareChannelSettings_Load);
		}
		#endregion

		/// <summary>
		/// Adds one control per adjustable parameter of the channel; the channel must implement
		/// IAdjustable or the cast throws.
		/// </summary>
		private void HardwareChannelSettings_Load(object sender, System.EventArgs e)
		{
			if (this.Channel != null)
			{
				foreach (IAdjustableParameter parameter in ((IAdjustable)this.Channel).GetAdjustableParameters())
				{
                    AdjustableCtrl control = new AdjustableCtrl();
                    control.AdjustableParameter = parameter;
                    // Setting Parent puts the control on this panel; AutoScroll allows long lists.
                    control.Parent = this;
				}
			}
		}
	}
}

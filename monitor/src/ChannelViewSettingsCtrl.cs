/*
 * A settings panel for one channel's display, holding a "visible" check box, a color swatch that
 * opens a color dialog, a "digital filter" check box and a location label. The channel constructor
 * seeds the fields and the controls. Every user change goes through UpdateChannelStyle, which
 * builds a ChannelViewStyle from the current control states and raises ChannelStyleChangedEvent
 * with the channel. On Load, the location label is filled in from the channel. With the
 * parameterless constructor, m_Channel stays null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.monitor.util; //DeviceSupport

namespace TorreNia.LanveMex.monitor
{
	#region Channel Event definitions
	
	// ChannelStyleChanged is declared once, public, in IChannelCtrl.cs: ChannelCtrl and monitor.plotter's C1Plotter use it too.
	#endregion

    /// <summary>
    /// Summary description for ChannelViewSettingsCtrl.
    /// </summary>
    public class ChannelViewSettingsCtrl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.CheckBox checkVisible;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColorDialog colorDlg;
        private System.Windows.Forms.PictureBox ColorBox;
        private System.Windows.Forms.CheckBox cbEnableFilter;
        private System.Windows.Forms.Label lblLocation;
    	/// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
		#region Events
		/// <summary>
		/// Raised by UpdateChannelStyle with m_Channel as the first argument. It is internal, so
		/// only code in this assembly can subscribe.
		/// </summary>
		internal event ChannelStyleChanged ChannelStyleChangedEvent;
		#endregion Events
		
		#region Fields
        
        public int MaxValue = 0;
        public int MinValue = 0;

        /// <summary>
        /// Passed with every style event and used on Load to build the location text.
        /// </summary>
        private TorreNia.LanveMex.device.hardware.IChannel m_Channel;

        protected bool m_bVisible = true;
		/// <summary>
		/// The dialog opens with this color preselected, and the event reports it, so it must be
		/// kept in step with ColorBox.BackColor.
		/// </summary>
		protected Color m_ChannelColor = Color.White;

        #endregion Fields
        
        #region FieldsIF

        private bool m_bFilterEnabled = true;

        #endregion FieldsIF
        #region Ctors
        public ChannelViewSettingsCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// The check-box handlers are already wired by InitializeComponent, so setting Checked here
        /// can run UpdateChannelStyle. No subscriber can exist yet, so no event is raised during
        /// construction.
        /// </summary>
        public ChannelViewSettingsCtrl(TorreNia.LanveMex.device.hardware.IChannel channel, bool bVisible, Color chnColor, bool bFilterEnabled) : this()
        {
            m_Channel = channel;
            checkVisible.Checked = m_bVisible = bVisible;
            ColorBox.BackColor = m_ChannelColor = chnColor;
            this.cbEnableFilter.Checked = m_bFilterEnabled = bFilterEnabled;
        }

		#endregion // Ctors

		#region Properties
		
		public bool FilterEnabled
        {
            get { return m_bFilterEnabled; }
        }

		public bool ChannelVisible
		{
			get{return m_bVisible;}
		}
		
		public Color ChannelColor
		{
			get{return m_ChannelColor;}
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

		#endregion Properties

		#region Methods

		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.checkVisible = new System.Windows.Forms.CheckBox();
            this.colorDlg = new System.Windows.Forms.ColorDialog();
            this.ColorBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbEnableFilter = new System.Windows.Forms.CheckBox();
            this.lblLocation = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ColorBox)).BeginInit();
            this.SuspendLayout();
            // 
            // checkVisible
            // 
            this.checkVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.checkVisible.Location = new System.Drawing.Point(0, 4);
            this.checkVisible.Name = "checkVisible";
            this.checkVisible.Size = new System.Drawing.Size(144, 31);
            this.checkVisible.TabIndex = 0;
            this.checkVisible.Text = "Показывать";
            this.checkVisible.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // ColorBox
            // 
            this.ColorBox.BackColor = System.Drawing.Color.Red;
            this.ColorBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ColorBox.Location = new System.Drawing.Point(0, 38);
            this.ColorBox.Name = "ColorBox";
            this.ColorBox.Size = new System.Drawing.Size(13, 12);
            this.ColorBox.TabIndex = 1;
            this.ColorBox.TabStop = false;
            this.ColorBox.Click += new System.EventHandler(this.OnChangeColor);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 31);
            this.label1.TabIndex = 2;
            this.label1.Text = "Цвет";
            // 
            // cbEnableFilter
            // 
            this.cbEnableFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnableFilter.Location = new System.Drawing.Point(0, 55);
            this.cbEnableFilter.Name = "cbEnableFilter";
            this.cbEnableFilter.Size = new System.Drawing.Size(144, 33);
            this.cbEnableFilter.TabIndex = 3;
            this.cbEnableFilter.Text = "Цифровой фильтр";
            this.cbEnableFilter.CheckedChanged += new System.EventHandler(this.cbEnableFilter_CheckedChanged);
            // 
            // lblLocation
            // 
            this.lblLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLocation.Location = new System.Drawing.Point(0, 91);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(144, 79);
            this.lblLocation.TabIndex = 4;
            this.lblLocation.Text = "Размещение: {0}";
            // 
            // ChannelViewSettingsCtrl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblLocation,
            this.cbEnableFilter,
            this.label1,
            this.ColorBox,
            this.checkVisible});
            this.Name = "ChannelViewSettingsCtrl";
            this.Size = new System.Drawing.Size(144, 168);
            this.Load += new System.EventHandler(this.ChannelViewSettingsCtrl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ColorBox)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// On Cancel, nothing changes and no event is raised. On OK, the field and the swatch both
		/// take the new color before the event is sent.
		/// </summary>
		private void OnChangeColor(object sender, System.EventArgs e)
		{
			colorDlg.Color = m_ChannelColor;

			if( DialogResult.OK == colorDlg.ShowDialog( this ))
			{
				m_ChannelColor = ColorBox.BackColor = colorDlg.Color;
				UpdateChannelStyle();
			}
		}

		private void OnCheckedChanged(object sender, System.EventArgs e)
		{
			UpdateChannelStyle();
		}

		/// <summary>
		/// Visibility and filter are read from the check boxes at call time, so the style always
		/// matches what the user sees. The null check keeps a control with no subscriber from
		/// throwing.
		/// </summary>
		private void UpdateChannelStyle() 
		{
			ChannelViewStyle viewStyle = new ChannelViewStyle();
            viewStyle.bUseDigitalFilter = cbEnableFilter.Checked;
			viewStyle.bVisible = checkVisible.Checked;
			viewStyle.chnColor = m_ChannelColor;
			if(ChannelStyleChangedEvent != null)
				ChannelStyleChangedEvent(m_Channel,viewStyle);
		}

		#endregion // Methods

        #region MethodsIF

        /// <summary>
        /// Toggling the filter sends the full style, including visibility and color, just like the
        /// other two handlers.
        /// </summary>
        private void cbEnableFilter_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateChannelStyle();
        }


        #endregion MethodsIF

        /// <summary>
        /// The designer text contains a {0} placeholder, which is replaced here by the channel's
        /// location description. After the first call the placeholder is gone, so a second call
        /// would leave the text unchanged.
        /// </summary>
        private void ChannelViewSettingsCtrl_Load(object sender, System.EventArgs e)
        {
            lblLocation.Text = string.Format(lblLocation.Text, DeviceSupport.GetInstance().GetFullLocationDescription(m_Channel));
        }
    }

}

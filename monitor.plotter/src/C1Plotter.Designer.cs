namespace TorreNia.LanveMex.monitor.plotter
{
    partial class C1Plotter
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Image list filled from resources by the designer.
        /// </summary>
        private System.Windows.Forms.ImageList m_imageList;

        private System.Windows.Forms.Panel panel1;
        private TrackerBar trackerBar;
        /// <summary>
        /// Raises the span, view-style and channel-style events that this control handles.
        /// </summary>
        private ChannelCtrl channelControl;
        private ViewStyle m_ViewStyle;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Its initial look comes from the resource property bag. SizeChanged keeps the plot area
        /// filling the panel.
        /// </summary>
        private C1.Win.C1Chart.C1Chart c1Chart1;

        #region Component Designer generated code

        /// <summary> 
        /// Required method to support the designer - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1Plotter));
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.trackerBar = new TrackerBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.channelControl = new ChannelCtrl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.c1Chart1 = new C1.Win.C1Chart.C1Chart();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageList.Images.SetKeyName(0, "");
            this.m_imageList.Images.SetKeyName(1, "");
            this.m_imageList.Images.SetKeyName(2, "");
            this.m_imageList.Images.SetKeyName(3, "");
            this.m_imageList.Images.SetKeyName(4, "");
            this.m_imageList.Images.SetKeyName(5, "");
            this.m_imageList.Images.SetKeyName(6, "");
            this.m_imageList.Images.SetKeyName(7, "");
            this.m_imageList.Images.SetKeyName(8, "");
            this.m_imageList.Images.SetKeyName(9, "");
            this.m_imageList.Images.SetKeyName(10, "");
            this.m_imageList.Images.SetKeyName(11, "");
            this.m_imageList.Images.SetKeyName(12, "");
            this.m_imageList.Images.SetKeyName(13, "");
            // 
            // trackerBar
            // 
            this.trackerBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.trackerBar.Location = new System.Drawing.Point(0, 0);
            this.trackerBar.Max = 0;
            this.trackerBar.Min = 0;
            this.trackerBar.Name = "trackerBar";
            this.trackerBar.Orientation = TrackerBar.BarStyle.Vertical;
            this.trackerBar.Size = new System.Drawing.Size(12, 409);
            this.trackerBar.TabIndex = 28;
            this.trackerBar.Text = "trackerBar";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.channelControl);
            this.panel1.Controls.Add(this.trackerBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(167, 409);
            this.panel1.TabIndex = 27;
            // 
            // channelControl
            // 
            this.channelControl.ChannelsControlsPanelVisible = true;
            this.channelControl.ChannelsViewStyle = TorreNia.LanveMex.monitor.ViewStyle.SmallScreen;
            this.channelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channelControl.Location = new System.Drawing.Point(12, 0);
            this.channelControl.Name = "channelControl";
            this.channelControl.PlotterControlsPanelVisible = true;
            this.channelControl.Size = new System.Drawing.Size(155, 409);
            this.channelControl.Span = 5000;
            this.channelControl.TabIndex = 29;
            this.channelControl.SpanChangedEvent += new TorreNia.LanveMex.monitor.SpanChanged(this.OnSpanChanged);
            this.channelControl.ViewStyleChangedEvent += new TorreNia.LanveMex.monitor.ViewStyleChanged(this.OnViewStyleChanged);
            this.channelControl.ChannelStyleChangedEvent += new TorreNia.LanveMex.monitor.ChannelStyleChanged(this.OnChannelViewStyleChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.c1Chart1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(713, 413);
            this.splitContainer1.SplitterDistance = 538;
            this.splitContainer1.TabIndex = 30;
            // 
            // c1Chart1
            // 
            this.c1Chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Chart1.Location = new System.Drawing.Point(0, 0);
            this.c1Chart1.Name = "c1Chart1";
            this.c1Chart1.PropBag = resources.GetString("c1Chart1.PropBag");
            this.c1Chart1.Size = new System.Drawing.Size(534, 409);
            this.c1Chart1.TabIndex = 0;
            this.c1Chart1.SizeChanged += new System.EventHandler(this.c1Chart1_SizeChanged);
            // 
            // C1Plotter
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "C1Plotter";
            this.Size = new System.Drawing.Size(713, 413);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

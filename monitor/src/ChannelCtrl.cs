/*
 * Side panel for a set of channels, with one tab page per channel holding its view settings, plus
 * a time-scale list and an overlay/adjacent mode choice. User actions come out as three events:
 * per-channel style changes forwarded from each page, view-style changes from the radio buttons,
 * and span changes from the combo box. Span values are milliseconds carried by ScaleItem entries,
 * and the host can hide the tabs or the view controls separately.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.device.hardware;
namespace TorreNia.LanveMex.monitor 
{
    public class ChannelCtrl : System.Windows.Forms.UserControl
    {
		public event ChannelStyleChanged ChannelStyleChangedEvent;
		public event ViewStyleChanged ViewStyleChangedEvent;
		public event SpanChanged SpanChangedEvent;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabControl ChannelsTab;

		/// <summary>
		/// Combo box entry pairing a span in milliseconds with its display text; ToString supplies
		/// the text the combo box shows.
		/// </summary>
		private class ScaleItem
		{
			public int m_time;
			public string m_text = string.Empty;
			public ScaleItem(int time, string text)
			{
				m_text = text;
				m_time = time;
			}

			public override string ToString()
			{
				return m_text;
			}

			/// <summary>
			/// Equality and hash use only m_time, so the Span setter can find an entry with a
			/// throwaway item that has empty text.
			/// </summary>
			public override bool Equals(object obj)
			{
				ScaleItem item = (ScaleItem)obj;
				return (item.m_time == this.m_time);
			}

			public override int GetHashCode()
			{
				return this.m_time;
			}
			
		}

		private System.Windows.Forms.GroupBox groupBoxMode;
		private System.Windows.Forms.RadioButton radioButtonOverlay;
		private System.Windows.Forms.RadioButton radioButtonAdjacent;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Panel ViewControlsPanel;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
	private System.ComponentModel.Container components = null;

	public ChannelCtrl()
	{
	    // This call is required by the Windows Form Designer.
	    InitializeComponent();

	    this.radioButtonAdjacent.Tag = ViewStyle.Adjacent;
	    this.radioButtonOverlay.Tag = ViewStyle.Overlay;
	    // No handlers can be attached yet, so the CheckedChanged and SelectedIndexChanged raised
	    // during construction reach no subscriber.
	    this.radioButtonAdjacent.Checked = true;

		string seconds = " " + strings.seconds;
		string minutes = " " + strings.minutes;
		this.comboBox1.Items.Clear();
		// Spans are in milliseconds, e.g. 60000 is shown as 1 minute; index 2 below is the 5000 ms
		// entry.
		this.comboBox1.Items.AddRange(new object[] {
													   new ScaleItem(         1000,        1+seconds),
													   new ScaleItem(         2000,        2+seconds),
													   new ScaleItem(         5000,        5+seconds),
													   new ScaleItem(        10000,        10+seconds),
													   new ScaleItem(        20000,        20+seconds),
													   new ScaleItem(        60000,        1+minutes),
													   new ScaleItem(       120000,        2+minutes),
													   new ScaleItem(       300000,        5+minutes),
													   new ScaleItem(       600000,        10+minutes)});
		this.comboBox1.SelectedIndex = 2; // by default: 5 seconds
	    

	}

	public bool ChannelsControlsPanelVisible
	{
	    get {return ChannelsTab.Visible;}
	    set {ChannelsTab.Visible = value;}
	}

	/// <summary>
	/// Shows or hides the time-scale and mode controls, as ChannelsControlsPanelVisible does for
	/// the channel tabs.
	/// </summary>
	public bool PlotterControlsPanelVisible
	{
	    get {return ViewControlsPanel.Visible;}
	    set {ViewControlsPanel.Visible = value;}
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
		this.ChannelsTab = new System.Windows.Forms.TabControl();
		this.label1 = new System.Windows.Forms.Label();
		this.radioButtonOverlay = new System.Windows.Forms.RadioButton();
		this.groupBoxMode = new System.Windows.Forms.GroupBox();
		this.radioButtonAdjacent = new System.Windows.Forms.RadioButton();
		this.comboBox1 = new System.Windows.Forms.ComboBox();
		this.ViewControlsPanel = new System.Windows.Forms.Panel();
		this.groupBoxMode.SuspendLayout();
		this.ViewControlsPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// ChannelsTab
		// 
		this.ChannelsTab.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right);
		this.ChannelsTab.Location = new System.Drawing.Point(0, 0);
		this.ChannelsTab.Name = "ChannelsTab";
		this.ChannelsTab.SelectedIndex = 0;
		this.ChannelsTab.Size = new System.Drawing.Size(232, 141);
		this.ChannelsTab.TabIndex = 2;
		// 
		// label1
		// 
		this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		this.label1.Location = new System.Drawing.Point(7, 6);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(63, 32);
		this.label1.TabIndex = 4;
		this.label1.Text = "Масштаб времени";
		// 
		// radioButtonOverlay
		// 
		this.radioButtonOverlay.Location = new System.Drawing.Point(12, 20);
		this.radioButtonOverlay.Name = "radioButtonOverlay";
		this.radioButtonOverlay.Size = new System.Drawing.Size(104, 16);
		this.radioButtonOverlay.TabIndex = 7;
		this.radioButtonOverlay.Text = "Наложение";
		this.radioButtonOverlay.CheckedChanged += new System.EventHandler(this.OnViewStyleChanged);
		// 
		// groupBoxMode
		// 
		this.groupBoxMode.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		this.groupBoxMode.Controls.Add(this.radioButtonOverlay);
		this.groupBoxMode.Controls.Add(this.radioButtonAdjacent);
		this.groupBoxMode.Location = new System.Drawing.Point(7, 35);
		this.groupBoxMode.Name = "groupBoxMode";
		this.groupBoxMode.Size = new System.Drawing.Size(135, 64);
		this.groupBoxMode.TabIndex = 8;
		this.groupBoxMode.TabStop = false;
		this.groupBoxMode.Text = "Режим";
		// 
		// radioButtonAdjacent
		// 
		this.radioButtonAdjacent.Location = new System.Drawing.Point(12, 41);
		this.radioButtonAdjacent.Name = "radioButtonAdjacent";
		this.radioButtonAdjacent.Size = new System.Drawing.Size(104, 16);
		this.radioButtonAdjacent.TabIndex = 7;
		this.radioButtonAdjacent.Text = "Разделение";
		this.radioButtonAdjacent.CheckedChanged += new System.EventHandler(this.OnViewStyleChanged);
		// 
		// comboBox1
		// 
		this.comboBox1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.comboBox1.Location = new System.Drawing.Point(70, 8);
		this.comboBox1.Name = "comboBox1";
		this.comboBox1.Size = new System.Drawing.Size(72, 21);
		this.comboBox1.TabIndex = 9;
		this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);
		// 
		// ViewControlsPanel
		// 
		this.ViewControlsPanel.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right));
		this.ViewControlsPanel.Controls.Add(this.comboBox1);
		this.ViewControlsPanel.Controls.Add(this.groupBoxMode);
		this.ViewControlsPanel.Controls.Add(this.label1);
		this.ViewControlsPanel.Location = new System.Drawing.Point(0, 147);
		this.ViewControlsPanel.Name = "ViewControlsPanel";
		this.ViewControlsPanel.Size = new System.Drawing.Size(232, 106);
		this.ViewControlsPanel.TabIndex = 10;
		// 
		// ChannelCtrl
		// 
		this.Controls.Add(this.ViewControlsPanel);
		this.Controls.Add(this.ChannelsTab);
		this.Name = "ChannelCtrl";
		this.Size = new System.Drawing.Size(232, 253);
		this.groupBoxMode.ResumeLayout(false);
		this.ViewControlsPanel.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion

		/// <summary>
		/// Falls back to Adjacent if neither button is checked; the setter treats every value other
		/// than Adjacent, or its alias SmallScreen, as Overlay.
		/// </summary>
		public ViewStyle ChannelsViewStyle
		{
		    get 
		    {
			if (radioButtonAdjacent.Checked)
			    return ViewStyle.Adjacent;
			if (radioButtonOverlay.Checked)
			    return ViewStyle.Overlay;

			return ViewStyle.Adjacent;
		    }
		    set 
		    {
			if (ViewStyle.Adjacent == value)
			    radioButtonAdjacent.Checked = true;
			else
			    radioButtonOverlay.Checked = true;
		    }
		}

		public int Span
		{
		    get
		    {
				ScaleItem item = (ScaleItem)comboBox1.SelectedItem;
				return item.m_time;
		    }
		    set
		    {
			    // A value matching no entry, e.g. 3000, leaves the selection unchanged; a new
			    // match changes the selection and so raises SpanChangedEvent through
			    // OnValueChanged.
			    ScaleItem item = new ScaleItem(value,string.Empty);
			    if (comboBox1.Items.Contains(item))
				    comboBox1.SelectedItem = item;
		    }
		}

		public void AddChannel(IChannel channel, Color ChannelColor)
		{
		    // Each channel gets its own settings page, and style changes on that page are
		    // re-raised as ChannelStyleChangedEvent.
		    ChannelViewSettingsCtrl viewCtrl = new ChannelViewSettingsCtrl(channel, /*bUseDigitalFilter:*/ true,ChannelColor, true);
		    
			viewCtrl.ChannelStyleChangedEvent += new ChannelStyleChanged(OnChannelViewStyleChanged);

		    // The tab title is the friendly data type name, which gains the channel's location
		    // when its device has more than one channel of that type.
		    TabPage channelPage = new TabPage( monitor.DeviceSupport.GetInstance().GetFriendlyDataTypeName(channel));
		    channelPage.Controls.Add(viewCtrl);
			
		    viewCtrl.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right));
		    viewCtrl.Dock = System.Windows.Forms.DockStyle.Fill;

		    ChannelsTab.TabPages.Add(channelPage);
		}

		public void OnChannelViewStyleChanged(IChannel channel, ChannelViewStyle s)
		{
		    if (ChannelStyleChangedEvent != null)
			ChannelStyleChangedEvent(channel, s);
		}

		/// <summary>
		/// Both radio buttons route here, so one switch can raise ViewStyleChangedEvent more than
		/// once; each call reports the style read back from the buttons, not from the sender.
		/// </summary>
		private void OnViewStyleChanged(object sender, EventArgs e)
		{
		    if (ViewStyleChangedEvent != null)
			    ViewStyleChangedEvent(ChannelsViewStyle);
		}

		private void OnValueChanged(object sender, System.EventArgs e)
		{
			if (SpanChangedEvent != null)
			    SpanChangedEvent(this.Span);
		}

		
	}
}

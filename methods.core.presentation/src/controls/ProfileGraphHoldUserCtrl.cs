/*
 * Hosts a profile chart docked between a title caption on top, a bottom caption and vertical
 * captions on the left and right, and re-exposes their text, font, size and colour as properties.
 * The left and right captions are painted by label_Paint in place of the labels' own text.
 * PaintContent reproduces the same arrangement on any Graphics: it draws the captions at their
 * current bounds, then paints the chart shifted by the visible title height and left caption
 * width. The context menu is rebuilt on every popup from the chart's current profile names, and
 * each name item switches the histogram mode of the profiles with that name. A fixed options item
 * opens a property grid bound to the chart.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	/// <summary>
	/// Profile chart framed by title, left, right and bottom captions, with a context menu to
	/// toggle each profile's histogram mode and open chart options.
	/// </summary>
	public class ProfileGraphHoldUserCtrl : System.Windows.Forms.UserControl, IPersonProfile, IPaintContent
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelLeft;
		private System.Windows.Forms.Label labelRight;
		private System.Windows.Forms.Label labelBottom;
		private ProfileGraph graph;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem miOptions;
		private System.Windows.Forms.MenuItem miSepar;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The graph is added first and the title last; WinForms docks children in reverse order of
		/// addition, so the title and bottom captions span the full width, the side captions fit
		/// between them, and the graph fills what remains. Reordering the Add calls changes this
		/// layout. Only the left and right captions get the label_Paint handler, so the bottom
		/// caption keeps normal horizontal text.
		/// </summary>
		private void InitializeComponent()
		{
			this.graph = new ProfileGraph();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelLeft = new System.Windows.Forms.Label();
			this.labelRight = new System.Windows.Forms.Label();
			this.labelBottom = new System.Windows.Forms.Label();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.miOptions = new System.Windows.Forms.MenuItem();
			this.miSepar = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
			this.SuspendLayout();
			// 
			// graph
			// 
			this.graph.Color1 = System.Drawing.Color.Crimson;
			this.graph.Color2 = System.Drawing.Color.Lime;
			this.graph.ColorBottomAxis = System.Drawing.Color.Lime;
			this.graph.ColorLeftAxis = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(49)), ((System.Byte)(49)));
			this.graph.ColorRightAxis = System.Drawing.Color.Blue;
			this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
			this.graph.Gradient = TorreNia.LanveMex.methods.core.presentation.script.controls.Gradient.None;
			this.graph.IsAxisBottomDrawn = true;
			this.graph.IsAxisLeftDrawn = true;
			this.graph.IsAxisRightDrawn = true;
			this.graph.IsGridDrawnHorz = true;
			this.graph.IsGridDrawnVert = true;
			this.graph.IsGridLight = false;
			this.graph.IsShiftedAxisHorz = false;
			this.graph.IsShiftedAxisVert = true;
			this.graph.IsStringDirectionVertical = true;
			this.graph.IsVerticalDirection = false;
			this.graph.IsZebraDrawnHorz = false;
			this.graph.IsZebraDrawnVert = false;
			this.graph.IsZebraLight = false;
			this.graph.Location = new System.Drawing.Point(32, 32);
			this.graph.MarginBottom = 30;
			this.graph.MarginLeft = 30;
			this.graph.MarginRight = 30;
			this.graph.MarginTop = 30;
			this.graph.Name = "graph";
			this.graph.NamesAxisBottomMajor = null;
			this.graph.NamesAxisBottomMinor = null;
			this.graph.NamesAxisLeftMajor = null;
			this.graph.NamesAxisLeftMinor = null;
			this.graph.NamesAxisRightMajor = null;
			this.graph.NamesAxisRightMinor = null;
			this.graph.NumberHorz = 0;
			this.graph.NumberVert = 0;
			this.graph.Size = new System.Drawing.Size(528, 344);
			this.graph.TabIndex = 0;
			this.graph.Text = "profileGraph1";
			this.graph.ZebraNumberHorz = 2;
			this.graph.ZebraNumberVert = 2;
			// 
			// labelTitle
			// 
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(592, 32);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "Заголовок";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelLeft
			// 
			this.labelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.labelLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelLeft.Location = new System.Drawing.Point(0, 32);
			this.labelLeft.Name = "labelLeft";
			this.labelLeft.Size = new System.Drawing.Size(32, 344);
			this.labelLeft.TabIndex = 2;
			this.labelLeft.Text = "left";
			this.labelLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.label_Paint);
			// 
			// labelRight
			// 
			this.labelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.labelRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelRight.Location = new System.Drawing.Point(560, 32);
			this.labelRight.Name = "labelRight";
			this.labelRight.Size = new System.Drawing.Size(32, 344);
			this.labelRight.TabIndex = 3;
			this.labelRight.Text = "right";
			this.labelRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelRight.Paint += new System.Windows.Forms.PaintEventHandler(this.label_Paint);
			// 
			// labelBottom
			// 
			this.labelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelBottom.Location = new System.Drawing.Point(0, 376);
			this.labelBottom.Name = "labelBottom";
			this.labelBottom.Size = new System.Drawing.Size(592, 32);
			this.labelBottom.TabIndex = 4;
			this.labelBottom.Text = "bottom";
			this.labelBottom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.miOptions,
																						 this.miSepar});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// miOptions
			// 
			this.miOptions.Index = 0;
			this.miOptions.Text = "options";
			this.miOptions.Click += new System.EventHandler(this.miOptions_Click);
			// 
			// miSepar
			// 
			this.miSepar.Index = 1;
			this.miSepar.Text = "-";
			this.miSepar.Visible = false;
			// 
			// ProfileGraphHoldUserCtrl
			// 
			this.ContextMenu = this.contextMenu1;
			this.Controls.Add(this.graph);
			this.Controls.Add(this.labelLeft);
			this.Controls.Add(this.labelRight);
			this.Controls.Add(this.labelBottom);
			this.Controls.Add(this.labelTitle);
			this.Name = "ProfileGraphHoldUserCtrl";
			this.Size = new System.Drawing.Size(592, 408);
			((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Renders the whole control onto an arbitrary Graphics, e.g. for printing, reproducing the
		/// docked layout without relying on the live controls painting themselves.
		/// </summary>
		public void PaintContent(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
			// The captions are drawn at their own Location within this control, and the white fill
			// covers the whole target rectangle first.
			g.FillRectangle(Brushes.White,rect);
			StringFormat fmt=new StringFormat();
			fmt.Alignment=StringAlignment.Center;
			fmt.LineAlignment=StringAlignment.Center;

			// This vertical format is shared by the left and right captions, and both alignments
			// are centred inside each caption's bounds.
			StringFormat fmtVert=new StringFormat(StringFormatFlags.DirectionVertical);
			fmtVert.Alignment=StringAlignment.Center;
			fmtVert.LineAlignment=StringAlignment.Center;

			// x and y start at zero, so a hidden title or left caption adds no offset; for
			// example, a 32 high title and a 32 wide left caption shift the graph by (32,32).
			int x=0, y=0;
			GraphicsState state;
            // Draw comment labels
			if(labelTitle.Visible){
				g.DrawString(labelTitle.Text, labelTitle.Font, new SolidBrush(labelTitle.ForeColor), 
					new Rectangle(labelTitle.Location, new Size(labelTitle.Width, labelTitle.Height)), fmt );
				// The title and left caption offsets move the graph origin so it lands where
				// docking places it on screen.
				y+=labelTitle.Height;
			}
			if(labelLeft.Visible){
				state=g.Save();
				g.TranslateTransform(labelLeft.Left, labelLeft.Top);
				Rectangle lblLeftRect=new Rectangle(Point.Empty, new Size(labelLeft.Width, labelLeft.Height));
				// Shift then flip by -1,-1 rotates the vertical text 180 degrees so the left
				// caption reads bottom to top, matching label_Paint.
				g.TranslateTransform(labelLeft.Width, labelLeft.Height);
				g.ScaleTransform(-1, -1);
				g.DrawString(this.labelLeft.Text, this.labelLeft.Font, new SolidBrush(this.labelLeft.ForeColor), 
					lblLeftRect, fmtVert);
				g.Restore(state);
				x+=labelLeft.Width;
			}
			// The right caption is drawn straight into its bounds, with no flip transform applied.
			if(labelRight.Visible){
				Rectangle lblRightRect=new Rectangle(new Point(labelRight.Left, labelRight.Top), 
					new Size(labelRight.Width, labelRight.Height));
				g.DrawString(this.labelRight.Text, this.labelRight.Font, new SolidBrush(this.labelRight.ForeColor), 
					lblRightRect, fmtVert);
			}
			if(labelBottom.Visible){
				g.DrawString(labelBottom.Text, labelBottom.Font, new SolidBrush(labelBottom.ForeColor), 
					new Rectangle(this.labelBottom.Location, new Size(labelBottom.Width, labelBottom.Height)), fmt);
			}
            // Draw graph
			state=g.Save();
			// Appended so the offset applies after the graph's own Location-based drawing
			// coordinates.
			g.TranslateTransform(x, y, MatrixOrder.Append);
			// The clip rectangle is the graph's on-screen Location and Size, and Draw paints
			// through the caller's Graphics rather than the graph's own window.
			PaintEventArgs ee=new PaintEventArgs(g, new Rectangle(graph.Location, graph.Size));
			graph.Draw(ee);
			g.Restore(state);
		}
		#region Public properties
		/// <summary>
		/// The setter only reassigns the field that PaintContent and the menu handlers read; the
		/// child in Controls is left as it is.
		/// </summary>
		public ProfileGraph Graph
		{
			get {return graph;}
			set {graph=value;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public string LeftText
		{
			set{labelLeft.Text=value;}
			get{return labelLeft.Text;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public bool LeftVisible
		{
			set{labelLeft.Visible=value;}
			get{return labelLeft.Visible;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public Font LeftFont
		{
			set{labelLeft.Font=value;}
			get{return labelLeft.Font;}
		}
		/// <summary>
		/// The float is truncated to whole pixels, so 31.9 becomes 31; because this caption is
		/// docked Left, only its width takes effect.
		/// </summary>
		[System.ComponentModel.Category("Comment labels")]
		public float LeftWidth
		{
			set{labelLeft.Width=(int)value;}
			get{return labelLeft.Width;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public Color LeftForeColor
		{
			set{labelLeft.ForeColor=value;}
			get{return labelLeft.ForeColor;}
		}

		[System.ComponentModel.Category("Comment labels")]
		public string RightText
		{
			set{labelRight.Text=value;}
			get{return labelRight.Text;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public bool RightVisible
		{
			set{labelRight.Visible=value;}
			get{return labelRight.Visible;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public Font RightFont
		{
			set{labelRight.Font=value;}
			get{return labelRight.Font;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public float RightWidth
		{
			set{labelRight.Width=(int)value;}
			get{return labelRight.Width;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public Color RightForeColor
		{
			set{labelRight.ForeColor=value;}
			get{return labelRight.ForeColor;}
		}

		[System.ComponentModel.Category("Comment labels")]
		public string BottomText
		{
			set{labelBottom.Text=value;}
			get{return labelBottom.Text;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public bool BottomVisible
		{
			set{labelBottom.Visible=value;}
			get{return labelBottom.Visible;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public Font BottomFont
		{
			set{labelBottom.Font=value;}
			get{return labelBottom.Font;}
		}
		/// <summary>
		/// Truncated to int like the width setters; because this caption is docked Bottom, only its
		/// height takes effect.
		/// </summary>
		[System.ComponentModel.Category("Comment labels")]
		public float BottomHeight
		{
			set{labelBottom.Height=(int)value;}
			get{return labelBottom.Height;}
		}
		[System.ComponentModel.Category("Comment labels")]
		public Color BottomForeColor
		{
			set{labelBottom.ForeColor=value;}
			get{return labelBottom.ForeColor;}
		}
		#endregion
		public ProfileGraphHoldUserCtrl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
		}
		public ProfileGraphHoldUserCtrl(string title, int x, int y, int width, int height)
		{
			InitializeComponent();
			
			// Unlike the parameterless constructor, this one also applies title, position and
			// size, through the IVisualElement members.
			Title=title;
			this.X=x;
			this.Y=y;
			Width=width;
			Height=height;
		}

		/// <summary>
		/// Paints the left and right captions rotated 180 degrees in vertical direction; the save
		/// and restore keep the transform from leaking into later painting.
		/// </summary>
		private void label_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Senders that are not a Label are ignored.
			Label lbl=sender as Label;
			if(lbl!=null){
				Graphics g=e.Graphics;
				GraphicsState state=g.Save();
				// Paint is raised after the label has drawn its own horizontal text, so clearing
				// to the back colour wipes that text and leaves only the rotated string.
				g.Clear(lbl.BackColor);
				g.TranslateTransform(lbl.Width, lbl.Height);
				g.ScaleTransform(-1, -1);
				StringFormat fmtVert=new StringFormat(StringFormatFlags.DirectionVertical);
				fmtVert.Alignment=StringAlignment.Center;
				fmtVert.LineAlignment=StringAlignment.Center;
				g.DrawString(lbl.Text, lbl.Font, new SolidBrush(lbl.ForeColor), 
					lbl.ClientRectangle, fmtVert);
				g.Restore(state);
			}
		}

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

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			// The separator shows only when there are profile items above it.
			this.miSepar.Visible= (this.graph.Profiles.Count>0);
			// The menu is rebuilt on each popup so it reflects the current profiles; the fixed
			// items are appended again at the end.
			this.contextMenu1.MenuItems.Clear();

			// Collects distinct names in first-seen order before sorting; for example, profiles
			// named B, A, B give the items A and B.
			ArrayList lst=new ArrayList(this.graph.Profiles.Count);

			// Profiles may share a name; each name gets one item, sorted alphabetically.
			foreach(Profile profile in this.graph.Profiles){
				if(!lst.Contains(profile.Name)){
					lst.Add(profile.Name);
				}
			}
			// Array.Sort on strings uses the default culture-aware comparison.
			string[] arNames=(string[])lst.ToArray(typeof(string));
			Array.Sort(arNames);

			foreach(string name in arNames){
				// Every name item shares miName_Click, which finds its profiles by matching the
				// item's Text.
				MenuItem mi=new MenuItem(name, new EventHandler(miName_Click));
				this.contextMenu1.MenuItems.Add(mi);
				// With duplicate names the last matching profile decides the check mark.
				foreach(Profile profile in this.graph.Profiles){
					if(profile.Name==name){
						mi.Checked=profile.IsHistogram;
					}
				}
			}

			// The fixed items are added back after the names, so options always stays last; the
			// separator keeps the visibility that was set before the menu was cleared.
			this.contextMenu1.MenuItems.Add(this.miSepar);
			this.contextMenu1.MenuItems.Add(this.miOptions);
		}

		private void miName_Click(object sender, System.EventArgs e)
		{
			MenuItem mi=sender as MenuItem;
			if(mi!=null){
				// The check mark is flipped first, and that new state is what gets copied onto the
				// profiles.
				mi.Checked=!mi.Checked;
				// Applies the toggled state to every profile with that name, keeping duplicates in
				// step.
				foreach(Profile profile in this.graph.Profiles){
					if(profile.Name==mi.Text){
						profile.IsHistogram=mi.Checked;
					}
				}
			}
			// The graph is redrawn even when the sender is not a MenuItem.
			this.graph.Invalidate();
		}

		private void miOptions_Click(object sender, System.EventArgs e)
		{
			// The property grid edits the graph directly, so changes take effect as they are made,
			// without confirmation.
			Form frm=new Form();
			// ShowDialog blocks until the 360 by 500 window is closed.
			frm.Text="Options";
			frm.Size=new Size(360, 500);
			PropertyGrid pg=new PropertyGrid();
			pg.SelectedObject=this.graph;
			pg.Dock=DockStyle.Fill;
			frm.Controls.Add(pg);
			frm.ShowDialog();
		}
		#region IVisualElement Members

		/// <summary>
		/// Reads and writes the top caption's text directly, so changes appear at once.
		/// </summary>
		public string Title
		{
			get
			{
				return this.labelTitle.Text;
			}
			set
			{
				this.labelTitle.Text=value;
			}
		}

		public Font TitleFont
		{
			get
			{
				return this.labelTitle.Font;
			}
			set
			{
				this.labelTitle.Font=value;
			}
		}

		/// <summary>
		/// The float is truncated to whole pixels when it is assigned to the title label's height.
		/// </summary>
		public float TitleHeight
		{
			get
			{
				return this.labelTitle.Height;
			}
			set
			{
				this.labelTitle.Height=(int)value;
			}
		}

		/// <summary>
		/// Moves only the horizontal position; the current Y is kept.
		/// </summary>
		public float X
		{
			get
			{
				return this.Location.X;
			}
			set
			{
				this.Location=new Point((int)value,this.Location.Y);
			}
		}

		/// <summary>
		/// Moves only the vertical position; the current X is kept.
		/// </summary>
		public float Y
		{
			get
			{
				return this.Location.Y;
			}
			set
			{
				this.Location=new Point(this.Location.X,(int)value);
			}
		}

		/// <summary>
		/// The explicit interface member maps the float width onto the control's integer Width,
		/// truncating the fraction.
		/// </summary>
		float IVisualElement.Width
		{
			get
			{
				return this.Width;
			}
			set
			{
				this.Width=(int)value;
			}
		}

		float IVisualElement.Height
		{
			get
			{
				return this.Height;
			}
			set
			{
				this.Height=(int)value;
			}
		}

		#endregion

		#region IVisualElement Members

		string IVisualElement.Name
		{
			get
			{
				return this.Name;
			}
			// Name assignments through the interface are ignored; the control keeps its own Name.
			set
			{
			}
		}
		#endregion
	}
}

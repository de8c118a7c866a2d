/*
 * A user control that shows terms in a drop-down list, the RTF explanation of the selected term
 * below it, and a title label on top. Callers set Length first, which replaces both arrays, and
 * then set Explanations and Terms. Setting Terms fills the combo with at most length entries.
 * Choosing an item shows the explanation at the same index, and on Load the first item is selected
 * when nothing is selected yet. The float X, Y, Width and Height members are truncated to the
 * control's integer location and size.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	public class DictionaryUserCtrl : System.Windows.Forms.UserControl, ITermDictionary
	{
		public System.Windows.Forms.ComboBox combo;
		private System.Windows.Forms.RichTextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblDummy;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Caps how many terms the Terms setter places in the combo.
		/// </summary>
		int length=1;
		/// <summary>
		/// One-entry starting arrays give the getters and the selection handler something to index
		/// before a caller assigns data.
		/// </summary>
		string[] terms = new string[] {"term"};
		string[] explanations = new string[] {"explanation"};
		#region Initialization
		public DictionaryUserCtrl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		public DictionaryUserCtrl(string title, int x, int y, int width, int height)
		{
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Title = title;
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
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
		#endregion
		
		#region Properties (ITermDictionary interface)
		public int Length
		{
			get { return terms.Length; }
			set 
			{
				// Assigning the current value keeps the existing arrays. A new value replaces both
				// with arrays of that size whose entries are null.
				if (this.length == value) return;
				this.length = value;
				this.terms = new string[value];
				this.explanations = new string[value];
			}
		}

		public string[] Terms
		{
			get { return terms; }
			set
			{
				this.terms = value;
				combo.BeginUpdate();
				combo.Items.Clear();
				// Adds the smaller of the array length and length, so 5 terms with length 3 fill
				// only the first 3 items.
				int nums = System.Math.Min(terms.Length, length);
				for(int i = 0; i < nums; i++)
				{
					combo.Items.Add(terms[i]);
				}
				combo.EndUpdate();
			}
		}

		private void combo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ComboBox box = sender as ComboBox;
			if (box != null)
			{
				int num = box.SelectedIndex;
				// The index is checked against explanations, not terms, so items beyond the
				// explanation array leave the text unchanged. The text is assigned as RTF, and
				// RichTextBox rejects text that is not valid RTF.
				if (num >= 0 && num < explanations.Length)
					textBox1.Rtf = explanations[num];
			}
		}

		public string[] Explanations
		{
			get { return explanations; }
			set { this.explanations = value; }
		}

		public System.Drawing.Font FontTerm
		{
			get { return combo.Font; }
			set { combo.Font = value; }
		}

		public System.Drawing.Font FontExplanation
		{
			get { return textBox1.Font; }
			set { textBox1.Font = value; }
		}

		public string Title
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}
		
		public bool TitleVisible
		{
			set { label1.Visible = value; }
		}

		public System.Drawing.Font TitleFont
		{
			get 
			{
				return label1.Font;
			}
			set 
			{
				// Skips the assignment when an equal font is already set.
				if (label1.Font.Equals(value)) return;
				label1.Font = value;
			}
		}
		
		public float TitleHeight
		{
			get { return label1.Height; }
			// The int cast truncates fractional heights, so 20.9 becomes 20.
			set { label1.Height = (int)value; }
		}

		
		public float X {
			get { return this.Location.X; }
			// Replaces only X and keeps Y, with the float truncated to a whole pixel.
			set { this.Location = new Point((int)value, this.Location.Y); }
		}
		
		public float Y {
			get { return this.Location.Y; }
			set { this.Location = new Point(this.Location.X, (int)value); }
		}
		#endregion
		
		#region Not used properties
		/// <summary>
		/// These explicit interface members convert between the interface's float values and the
		/// control's integer size.
		/// </summary>
		float IVisualElement.Width {
			get { return this.Width;}
			set { this.Width = (int)value; }
		}
		
		float IVisualElement.Height {
			get { return this.Height; }
			set { this.Height = (int)value; }
		}
		string IVisualElement.Name {
			get { return this.Name; }
			// The setter ignores the value, so the interface cannot rename the control.
			set {}
		}
		#endregion
			
		private void DictionaryUserCtrl_Load(object sender, System.EventArgs e)
		{
			// Selects the first term when the combo has items but no selection. This also raises
			// the selection handler, which fills the explanation box.
			if ( 0 < combo.Items.Count && -1 == combo.SelectedIndex)
			{
				combo.SelectedIndex = 0;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.combo = new System.Windows.Forms.ComboBox();
			this.textBox1 = new System.Windows.Forms.RichTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblDummy = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// combo
			// 
			this.combo.Dock = System.Windows.Forms.DockStyle.Top;
			this.combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.combo.Location = new System.Drawing.Point(0, 32);
			this.combo.Name = "combo";
			this.combo.Size = new System.Drawing.Size(338, 21);
			this.combo.TabIndex = 0;
			this.combo.SelectedIndexChanged += new System.EventHandler(this.combo_SelectedIndexChanged);
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Location = new System.Drawing.Point(0, 53);
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(338, 219);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "";
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(338, 32);
			this.label1.TabIndex = 2;
			this.label1.Text = "Title";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDummy
			// 
			this.lblDummy.Dock = System.Windows.Forms.DockStyle.Right;
			this.lblDummy.Location = new System.Drawing.Point(338, 0);
			this.lblDummy.Name = "lblDummy";
			this.lblDummy.Size = new System.Drawing.Size(6, 272);
			this.lblDummy.TabIndex = 3;
			// 
			// DictionaryUserCtrl
			// 
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.combo);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblDummy);
			this.Name = "DictionaryUserCtrl";
			this.Size = new System.Drawing.Size(344, 272);
			this.Load += new System.EventHandler(this.DictionaryUserCtrl_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}

/*
 * Text filter dialog: an existing string filter's mask fills the text box, and the box's text
 * becomes the new mask.
 */
using System.Windows.Forms;
using System.Resources;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	internal class DbGridStringFilterForm : DbGridFilterBaseForm
	{
		private System.Windows.Forms.Label m_labelCaption;
		private System.Windows.Forms.TextBox textBox_Filter;
		public DbGridStringFilterForm()
		{
			InitializeComponent();
		}
		public override void SetFilter(IDbGridFilter filter)
		{
			// Any filter other than a StringColumnDbGridFilter makes this cast throw.
			StringColumnDbGridFilter stringFilter = (StringColumnDbGridFilter)filter;
			if (filter!=null && stringFilter.TextMask != null)
			{				
				textBox_Filter.Text = stringFilter.TextMask;				
			}
			textBox_Filter.Select();
		}

		public override IDbGridFilter GetFilter()
		{			
			return new StringColumnDbGridFilter(textBox_Filter.Text);
		}

		private void InitializeComponent()
		{
			ResourceManager res = new ResourceManager(typeof(DbGridStringFilterForm));
			this.m_labelCaption = new System.Windows.Forms.Label();
			this.textBox_Filter = new System.Windows.Forms.TextBox();
			this.SuspendLayout();

			this.buttonOK.Location = ((System.Drawing.Point)(res.GetObject("buttonOK.Location")));
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = ((System.Drawing.Size)(res.GetObject("buttonOK.Size")));
			this.buttonOK.TabIndex = ((int)(res.GetObject("buttonOK.TabIndex")));

			this.buttonReset.Location = ((System.Drawing.Point)(res.GetObject("buttonReset.Location")));
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = ((System.Drawing.Size)(res.GetObject("buttonReset.Size")));
			this.buttonReset.Click+=new System.EventHandler(buttonReset_Click);

			this.buttonCancel.Location = ((System.Drawing.Point)(res.GetObject("buttonCancel.Location")));
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = ((System.Drawing.Size)(res.GetObject("buttonCancel.Size")));
			
			this.m_labelCaption.AccessibleDescription = ((string)(res.GetObject("m_labelCaption.AccessibleDescription")));
			this.m_labelCaption.AccessibleName = ((string)(res.GetObject("m_labelCaption.AccessibleName")));
			this.m_labelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(res.GetObject("m_labelCaption.Anchor")));
			this.m_labelCaption.AutoSize = ((bool)(res.GetObject("m_labelCaption.AutoSize")));
			this.m_labelCaption.Dock = ((System.Windows.Forms.DockStyle)(res.GetObject("m_labelCaption.Dock")));
			this.m_labelCaption.Enabled = ((bool)(res.GetObject("m_labelCaption.Enabled")));
			this.m_labelCaption.Font = ((System.Drawing.Font)(res.GetObject("m_labelCaption.Font")));
			this.m_labelCaption.Image = ((System.Drawing.Image)(res.GetObject("m_labelCaption.Image")));
			this.m_labelCaption.ImageAlign = ((System.Drawing.ContentAlignment)(res.GetObject("m_labelCaption.ImageAlign")));
			this.m_labelCaption.ImageIndex = ((int)(res.GetObject("m_labelCaption.ImageIndex")));
			this.m_labelCaption.ImeMode = ((System.Windows.Forms.ImeMode)(res.GetObject("m_labelCaption.ImeMode")));
			this.m_labelCaption.Location = ((System.Drawing.Point)(res.GetObject("m_labelCaption.Location")));
			this.m_labelCaption.Name = "m_labelCaption";
			this.m_labelCaption.RightToLeft = ((System.Windows.Forms.RightToLeft)(res.GetObject("m_labelCaption.RightToLeft")));
			this.m_labelCaption.Size = ((System.Drawing.Size)(res.GetObject("m_labelCaption.Size")));
			this.m_labelCaption.TabIndex = ((int)(res.GetObject("m_labelCaption.TabIndex")));
			this.m_labelCaption.Text = res.GetString("m_labelCaption.Text");
			this.m_labelCaption.TextAlign = ((System.Drawing.ContentAlignment)(res.GetObject("m_labelCaption.TextAlign")));
			this.m_labelCaption.Visible = ((bool)(res.GetObject("m_labelCaption.Visible")));

			this.textBox_Filter.AccessibleDescription = ((string)(res.GetObject("textBox_Filter.AccessibleDescription")));
			this.textBox_Filter.AccessibleName = ((string)(res.GetObject("textBox_Filter.AccessibleName")));
			this.textBox_Filter.Anchor = ((System.Windows.Forms.AnchorStyles)(res.GetObject("textBox_Filter.Anchor")));
			this.textBox_Filter.AutoSize = ((bool)(res.GetObject("textBox_Filter.AutoSize")));
			this.textBox_Filter.BackgroundImage = ((System.Drawing.Image)(res.GetObject("textBox_Filter.BackgroundImage")));
			this.textBox_Filter.Dock = ((System.Windows.Forms.DockStyle)(res.GetObject("textBox_Filter.Dock")));
			this.textBox_Filter.Enabled = ((bool)(res.GetObject("textBox_Filter.Enabled")));
			this.textBox_Filter.Font = ((System.Drawing.Font)(res.GetObject("textBox_Filter.Font")));
			this.textBox_Filter.ImeMode = ((System.Windows.Forms.ImeMode)(res.GetObject("textBox_Filter.ImeMode")));
			this.textBox_Filter.Location = ((System.Drawing.Point)(res.GetObject("textBox_Filter.Location")));
			this.textBox_Filter.MaxLength = ((int)(res.GetObject("textBox_Filter.MaxLength")));
			this.textBox_Filter.Multiline = ((bool)(res.GetObject("textBox_Filter.Multiline")));
			this.textBox_Filter.Name = "textBox_Filter";
			this.textBox_Filter.PasswordChar = ((char)(res.GetObject("textBox_Filter.PasswordChar")));
			this.textBox_Filter.RightToLeft = ((System.Windows.Forms.RightToLeft)(res.GetObject("textBox_Filter.RightToLeft")));
			this.textBox_Filter.ScrollBars = ((System.Windows.Forms.ScrollBars)(res.GetObject("textBox_Filter.ScrollBars")));
			this.textBox_Filter.Size = ((System.Drawing.Size)(res.GetObject("textBox_Filter.Size")));
			this.textBox_Filter.TabIndex = ((int)(res.GetObject("textBox_Filter.TabIndex")));
			this.textBox_Filter.Text = res.GetString("textBox_Filter.Text");
			this.textBox_Filter.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(res.GetObject("textBox_Filter.TextAlign")));
			this.textBox_Filter.Visible = ((bool)(res.GetObject("textBox_Filter.Visible")));
			this.textBox_Filter.WordWrap = ((bool)(res.GetObject("textBox_Filter.WordWrap")));
			this.AccessibleDescription = ((string)(res.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(res.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(res.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(res.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(res.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(res.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(res.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(res.GetObject("$this.ClientSize")));
			this.Controls.Add(this.textBox_Filter);
			this.Controls.Add(this.m_labelCaption);
			this.Enabled = ((bool)(res.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(res.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(res.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(res.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(res.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(res.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(res.GetObject("$this.MinimumSize")));
			this.Name = "DbGridStringFilterForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(res.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(res.GetObject("$this.StartPosition")));
			this.Text = res.GetString("$this.Text");
			this.Controls.SetChildIndex(this.buttonReset, 0);
			this.Controls.SetChildIndex(this.m_labelCaption, 0);
			this.Controls.SetChildIndex(this.textBox_Filter, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.ResumeLayout(false);

		}

		private void buttonReset_Click(object sender, System.EventArgs e)
		{
			// Cleared first so that a later GetFilter returns an empty mask.
			textBox_Filter.Text=null;			
			Close();
		}


	}
}

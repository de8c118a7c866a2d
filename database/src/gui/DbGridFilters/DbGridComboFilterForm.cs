/*
 * Filter dialog for a grid column shown as a combo box. It offers the same choices as the grid's
 * combo and preselects the value from an existing filter. The chosen value becomes a string mask
 * or an equality filter, depending on the column's data type.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using TorreNia.LanveMex.common.gui.controls;
using System.Data;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	internal class DbGridComboFilterForm : DbGridFilterBaseForm
	{		
		private System.Windows.Forms.ComboBox comboBoxValue;
		private System.Windows.Forms.Label m_labelCaption;
		DataColumn m_Column = null;

		public DbGridComboFilterForm(DataGridComboBoxColumn source, DataColumn column)
		{
			InitializeComponent();
			m_Column = column;
			// Without a source combo the list stays empty. Sharing its data source, display and
			// value members keeps the offered values equal to the grid's.
			if (source != null)
			{
				ComboBox cBox = source.ComboBox;
				if (cBox != null)
				{
					comboBoxValue.DataSource = cBox.DataSource;
					comboBoxValue.DisplayMember = cBox.DisplayMember;
					comboBoxValue.ValueMember = cBox.ValueMember;
				}
			}
		}
		private DbGridComboFilterForm()
		{
			InitializeComponent();
		}

		public override void SetFilter(IDbGridFilter filter)
		{
			object val = null;
			if (filter is StringColumnDbGridFilter)
			{
				val = ((StringColumnDbGridFilter)filter).TextMask;
			}
			else if (filter is ObjectColumnDbGridFilter)
			{
				val = ((ObjectColumnDbGridFilter)filter).m_Value;
			}

			
			if (val==null)
				return;

			// Errors from setting the selection are swallowed, so focus still moves to the combo
			// below.
			try
			{
				comboBoxValue.SelectedValue = val;				
			}
			catch (Exception)
			{				
			}
			
			comboBoxValue.Select();
		}

		public override IDbGridFilter GetFilter()
		{
			if (m_Column == null)
				return null;
			
			Type t = m_Column.DataType;

			// A string column with nothing selected gets the NULL_VALUE mask. An Int32 column
			// yields an "=" filter, while a decimal column, not being primitive, yields null.
			if (typeof(String) == t)
			{
				return new StringColumnDbGridFilter(comboBoxValue.SelectedValue != null ? comboBoxValue.SelectedValue.ToString() : DbGridFilter.NULL_VALUE);
			}
			else if (t.IsPrimitive && !(t.Equals(typeof(TimeSpan)) || t.Equals(typeof(DateTime))))
			{
				return new ObjectColumnDbGridFilter("=", comboBoxValue.SelectedValue);
			}
			return null;

		}

		private void buttonReset_Click(object sender, System.EventArgs e)
		{			
			Close();
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager res = new ResourceManager(typeof(DbGridComboFilterForm));
			this.m_labelCaption = new System.Windows.Forms.Label();
			this.comboBoxValue = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();

			this.buttonOK.Location = ((System.Drawing.Point)(res.GetObject("buttonOK.Location")));
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = ((int)(res.GetObject("buttonOK.TabIndex")));
			this.buttonReset.Location = ((System.Drawing.Point)(res.GetObject("buttonReset.Location")));
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			this.buttonCancel.Location = ((System.Drawing.Point)(res.GetObject("buttonCancel.Location")));
			this.buttonCancel.Name = "buttonCancel";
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
			this.comboBoxValue.AccessibleDescription = ((string)(res.GetObject("comboBoxValue.AccessibleDescription")));
			this.comboBoxValue.AccessibleName = ((string)(res.GetObject("comboBoxValue.AccessibleName")));
			this.comboBoxValue.Anchor = ((System.Windows.Forms.AnchorStyles)(res.GetObject("comboBoxValue.Anchor")));
			this.comboBoxValue.BackgroundImage = ((System.Drawing.Image)(res.GetObject("comboBoxValue.BackgroundImage")));
			this.comboBoxValue.Dock = ((System.Windows.Forms.DockStyle)(res.GetObject("comboBoxValue.Dock")));
			this.comboBoxValue.Enabled = ((bool)(res.GetObject("comboBoxValue.Enabled")));
			this.comboBoxValue.Font = ((System.Drawing.Font)(res.GetObject("comboBoxValue.Font")));
			this.comboBoxValue.ImeMode = ((System.Windows.Forms.ImeMode)(res.GetObject("comboBoxValue.ImeMode")));
			this.comboBoxValue.IntegralHeight = ((bool)(res.GetObject("comboBoxValue.IntegralHeight")));
			this.comboBoxValue.ItemHeight = ((int)(res.GetObject("comboBoxValue.ItemHeight")));
			this.comboBoxValue.Location = ((System.Drawing.Point)(res.GetObject("comboBoxValue.Location")));
			this.comboBoxValue.MaxDropDownItems = ((int)(res.GetObject("comboBoxValue.MaxDropDownItems")));
			this.comboBoxValue.MaxLength = ((int)(res.GetObject("comboBoxValue.MaxLength")));
			this.comboBoxValue.Name = "comboBoxValue";
			this.comboBoxValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(res.GetObject("comboBoxValue.RightToLeft")));
			this.comboBoxValue.Size = ((System.Drawing.Size)(res.GetObject("comboBoxValue.Size")));
			this.comboBoxValue.TabIndex = ((int)(res.GetObject("comboBoxValue.TabIndex")));
			this.comboBoxValue.Text = res.GetString("comboBoxValue.Text");
			this.comboBoxValue.Visible = ((bool)(res.GetObject("comboBoxValue.Visible")));
			this.AccessibleDescription = ((string)(res.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(res.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(res.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(res.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(res.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(res.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(res.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(res.GetObject("$this.ClientSize")));
			this.Controls.Add(this.comboBoxValue);
			this.Controls.Add(this.m_labelCaption);
			this.Enabled = ((bool)(res.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(res.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(res.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(res.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(res.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(res.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(res.GetObject("$this.MinimumSize")));
			this.Name = "DbGridComboFilterForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(res.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(res.GetObject("$this.StartPosition")));
			this.Text = res.GetString("$this.Text");
			this.Controls.SetChildIndex(this.buttonReset, 0);
			this.Controls.SetChildIndex(this.m_labelCaption, 0);
			this.Controls.SetChildIndex(this.comboBoxValue, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.ResumeLayout(false);

		}
	}
}

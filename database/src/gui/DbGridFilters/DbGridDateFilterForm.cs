/*
 * A dialog that builds a date filter on a grid column. SetFilter loads the operation and one or
 * two dates of an ObjectColumnDbGridFilter into the controls, and GetFilter builds a new filter
 * from them. Dates pass through the connector both ways: GetDateFromSQLString parses SQL text on
 * load, GetDateAsSQLString produces it on save, and the pickers display dd.MM.yyyy. The second
 * date is enabled only for operations after index 5 in the combo box.
 */
using TorreNia.LanveMex.common.gui.controls;
using System;

using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	/// <summary>
	/// Summary description for DbGridDateFilterForm.
	/// </summary>
	internal class DbGridDateFilterForm : DbGridFilterBaseForm
	{
		private System.Windows.Forms.Label m_labelCaption;
		private NullableDateTimePicker dateValue;
		private System.Windows.Forms.ComboBox comboBoxOperations;
		private NullableDateTimePicker dateValue2;
		private System.Windows.Forms.Label m_labelCaption2;

		/// <summary>
		/// This must be non-null before SetFilter or GetFilter parses or formats a date, yet the
		/// designer constructor passes null.
		/// </summary>
		private IDatabaseConnector DatabaseConnector;

		string pickerDateFormat = "dd.MM.yyyy";
		
		public DbGridDateFilterForm( IDatabaseConnector connector )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			DatabaseConnector = connector;
			init();
		}
		private DbGridDateFilterForm():this( null )  /// for designer
		{

		}

		protected void init()
		{
			comboBoxOperations.SelectedIndex = 0;

			// Each picker gets the display format and a minimum date 130 years back, and its text
			// is cleared so it starts blank; GetFilter reads a blank picker as no filter.
			foreach( NullableDateTimePicker picker in new NullableDateTimePicker[]{ dateValue, dateValue2 } )
			{
				picker.CustomFormat = pickerDateFormat;
				picker.FormatEx = NullableDateTimePicker.dtpCustomExtensions.DateTime | NullableDateTimePicker.dtpCustomExtensions.yroNoCentury;
				picker.MinDate = DateTime.Now.AddYears( -130 );
				picker.Value = DateTime.Now;
				picker.Text = String.Empty;
			}
		}

		public override void SetFilter(IDbGridFilter filter)
		{
			if( filter is ObjectColumnDbGridFilter )
			{
				ObjectColumnDbGridFilter f = (ObjectColumnDbGridFilter)filter;
				setValue( dateValue, f.m_Value );
				setValue( dateValue2, f.m_Value2 );
				
				string operation = f.operation;
				// A null or empty operation keeps the current selection, which init set to index
				// 0.
				if( operation != null && operation.Length > 0 )
					comboBoxOperations.SelectedItem = operation;
			}
			
			dateValue.Select();
		}

		private void setValue( NullableDateTimePicker picker, object val )
		{
			if( val == null )
				return;

			string text = val.ToString();
			if( text.Length == 0 )
				return;

			// One matching pair of single or double quotes is stripped before parsing, so 'x'
			// becomes x.
			if( text.StartsWith("'") && text.EndsWith("'") || 
				text.StartsWith("\"") && text.EndsWith("\"") )
				text = text.Substring(1, text.Length-2 );
				
			DateTime dt = DatabaseConnector.GetDateFromSQLString( text );
			picker.Text = dt.ToString( pickerDateFormat );
		}

		public override IDbGridFilter GetFilter()
		{
			// A blank first date means no filter at all, even when the second date is filled in.
			if( dateValue.Text == null || dateValue.Text.Length == 0 )
				return null;

			object operation = comboBoxOperations.SelectedItem;
			string date = DatabaseConnector.GetDateAsSQLString( dateValue.Value );
			string date2 = null;
			if( dateValue2.Text != null && dateValue2.Text.Length != 0 )
				date2 = DatabaseConnector.GetDateAsSQLString( dateValue2.Value );
			
			// With no operation selected the operator falls back to "=", and date2 stays null when
			// the second picker is blank.
			return new ObjectColumnDbGridFilter( operation != null ? operation.ToString() : "=", date, date2 );
		}

		/// <summary>
		/// Clearing both dates before closing makes a later GetFilter return null.
		/// </summary>
		private void buttonReset_Click(object sender, System.EventArgs e)
		{
			dateValue.Text = String.Empty;
			dateValue2.Text = String.Empty;
			Close();
		}

		private void comboBoxOperations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Of the eight combo items, only indexes 6 and 7 enable the second date; indexes 0 to
			// 5 use one date.
			bool enabled = comboBoxOperations.SelectedIndex > 5;
			dateValue2.Enabled = enabled;
			m_labelCaption2.Enabled = enabled;
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbGridDateFilterForm));
			this.m_labelCaption = new System.Windows.Forms.Label();
			this.comboBoxOperations = new System.Windows.Forms.ComboBox();
			this.dateValue = new TorreNia.LanveMex.common.gui.controls.NullableDateTimePicker();
			this.dateValue2 = new TorreNia.LanveMex.common.gui.controls.NullableDateTimePicker();
			this.m_labelCaption2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = ((System.Drawing.Point)(resources.GetObject("buttonOK.Location")));
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = ((System.Drawing.Size)(resources.GetObject("buttonOK.Size")));
			// 
			// buttonReset
			// 
			this.buttonReset.Location = ((System.Drawing.Point)(resources.GetObject("buttonReset.Location")));
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = ((System.Drawing.Size)(resources.GetObject("buttonReset.Size")));
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
			// 
			// m_labelCaption
			// 
			this.m_labelCaption.AccessibleDescription = resources.GetString("m_labelCaption.AccessibleDescription");
			this.m_labelCaption.AccessibleName = resources.GetString("m_labelCaption.AccessibleName");
			this.m_labelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_labelCaption.Anchor")));
			this.m_labelCaption.AutoSize = ((bool)(resources.GetObject("m_labelCaption.AutoSize")));
			this.m_labelCaption.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_labelCaption.Dock")));
			this.m_labelCaption.Enabled = ((bool)(resources.GetObject("m_labelCaption.Enabled")));
			this.m_labelCaption.Font = ((System.Drawing.Font)(resources.GetObject("m_labelCaption.Font")));
			this.m_labelCaption.Image = ((System.Drawing.Image)(resources.GetObject("m_labelCaption.Image")));
			this.m_labelCaption.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelCaption.ImageAlign")));
			this.m_labelCaption.ImageIndex = ((int)(resources.GetObject("m_labelCaption.ImageIndex")));
			this.m_labelCaption.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_labelCaption.ImeMode")));
			this.m_labelCaption.Location = ((System.Drawing.Point)(resources.GetObject("m_labelCaption.Location")));
			this.m_labelCaption.Name = "m_labelCaption";
			this.m_labelCaption.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_labelCaption.RightToLeft")));
			this.m_labelCaption.Size = ((System.Drawing.Size)(resources.GetObject("m_labelCaption.Size")));
			this.m_labelCaption.TabIndex = ((int)(resources.GetObject("m_labelCaption.TabIndex")));
			this.m_labelCaption.Text = resources.GetString("m_labelCaption.Text");
			this.m_labelCaption.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelCaption.TextAlign")));
			this.m_labelCaption.Visible = ((bool)(resources.GetObject("m_labelCaption.Visible")));
			// 
			// comboBoxOperations
			// 
			this.comboBoxOperations.AccessibleDescription = resources.GetString("comboBoxOperations.AccessibleDescription");
			this.comboBoxOperations.AccessibleName = resources.GetString("comboBoxOperations.AccessibleName");
			this.comboBoxOperations.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxOperations.Anchor")));
			this.comboBoxOperations.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxOperations.BackgroundImage")));
			this.comboBoxOperations.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxOperations.Dock")));
			this.comboBoxOperations.Enabled = ((bool)(resources.GetObject("comboBoxOperations.Enabled")));
			this.comboBoxOperations.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxOperations.Font")));
			this.comboBoxOperations.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxOperations.ImeMode")));
			this.comboBoxOperations.IntegralHeight = ((bool)(resources.GetObject("comboBoxOperations.IntegralHeight")));
			this.comboBoxOperations.ItemHeight = ((int)(resources.GetObject("comboBoxOperations.ItemHeight")));
			this.comboBoxOperations.Items.AddRange(new object[] {
                                        resources.GetString("comboBoxOperations.Items"),
                                        resources.GetString("comboBoxOperations.Items1"),
                                        resources.GetString("comboBoxOperations.Items2"),
                                        resources.GetString("comboBoxOperations.Items3"),
                                        resources.GetString("comboBoxOperations.Items4"),
                                        resources.GetString("comboBoxOperations.Items5"),
                                        resources.GetString("comboBoxOperations.Items6"),
                                        resources.GetString("comboBoxOperations.Items7")});
			this.comboBoxOperations.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxOperations.Location")));
			this.comboBoxOperations.MaxDropDownItems = ((int)(resources.GetObject("comboBoxOperations.MaxDropDownItems")));
			this.comboBoxOperations.MaxLength = ((int)(resources.GetObject("comboBoxOperations.MaxLength")));
			this.comboBoxOperations.Name = "comboBoxOperations";
			this.comboBoxOperations.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxOperations.RightToLeft")));
			this.comboBoxOperations.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxOperations.Size")));
			this.comboBoxOperations.TabIndex = ((int)(resources.GetObject("comboBoxOperations.TabIndex")));
			this.comboBoxOperations.Text = resources.GetString("comboBoxOperations.Text");
			this.comboBoxOperations.Visible = ((bool)(resources.GetObject("comboBoxOperations.Visible")));
			this.comboBoxOperations.SelectedIndexChanged += new System.EventHandler(this.comboBoxOperations_SelectedIndexChanged);
			// 
			// dateValue
			// 
			this.dateValue.AccessibleDescription = resources.GetString("dateValue.AccessibleDescription");
			this.dateValue.AccessibleName = resources.GetString("dateValue.AccessibleName");
			this.dateValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dateValue.Anchor")));
			this.dateValue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dateValue.BackgroundImage")));
			this.dateValue.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dateValue.CalendarFont")));
			this.dateValue.CustomFormat = "yyyy-MM-dd";
			this.dateValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dateValue.Dock")));
			this.dateValue.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dateValue.DropDownAlign")));
			this.dateValue.Enabled = ((bool)(resources.GetObject("dateValue.Enabled")));
			this.dateValue.Font = ((System.Drawing.Font)(resources.GetObject("dateValue.Font")));
			this.dateValue.FormatEx = TorreNia.LanveMex.common.gui.controls.NullableDateTimePicker.dtpCustomExtensions.None;
			this.dateValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dateValue.ImeMode")));
			this.dateValue.LinkedTo = null;
			this.dateValue.Location = ((System.Drawing.Point)(resources.GetObject("dateValue.Location")));
			this.dateValue.Name = "dateValue";
			this.dateValue.ReadOnly = false;
			this.dateValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dateValue.RightToLeft")));
			this.dateValue.ShowButtons = true;
			this.dateValue.Size = ((System.Drawing.Size)(resources.GetObject("dateValue.Size")));
			this.dateValue.TabIndex = ((int)(resources.GetObject("dateValue.TabIndex")));
			this.dateValue.Value = new System.DateTime(1753, 1, 2, 0, 0, 0, 0);
			this.dateValue.Visible = ((bool)(resources.GetObject("dateValue.Visible")));
			// 
			// dateValue2
			// 
			this.dateValue2.AccessibleDescription = resources.GetString("dateValue2.AccessibleDescription");
			this.dateValue2.AccessibleName = resources.GetString("dateValue2.AccessibleName");
			this.dateValue2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dateValue2.Anchor")));
			this.dateValue2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dateValue2.BackgroundImage")));
			this.dateValue2.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dateValue2.CalendarFont")));
			this.dateValue2.CustomFormat = "yyyy-MM-dd";
			this.dateValue2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dateValue2.Dock")));
			this.dateValue2.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dateValue2.DropDownAlign")));
			this.dateValue2.Enabled = ((bool)(resources.GetObject("dateValue2.Enabled")));
			this.dateValue2.Font = ((System.Drawing.Font)(resources.GetObject("dateValue2.Font")));
			this.dateValue2.FormatEx = TorreNia.LanveMex.common.gui.controls.NullableDateTimePicker.dtpCustomExtensions.None;
			this.dateValue2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dateValue2.ImeMode")));
			this.dateValue2.LinkedTo = null;
			this.dateValue2.Location = ((System.Drawing.Point)(resources.GetObject("dateValue2.Location")));
			this.dateValue2.Name = "dateValue2";
			this.dateValue2.ReadOnly = false;
			this.dateValue2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dateValue2.RightToLeft")));
			this.dateValue2.ShowButtons = true;
			this.dateValue2.Size = ((System.Drawing.Size)(resources.GetObject("dateValue2.Size")));
			this.dateValue2.TabIndex = ((int)(resources.GetObject("dateValue2.TabIndex")));
			this.dateValue2.Value = new System.DateTime(1753, 1, 2, 0, 0, 0, 0);
			this.dateValue2.Visible = ((bool)(resources.GetObject("dateValue2.Visible")));
			// 
			// m_labelCaption2
			// 
			this.m_labelCaption2.AccessibleDescription = resources.GetString("m_labelCaption2.AccessibleDescription");
			this.m_labelCaption2.AccessibleName = resources.GetString("m_labelCaption2.AccessibleName");
			this.m_labelCaption2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_labelCaption2.Anchor")));
			this.m_labelCaption2.AutoSize = ((bool)(resources.GetObject("m_labelCaption2.AutoSize")));
			this.m_labelCaption2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_labelCaption2.Dock")));
			this.m_labelCaption2.Enabled = ((bool)(resources.GetObject("m_labelCaption2.Enabled")));
			this.m_labelCaption2.Font = ((System.Drawing.Font)(resources.GetObject("m_labelCaption2.Font")));
			this.m_labelCaption2.Image = ((System.Drawing.Image)(resources.GetObject("m_labelCaption2.Image")));
			this.m_labelCaption2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelCaption2.ImageAlign")));
			this.m_labelCaption2.ImageIndex = ((int)(resources.GetObject("m_labelCaption2.ImageIndex")));
			this.m_labelCaption2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_labelCaption2.ImeMode")));
			this.m_labelCaption2.Location = ((System.Drawing.Point)(resources.GetObject("m_labelCaption2.Location")));
			this.m_labelCaption2.Name = "m_labelCaption2";
			this.m_labelCaption2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_labelCaption2.RightToLeft")));
			this.m_labelCaption2.Size = ((System.Drawing.Size)(resources.GetObject("m_labelCaption2.Size")));
			this.m_labelCaption2.TabIndex = ((int)(resources.GetObject("m_labelCaption2.TabIndex")));
			this.m_labelCaption2.Text = resources.GetString("m_labelCaption2.Text");
			this.m_labelCaption2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelCaption2.TextAlign")));
			this.m_labelCaption2.Visible = ((bool)(resources.GetObject("m_labelCaption2.Visible")));
			// 
			// DbGridDateFilterForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.dateValue2);
			this.Controls.Add(this.m_labelCaption2);
			this.Controls.Add(this.dateValue);
			this.Controls.Add(this.comboBoxOperations);
			this.Controls.Add(this.m_labelCaption);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "DbGridDateFilterForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Controls.SetChildIndex(this.buttonReset, 0);
			this.Controls.SetChildIndex(this.m_labelCaption, 0);
			this.Controls.SetChildIndex(this.comboBoxOperations, 0);
			this.Controls.SetChildIndex(this.dateValue, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.m_labelCaption2, 0);
			this.Controls.SetChildIndex(this.dateValue2, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

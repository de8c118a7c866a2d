/*
 * Builds and reads back a numeric column filter. SetFilter shows a stored value, kept in invariant
 * form, in the user's culture, and GetFilter parses the user's text and stores it invariantly with
 * the round-trip format. CanAccept runs GetFilter only to see whether it throws, and turns a
 * format or overflow error into a message.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	/// <summary>
	/// Filter of a numeric column: an operation and a number typed in the user's culture. OK is
	/// refused with a message while the text is not a number.
	/// </summary>
	internal class DbGridNumberFilterForm : DbGridFilterBaseForm
	{
		private Label m_labelCaption;
		private ComboBox comboBoxOperations;
		private TextBox textBoxValue;

		public DbGridNumberFilterForm()
		{
			InitializeComponent();
			comboBoxOperations.SelectedIndex = 0;
		}

		public override void SetFilter(IDbGridFilter filter)
		{
			ObjectColumnDbGridFilter f = filter as ObjectColumnDbGridFilter;
			if (f != null && f.m_Value != null)
			{
				comboBoxOperations.SelectedItem = f.operation;
				double value;
				// For example, a stored "1.5" is shown as "1,5" under a culture with a decimal
				// comma; a value that does not parse is shown as it is.
				textBoxValue.Text = double.TryParse(f.m_Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
					? value.ToString(CultureInfo.CurrentCulture) : f.m_Value.ToString();
			}
			textBoxValue.Select();
		}

		/// <summary>
		/// The number goes into the condition in invariant form (a dot for decimals).
		/// </summary>
		public override IDbGridFilter GetFilter()
		{
			// A blank box means no filter, so OK then removes the column's filter.
			if (textBoxValue.Text.Trim().Length == 0)
				return null;
			double value = double.Parse(textBoxValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture);
			return new ObjectColumnDbGridFilter(comboBoxOperations.SelectedItem.ToString(), value.ToString("R", CultureInfo.InvariantCulture));
		}

		protected override bool CanAccept()
		{
			string message = null;
			try
			{
				GetFilter();
			}
			catch (FormatException)
			{
				message = strings_base.DbForm_Message_InvalidNumberFormat;
			}
			catch (OverflowException)
			{
				message = strings_base.DbForm_Message_NumberFormatRangeError;
			}
			if (message == null)
				return true;
			MessageBox.Show(message, MessageBoxIcon.Warning);
			textBoxValue.Select();
			return false;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbGridNumberFilterForm));
			this.m_labelCaption = new Label();
			this.comboBoxOperations = new ComboBox();
			this.textBoxValue = new TextBox();
			this.SuspendLayout();
			resources.ApplyResources(this.m_labelCaption, "m_labelCaption");
			this.m_labelCaption.Name = "m_labelCaption";
			resources.ApplyResources(this.comboBoxOperations, "comboBoxOperations");
			this.comboBoxOperations.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxOperations.Items.AddRange(new object[] { "=", "<>", "<", ">", "<=", ">=" });
			this.comboBoxOperations.Name = "comboBoxOperations";
			resources.ApplyResources(this.textBoxValue, "textBoxValue");
			this.textBoxValue.Name = "textBoxValue";
			resources.ApplyResources(this.buttonOK, "buttonOK");
			resources.ApplyResources(this.buttonReset, "buttonReset");
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_labelCaption);
			this.Controls.Add(this.comboBoxOperations);
			this.Controls.Add(this.textBoxValue);
			this.Name = "DbGridNumberFilterForm";
			this.ResumeLayout(false);
		}
	}
}

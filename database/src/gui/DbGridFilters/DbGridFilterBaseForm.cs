using System.Windows.Forms;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	/// <summary>
	/// Base of the column filter dialogs: OK, Reset and Cancel buttons. A dialog closed with OK
	/// gives GetFilter to the grid; Reset closes it with DialogResult.Retry, which removes the
	/// column's filter.
	/// </summary>
	public abstract class DbGridFilterBaseForm : Form
	{
		protected Button buttonOK;
		protected Button buttonReset;
		protected Button buttonCancel;

		protected DbGridFilterBaseForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the column's current filter; null when it has none.
		/// </summary>
		public abstract void SetFilter(IDbGridFilter filter);

		/// <summary>
		/// The filter entered, or null for none.
		/// </summary>
		public abstract IDbGridFilter GetFilter();

		/// <summary>
		/// Asked when OK is clicked; false keeps the dialog open.
		/// </summary>
		protected virtual bool CanAccept()
		{
			return true;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (CanAccept())
				this.DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbGridFilterBaseForm));
			this.buttonOK = new Button();
			this.buttonReset = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			resources.ApplyResources(this.buttonReset, "buttonReset");
			this.buttonReset.DialogResult = DialogResult.Retry;
			this.buttonReset.Name = "buttonReset";
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DbGridFilterBaseForm";
			this.ResumeLayout(false);
		}
	}
}

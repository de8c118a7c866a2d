/*
 * Each property reads and writes its text box directly, so values set before ShowDialog appear in
 * the fields and edits can be read back after it closes; nothing is copied or checked.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.script.editor
{
	/// <summary>
	/// Script properties dialog: name, identifier, file, vendor and comment with OK/Cancel.
	/// </summary>
	internal class Properties : Form
	{
		private TextBox m_Name;
		private TextBox m_ID;
		private TextBox m_FileName;
		private TextBox m_Vendor;
		private TextBox m_Comment;

		public Properties()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The new modifier hides the inherited Control.Name, so through a Properties reference
		/// this reaches the name box, but through a Form reference it reaches the control's own
		/// name.
		/// </summary>
		public new string Name
		{
			get { return m_Name.Text; }
			set { m_Name.Text = value; }
		}

		public string ID
		{
			get { return m_ID.Text; }
			set { m_ID.Text = value; }
		}

		public string FileName
		{
			get { return m_FileName.Text; }
			set { m_FileName.Text = value; }
		}

		public string Vendor
		{
			get { return m_Vendor.Text; }
			set { m_Vendor.Text = value; }
		}

		public string Comment
		{
			get { return m_Comment.Text; }
			set { m_Comment.Text = value; }
		}

		/// <summary>
		/// Labels sit 3 px lower than their boxes to line up the text; only boxes taller than 24 px
		/// are multiline, so the 80 px Comment box is.
		/// </summary>
		private TextBox AddField(string caption, int y, int height)
		{
			Label label = new Label();
			label.Text = caption;
			label.Location = new Point(8, y + 3);
			label.Size = new Size(80, 20);
			TextBox box = new TextBox();
			box.Location = new Point(92, y);
			box.Size = new Size(300, height);
			box.Multiline = height > 24;
			box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.Controls.Add(label);
			this.Controls.Add(box);
			return box;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			m_Name = AddField("Name:", 8, 20);
			m_ID = AddField("Identifier:", 34, 20);
			m_ID.ReadOnly = true;
			m_FileName = AddField("File:", 60, 20);
			m_FileName.ReadOnly = true;
			m_Vendor = AddField("Vendor:", 86, 20);
			m_Comment = AddField("Comment:", 112, 80);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(236, 202);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(317, 202);
			this.Controls.Add(ok);
			this.Controls.Add(cancel);
			this.AcceptButton = ok;
			this.CancelButton = cancel;
			this.ClientSize = new Size(400, 234);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Script properties";
			this.ResumeLayout(false);
		}
	}
}

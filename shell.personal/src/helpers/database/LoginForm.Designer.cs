namespace TorreNia.LanveMex.shell.personal.helpers.database
{
    partial class LoginForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
			this.buttonDeleteUser = new System.Windows.Forms.Button();
			this.buttonAddUser = new System.Windows.Forms.Button();
			this.buttonEnter = new System.Windows.Forms.Button();
			this.listViewPatients = new System.Windows.Forms.ListView();
			this.columnUserName = new System.Windows.Forms.ColumnHeader();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.persistWindowState = new TorreNia.LanveMex.common.gui.utils.PersistWindowState();
			this.SuspendLayout();
			// 
			// buttonDeleteUser
			// 
			resources.ApplyResources(this.buttonDeleteUser, "buttonDeleteUser");
			this.buttonDeleteUser.Name = "buttonDeleteUser";
			this.buttonDeleteUser.UseVisualStyleBackColor = true;
			this.buttonDeleteUser.Click += new System.EventHandler(this.buttonDeleteUser_Click);
			// 
			// buttonAddUser
			// 
			resources.ApplyResources(this.buttonAddUser, "buttonAddUser");
			this.buttonAddUser.Name = "buttonAddUser";
			this.buttonAddUser.UseVisualStyleBackColor = true;
			this.buttonAddUser.Click += new System.EventHandler(this.buttonAddUser_Click);
			// 
			// buttonEnter
			// 
			resources.ApplyResources(this.buttonEnter, "buttonEnter");
			this.buttonEnter.Name = "buttonEnter";
			this.buttonEnter.UseVisualStyleBackColor = true;
			this.buttonEnter.Click += new System.EventHandler(this.buttonEnter_Click);
			// 
			// listViewPatients
			// 
			resources.ApplyResources(this.listViewPatients, "listViewPatients");
			this.listViewPatients.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnUserName});
			this.listViewPatients.FullRowSelect = true;
			this.listViewPatients.HideSelection = false;
			this.listViewPatients.MultiSelect = false;
			this.listViewPatients.Name = "listViewPatients";
			this.listViewPatients.UseCompatibleStateImageBehavior = false;
			this.listViewPatients.View = System.Windows.Forms.View.Details;
			this.listViewPatients.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewPatients_MouseDoubleClick);
			// 
			// columnUserName
			// 
			resources.ApplyResources(this.columnUserName, "columnUserName");
			// 
			// buttonQuit
			// 
			resources.ApplyResources(this.buttonQuit, "buttonQuit");
			this.buttonQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// checkBox1
			// 
			resources.ApplyResources(this.checkBox1, "checkBox1");
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// persistWindowState
			// 
			this.persistWindowState.AutoLoad = true;
			this.persistWindowState.AutoSave = true;
			this.persistWindowState.Parent = this;
			this.persistWindowState.StorageEntry = null;
			// 
			// LoginForm
			// 
			this.AcceptButton = this.buttonEnter;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonQuit;
			this.ControlBox = false;
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listViewPatients);
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.buttonEnter);
			this.Controls.Add(this.buttonAddUser);
			this.Controls.Add(this.buttonDeleteUser);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.LoginForm_Load);
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.LoginForm_HelpButtonClicked);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LoginForm_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Button buttonDeleteUser;
        private System.Windows.Forms.Button buttonAddUser;
        private System.Windows.Forms.Button buttonEnter;
        private System.Windows.Forms.ListView listViewPatients;
        private System.Windows.Forms.ColumnHeader columnUserName;
        private System.Windows.Forms.Button buttonQuit;
        private TorreNia.LanveMex.common.gui.utils.PersistWindowState persistWindowState;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.ToolTip toolTip1;
    }
}

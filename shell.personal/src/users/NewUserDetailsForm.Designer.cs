using TorreNia.LanveMex.shell.personal;
namespace TorreNia.LanveMex.shell.personal.users
{
    public class NewUserDetailsForm : UserDetailForm
    {
        private System.ComponentModel.IContainer components;

        public NewUserDetailsForm()
        {
            InitializeComponent();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewUserDetailsForm));
            this.SuspendLayout();
            // 
            // textBoxPassword2
            // 
            resources.ApplyResources(this.textBoxPassword2, "textBoxPassword2");
            // 
            // textBoxPassword1
            // 
            resources.ApplyResources(this.textBoxPassword1, "textBoxPassword1");
            // 
            // NewUserDetailsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NewUserDetailsForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}

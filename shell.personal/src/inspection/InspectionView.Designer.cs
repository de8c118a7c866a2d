namespace TorreNia.LanveMex.shell.personal.inspection
{
    public class InspectionView : System.Windows.Forms.UserControl
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		public System.Windows.Forms.Control PhysioGuiContainerPanel
		{
			get { return splitContainer1.Panel1; }
		}
		public System.Windows.Forms.Control PhysioMonitorContainerPanel
		{
			get { return splitContainer1.Panel2; }
		}

        public InspectionView()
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	this.splitContainer1 = new System.Windows.Forms.SplitContainer();
        	this.splitContainer1.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// splitContainer1
        	// 
        	this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        	this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.splitContainer1.Location = new System.Drawing.Point(0, 0);
        	this.splitContainer1.Name = "splitContainer1";
        	this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
        	this.splitContainer1.Size = new System.Drawing.Size(796, 494);
        	this.splitContainer1.SplitterDistance = 306;
        	this.splitContainer1.TabIndex = 0;
        	// 
        	// InspectionView
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.Controls.Add(this.splitContainer1);
        	this.Name = "InspectionView";
        	this.Size = new System.Drawing.Size(796, 494);
        	this.splitContainer1.ResumeLayout(false);
        	this.ResumeLayout(false);
        }
        #endregion
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}

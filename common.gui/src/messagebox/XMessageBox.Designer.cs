namespace TorreNia.LanveMex.common.gui.messagebox
{
    partial class XMessageBox
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel2;

        private System.Windows.Forms.Panel CheckboxPanel;
        private System.Windows.Forms.Timer NeedDismissTimer;

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XMessageBox));
            this.buttonOK = new System.Windows.Forms.Button();
            this.lblText = new System.Windows.Forms.Label();
            this.Timer = new System.Windows.Forms.Timer(this.components);
            this.cbDontShowAnyMore = new System.Windows.Forms.CheckBox();
            this.CheckboxPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.NeedDismissTimer = new System.Windows.Forms.Timer(this.components);
            this.buttonCopyMessage = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
            this.buttonAbort = new System.Windows.Forms.Button();
            this.buttonRetry = new System.Windows.Forms.Button();
            this.buttonIgnore = new System.Windows.Forms.Button();
            this.panelMessageBoxButtons = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.CheckboxPanel.SuspendLayout();
            this.panelMessageBoxButtons.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = null;
            this.buttonOK.Name = "buttonOK";
            this.toolTip1.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
            this.buttonOK.Click += new System.EventHandler(this.dialogButton_Click);
            // 
            // lblText
            // 
            this.lblText.AccessibleDescription = null;
            this.lblText.AccessibleName = null;
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Font = null;
            this.lblText.Name = "lblText";
            this.toolTip1.SetToolTip(this.lblText, resources.GetString("lblText.ToolTip"));
            // 
            // Timer
            // 
            this.Timer.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // cbDontShowAnyMore
            // 
            this.cbDontShowAnyMore.AccessibleDescription = null;
            this.cbDontShowAnyMore.AccessibleName = null;
            resources.ApplyResources(this.cbDontShowAnyMore, "cbDontShowAnyMore");
            this.cbDontShowAnyMore.BackgroundImage = null;
            this.cbDontShowAnyMore.Font = null;
            this.cbDontShowAnyMore.Name = "cbDontShowAnyMore";
            this.toolTip1.SetToolTip(this.cbDontShowAnyMore, resources.GetString("cbDontShowAnyMore.ToolTip"));
            // 
            // CheckboxPanel
            // 
            this.CheckboxPanel.AccessibleDescription = null;
            this.CheckboxPanel.AccessibleName = null;
            resources.ApplyResources(this.CheckboxPanel, "CheckboxPanel");
            this.CheckboxPanel.BackgroundImage = null;
            this.CheckboxPanel.Controls.Add(this.panel2);
            this.CheckboxPanel.Controls.Add(this.cbDontShowAnyMore);
            this.CheckboxPanel.Font = null;
            this.CheckboxPanel.Name = "CheckboxPanel";
            this.toolTip1.SetToolTip(this.CheckboxPanel, resources.GetString("CheckboxPanel.ToolTip"));
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            this.toolTip1.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // NeedDismissTimer
            // 
            this.NeedDismissTimer.Tick += new System.EventHandler(this.NeedDismissTimer_Tick);
            // 
            // buttonCopyMessage
            // 
            this.buttonCopyMessage.AccessibleDescription = null;
            this.buttonCopyMessage.AccessibleName = null;
            resources.ApplyResources(this.buttonCopyMessage, "buttonCopyMessage");
            this.buttonCopyMessage.BackgroundImage = null;
            this.buttonCopyMessage.Font = null;
            this.buttonCopyMessage.ImageList = this.imageList1;
            this.buttonCopyMessage.Name = "buttonCopyMessage";
            this.toolTip1.SetToolTip(this.buttonCopyMessage, resources.GetString("buttonCopyMessage.ToolTip"));
            this.buttonCopyMessage.UseVisualStyleBackColor = true;
            this.buttonCopyMessage.Click += new System.EventHandler(this.buttonCopyMessage_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Silver;
            this.imageList1.Images.SetKeyName(0, "copy.bmp");
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.toolTip1.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.dialogButton_Click);
            // 
            // buttonYes
            // 
            this.buttonYes.AccessibleDescription = null;
            this.buttonYes.AccessibleName = null;
            resources.ApplyResources(this.buttonYes, "buttonYes");
            this.buttonYes.BackgroundImage = null;
            this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.buttonYes.Font = null;
            this.buttonYes.Name = "buttonYes";
            this.toolTip1.SetToolTip(this.buttonYes, resources.GetString("buttonYes.ToolTip"));
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.dialogButton_Click);
            // 
            // buttonNo
            // 
            this.buttonNo.AccessibleDescription = null;
            this.buttonNo.AccessibleName = null;
            resources.ApplyResources(this.buttonNo, "buttonNo");
            this.buttonNo.BackgroundImage = null;
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.buttonNo.Font = null;
            this.buttonNo.Name = "buttonNo";
            this.toolTip1.SetToolTip(this.buttonNo, resources.GetString("buttonNo.ToolTip"));
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonNo.Click += new System.EventHandler(this.dialogButton_Click);
            // 
            // buttonAbort
            // 
            this.buttonAbort.AccessibleDescription = null;
            this.buttonAbort.AccessibleName = null;
            resources.ApplyResources(this.buttonAbort, "buttonAbort");
            this.buttonAbort.BackgroundImage = null;
            this.buttonAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.buttonAbort.Font = null;
            this.buttonAbort.Name = "buttonAbort";
            this.toolTip1.SetToolTip(this.buttonAbort, resources.GetString("buttonAbort.ToolTip"));
            this.buttonAbort.UseVisualStyleBackColor = true;
            this.buttonAbort.Click += new System.EventHandler(this.dialogButton_Click);
            // 
            // buttonRetry
            // 
            this.buttonRetry.AccessibleDescription = null;
            this.buttonRetry.AccessibleName = null;
            resources.ApplyResources(this.buttonRetry, "buttonRetry");
            this.buttonRetry.BackgroundImage = null;
            this.buttonRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.buttonRetry.Font = null;
            this.buttonRetry.Name = "buttonRetry";
            this.toolTip1.SetToolTip(this.buttonRetry, resources.GetString("buttonRetry.ToolTip"));
            this.buttonRetry.UseVisualStyleBackColor = true;
            this.buttonRetry.Click += new System.EventHandler(this.dialogButton_Click);
            // 
            // buttonIgnore
            // 
            this.buttonIgnore.AccessibleDescription = null;
            this.buttonIgnore.AccessibleName = null;
            resources.ApplyResources(this.buttonIgnore, "buttonIgnore");
            this.buttonIgnore.BackgroundImage = null;
            this.buttonIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.buttonIgnore.Font = null;
            this.buttonIgnore.Name = "buttonIgnore";
            this.toolTip1.SetToolTip(this.buttonIgnore, resources.GetString("buttonIgnore.ToolTip"));
            this.buttonIgnore.UseVisualStyleBackColor = true;
            this.buttonIgnore.Click += new System.EventHandler(this.dialogButton_Click);
            // 
            // panelMessageBoxButtons
            // 
            this.panelMessageBoxButtons.AccessibleDescription = null;
            this.panelMessageBoxButtons.AccessibleName = null;
            resources.ApplyResources(this.panelMessageBoxButtons, "panelMessageBoxButtons");
            this.panelMessageBoxButtons.BackgroundImage = null;
            this.panelMessageBoxButtons.Controls.Add(this.buttonOK);
            this.panelMessageBoxButtons.Controls.Add(this.buttonIgnore);
            this.panelMessageBoxButtons.Controls.Add(this.buttonCancel);
            this.panelMessageBoxButtons.Controls.Add(this.buttonRetry);
            this.panelMessageBoxButtons.Controls.Add(this.buttonYes);
            this.panelMessageBoxButtons.Controls.Add(this.buttonAbort);
            this.panelMessageBoxButtons.Controls.Add(this.buttonNo);
            this.panelMessageBoxButtons.Font = null;
            this.panelMessageBoxButtons.Name = "panelMessageBoxButtons";
            this.toolTip1.SetToolTip(this.panelMessageBoxButtons, resources.GetString("panelMessageBoxButtons.ToolTip"));
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AccessibleDescription = null;
            this.flowLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackgroundImage = null;
            this.flowLayoutPanel1.Controls.Add(this.buttonCopyMessage);
            this.flowLayoutPanel1.Font = null;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.toolTip1.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // XMessageBox
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panelMessageBoxButtons);
            this.Controls.Add(this.CheckboxPanel);
            this.Controls.Add(this.lblText);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XMessageBox";
            this.ShowInTaskbar = false;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.XMessageBox_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.XMessageBox_Paint);
            this.Closed += new System.EventHandler(this.XMessageBox_Closed);
            this.CheckboxPanel.ResumeLayout(false);
            this.CheckboxPanel.PerformLayout();
            this.panelMessageBoxButtons.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Timer Timer;
        private System.Windows.Forms.CheckBox cbDontShowAnyMore;
        private System.Windows.Forms.Button buttonCopyMessage;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panelMessageBoxButtons;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonYes;
        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.Button buttonAbort;
        private System.Windows.Forms.Button buttonRetry;
        private System.Windows.Forms.Button buttonIgnore;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}

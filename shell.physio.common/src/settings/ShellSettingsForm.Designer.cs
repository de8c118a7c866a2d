namespace TorreNia.LanveMex.shell.physio.common.settings {
  partial class ShellSettingsForm {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShellSettingsForm));
      this.tabCtrl = new System.Windows.Forms.TabControl();
      this.m_shellSettingsTab = new System.Windows.Forms.TabPage();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.panelLanguage = new System.Windows.Forms.Panel();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBoxDisabledMessages = new System.Windows.Forms.GroupBox();
      this.button1 = new System.Windows.Forms.Button();
      this.labelSettingsEffectComment = new System.Windows.Forms.Label();
      this.groupBoxFontSize = new System.Windows.Forms.GroupBox();
      this.fontSizeSelectionControl1 = new TorreNia.LanveMex.common.gui.controls.FontSizeSelectionControl();
      this.m_deviceSettingsTab = new System.Windows.Forms.TabPage();
      this.groupBoxEmulators = new System.Windows.Forms.GroupBox();
      this.m_enableEmulator = new System.Windows.Forms.CheckBox();
      this.textBoxPathToEmulators = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.btnBrowseForEmulators = new System.Windows.Forms.Button();
      this.m_showChannelSelectionDialog = new System.Windows.Forms.CheckBox();
      this.m_methodsSettingsTab = new System.Windows.Forms.TabPage();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.rb_Professional = new System.Windows.Forms.RadioButton();
      this.rb_NotProfessional = new System.Windows.Forms.RadioButton();
      this.m_updateSettingsTab = new System.Windows.Forms.TabPage();
      this.checkBoxUpdatesEnabled = new System.Windows.Forms.CheckBox();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
      this.tabCtrl.SuspendLayout();
      this.m_shellSettingsTab.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.panelLanguage.SuspendLayout();
      this.groupBoxDisabledMessages.SuspendLayout();
      this.groupBoxFontSize.SuspendLayout();
      this.m_deviceSettingsTab.SuspendLayout();
      this.groupBoxEmulators.SuspendLayout();
      this.m_methodsSettingsTab.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.m_updateSettingsTab.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
      this.SuspendLayout();
      // 
      // tabCtrl
      // 
      resources.ApplyResources(this.tabCtrl, "tabCtrl");
      this.tabCtrl.Controls.Add(this.m_shellSettingsTab);
      this.tabCtrl.Controls.Add(this.m_deviceSettingsTab);
      this.tabCtrl.Controls.Add(this.m_methodsSettingsTab);
      this.tabCtrl.Controls.Add(this.m_updateSettingsTab);
      this.errorProvider1.SetError(this.tabCtrl, resources.GetString("tabCtrl.Error"));
      this.errorProvider1.SetIconAlignment(this.tabCtrl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tabCtrl.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.tabCtrl, ((int)(resources.GetObject("tabCtrl.IconPadding"))));
      this.tabCtrl.Name = "tabCtrl";
      this.tabCtrl.SelectedIndex = 0;
      // 
      // m_shellSettingsTab
      // 
      resources.ApplyResources(this.m_shellSettingsTab, "m_shellSettingsTab");
      // No error icons on the tab pages: a tab control holds only tab pages, and Mono's ErrorProvider puts a
      // control's icon into its parent at once.
      this.m_shellSettingsTab.Controls.Add(this.tableLayoutPanel1);
      this.m_shellSettingsTab.Name = "m_shellSettingsTab";
      this.m_shellSettingsTab.UseVisualStyleBackColor = true;
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.panelLanguage, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.groupBoxFontSize, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.labelSettingsEffectComment, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.groupBoxDisabledMessages, 0, 2);
      this.errorProvider1.SetError(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.Error"));
      this.errorProvider1.SetIconAlignment(this.tableLayoutPanel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tableLayoutPanel1.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.tableLayoutPanel1, ((int)(resources.GetObject("tableLayoutPanel1.IconPadding"))));
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // panelLanguage
      // 
      resources.ApplyResources(this.panelLanguage, "panelLanguage");
      this.panelLanguage.Controls.Add(this.comboBox1);
      this.panelLanguage.Controls.Add(this.label1);
      this.errorProvider1.SetError(this.panelLanguage, resources.GetString("panelLanguage.Error"));
      this.errorProvider1.SetIconAlignment(this.panelLanguage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelLanguage.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.panelLanguage, ((int)(resources.GetObject("panelLanguage.IconPadding"))));
      this.panelLanguage.Name = "panelLanguage";
      // 
      // comboBox1
      // 
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.errorProvider1.SetError(this.comboBox1, resources.GetString("comboBox1.Error"));
      this.comboBox1.FormattingEnabled = true;
      this.errorProvider1.SetIconAlignment(this.comboBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBox1.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.comboBox1, ((int)(resources.GetObject("comboBox1.IconPadding"))));
      this.comboBox1.Name = "comboBox1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.errorProvider1.SetError(this.label1, resources.GetString("label1.Error"));
      this.errorProvider1.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
      this.label1.Name = "label1";
      // 
      // groupBoxDisabledMessages
      // 
      resources.ApplyResources(this.groupBoxDisabledMessages, "groupBoxDisabledMessages");
      this.groupBoxDisabledMessages.Controls.Add(this.button1);
      this.errorProvider1.SetError(this.groupBoxDisabledMessages, resources.GetString("groupBoxDisabledMessages.Error"));
      this.errorProvider1.SetIconAlignment(this.groupBoxDisabledMessages, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxDisabledMessages.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.groupBoxDisabledMessages, ((int)(resources.GetObject("groupBoxDisabledMessages.IconPadding"))));
      this.groupBoxDisabledMessages.Name = "groupBoxDisabledMessages";
      this.groupBoxDisabledMessages.TabStop = false;
      // 
      // button1
      // 
      resources.ApplyResources(this.button1, "button1");
      this.errorProvider1.SetError(this.button1, resources.GetString("button1.Error"));
      this.errorProvider1.SetIconAlignment(this.button1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("button1.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.button1, ((int)(resources.GetObject("button1.IconPadding"))));
      this.button1.Name = "button1";
      this.button1.Click += new System.EventHandler(this.button1_Click);
      // 
      // labelSettingsEffectComment
      // 
      resources.ApplyResources(this.labelSettingsEffectComment, "labelSettingsEffectComment");
      this.errorProvider1.SetError(this.labelSettingsEffectComment, resources.GetString("labelSettingsEffectComment.Error"));
      this.errorProvider1.SetIconAlignment(this.labelSettingsEffectComment, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSettingsEffectComment.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.labelSettingsEffectComment, ((int)(resources.GetObject("labelSettingsEffectComment.IconPadding"))));
      this.labelSettingsEffectComment.Name = "labelSettingsEffectComment";
      // 
      // groupBoxFontSize
      // 
      resources.ApplyResources(this.groupBoxFontSize, "groupBoxFontSize");
      this.groupBoxFontSize.Controls.Add(this.fontSizeSelectionControl1);
      this.errorProvider1.SetError(this.groupBoxFontSize, resources.GetString("groupBoxFontSize.Error"));
      this.errorProvider1.SetIconAlignment(this.groupBoxFontSize, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxFontSize.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.groupBoxFontSize, ((int)(resources.GetObject("groupBoxFontSize.IconPadding"))));
      this.groupBoxFontSize.Name = "groupBoxFontSize";
      this.groupBoxFontSize.TabStop = false;
      // 
      // fontSizeSelectionControl1
      // 
      resources.ApplyResources(this.fontSizeSelectionControl1, "fontSizeSelectionControl1");
      this.errorProvider1.SetError(this.fontSizeSelectionControl1, resources.GetString("fontSizeSelectionControl1.Error"));
      this.errorProvider1.SetIconAlignment(this.fontSizeSelectionControl1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fontSizeSelectionControl1.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.fontSizeSelectionControl1, ((int)(resources.GetObject("fontSizeSelectionControl1.IconPadding"))));
      this.fontSizeSelectionControl1.Name = "fontSizeSelectionControl1";
      this.fontSizeSelectionControl1.SelectedFontSizeClass = TorreNia.LanveMex.common.gui.fonts.FontSizeClass.Medium;
      // 
      // m_deviceSettingsTab
      // 
      resources.ApplyResources(this.m_deviceSettingsTab, "m_deviceSettingsTab");
      this.m_deviceSettingsTab.Controls.Add(this.groupBoxEmulators);
      this.m_deviceSettingsTab.Controls.Add(this.m_showChannelSelectionDialog);
      this.m_deviceSettingsTab.Name = "m_deviceSettingsTab";
      this.m_deviceSettingsTab.UseVisualStyleBackColor = true;
      // 
      // groupBoxEmulators
      // 
      resources.ApplyResources(this.groupBoxEmulators, "groupBoxEmulators");
      this.groupBoxEmulators.Controls.Add(this.m_enableEmulator);
      this.groupBoxEmulators.Controls.Add(this.textBoxPathToEmulators);
      this.groupBoxEmulators.Controls.Add(this.label3);
      this.groupBoxEmulators.Controls.Add(this.btnBrowseForEmulators);
      this.errorProvider1.SetError(this.groupBoxEmulators, resources.GetString("groupBoxEmulators.Error"));
      this.errorProvider1.SetIconAlignment(this.groupBoxEmulators, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxEmulators.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.groupBoxEmulators, ((int)(resources.GetObject("groupBoxEmulators.IconPadding"))));
      this.groupBoxEmulators.Name = "groupBoxEmulators";
      this.groupBoxEmulators.TabStop = false;
      // 
      // m_enableEmulator
      // 
      resources.ApplyResources(this.m_enableEmulator, "m_enableEmulator");
      this.errorProvider1.SetError(this.m_enableEmulator, resources.GetString("m_enableEmulator.Error"));
      this.errorProvider1.SetIconAlignment(this.m_enableEmulator, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_enableEmulator.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.m_enableEmulator, ((int)(resources.GetObject("m_enableEmulator.IconPadding"))));
      this.m_enableEmulator.Name = "m_enableEmulator";
      // 
      // textBoxPathToEmulators
      // 
      resources.ApplyResources(this.textBoxPathToEmulators, "textBoxPathToEmulators");
      this.errorProvider1.SetError(this.textBoxPathToEmulators, resources.GetString("textBoxPathToEmulators.Error"));
      this.errorProvider1.SetIconAlignment(this.textBoxPathToEmulators, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxPathToEmulators.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.textBoxPathToEmulators, ((int)(resources.GetObject("textBoxPathToEmulators.IconPadding"))));
      this.textBoxPathToEmulators.Name = "textBoxPathToEmulators";
      this.textBoxPathToEmulators.ReadOnly = true;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.errorProvider1.SetError(this.label3, resources.GetString("label3.Error"));
      this.errorProvider1.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
      this.label3.Name = "label3";
      // 
      // btnBrowseForEmulators
      // 
      resources.ApplyResources(this.btnBrowseForEmulators, "btnBrowseForEmulators");
      this.errorProvider1.SetError(this.btnBrowseForEmulators, resources.GetString("btnBrowseForEmulators.Error"));
      this.errorProvider1.SetIconAlignment(this.btnBrowseForEmulators, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnBrowseForEmulators.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.btnBrowseForEmulators, ((int)(resources.GetObject("btnBrowseForEmulators.IconPadding"))));
      this.btnBrowseForEmulators.Name = "btnBrowseForEmulators";
      this.btnBrowseForEmulators.Click += new System.EventHandler(this.btnBrowseForEmulators_Click);
      // 
      // m_showChannelSelectionDialog
      // 
      resources.ApplyResources(this.m_showChannelSelectionDialog, "m_showChannelSelectionDialog");
      this.errorProvider1.SetError(this.m_showChannelSelectionDialog, resources.GetString("m_showChannelSelectionDialog.Error"));
      this.errorProvider1.SetIconAlignment(this.m_showChannelSelectionDialog, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_showChannelSelectionDialog.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.m_showChannelSelectionDialog, ((int)(resources.GetObject("m_showChannelSelectionDialog.IconPadding"))));
      this.m_showChannelSelectionDialog.Name = "m_showChannelSelectionDialog";
      this.m_showChannelSelectionDialog.UseVisualStyleBackColor = true;
      this.m_showChannelSelectionDialog.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
      // 
      // m_methodsSettingsTab
      // 
      resources.ApplyResources(this.m_methodsSettingsTab, "m_methodsSettingsTab");
      this.m_methodsSettingsTab.Controls.Add(this.groupBox2);
      this.m_methodsSettingsTab.Name = "m_methodsSettingsTab";
      this.m_methodsSettingsTab.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.rb_Professional);
      this.groupBox2.Controls.Add(this.rb_NotProfessional);
      this.errorProvider1.SetError(this.groupBox2, resources.GetString("groupBox2.Error"));
      this.errorProvider1.SetIconAlignment(this.groupBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox2.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.groupBox2, ((int)(resources.GetObject("groupBox2.IconPadding"))));
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // rb_Professional
      // 
      resources.ApplyResources(this.rb_Professional, "rb_Professional");
      this.errorProvider1.SetError(this.rb_Professional, resources.GetString("rb_Professional.Error"));
      this.errorProvider1.SetIconAlignment(this.rb_Professional, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rb_Professional.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.rb_Professional, ((int)(resources.GetObject("rb_Professional.IconPadding"))));
      this.rb_Professional.Name = "rb_Professional";
      this.rb_Professional.TabStop = true;
      this.rb_Professional.UseVisualStyleBackColor = true;
      // 
      // rb_NotProfessional
      // 
      resources.ApplyResources(this.rb_NotProfessional, "rb_NotProfessional");
      this.errorProvider1.SetError(this.rb_NotProfessional, resources.GetString("rb_NotProfessional.Error"));
      this.errorProvider1.SetIconAlignment(this.rb_NotProfessional, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rb_NotProfessional.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.rb_NotProfessional, ((int)(resources.GetObject("rb_NotProfessional.IconPadding"))));
      this.rb_NotProfessional.Name = "rb_NotProfessional";
      this.rb_NotProfessional.TabStop = true;
      this.rb_NotProfessional.UseVisualStyleBackColor = true;
      // 
      // m_updateSettingsTab
      // 
      resources.ApplyResources(this.m_updateSettingsTab, "m_updateSettingsTab");
      this.m_updateSettingsTab.Controls.Add(this.checkBoxUpdatesEnabled);
      this.m_updateSettingsTab.Name = "m_updateSettingsTab";
      this.m_updateSettingsTab.UseVisualStyleBackColor = true;
      // 
      // checkBoxUpdatesEnabled
      // 
      resources.ApplyResources(this.checkBoxUpdatesEnabled, "checkBoxUpdatesEnabled");
      this.errorProvider1.SetError(this.checkBoxUpdatesEnabled, resources.GetString("checkBoxUpdatesEnabled.Error"));
      this.errorProvider1.SetIconAlignment(this.checkBoxUpdatesEnabled, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxUpdatesEnabled.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.checkBoxUpdatesEnabled, ((int)(resources.GetObject("checkBoxUpdatesEnabled.IconPadding"))));
      this.checkBoxUpdatesEnabled.Name = "checkBoxUpdatesEnabled";
      this.checkBoxUpdatesEnabled.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.errorProvider1.SetError(this.btnCancel, resources.GetString("btnCancel.Error"));
      this.errorProvider1.SetIconAlignment(this.btnCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCancel.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.btnCancel, ((int)(resources.GetObject("btnCancel.IconPadding"))));
      this.btnCancel.Name = "btnCancel";
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.errorProvider1.SetError(this.btnOK, resources.GetString("btnOK.Error"));
      this.errorProvider1.SetIconAlignment(this.btnOK, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnOK.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.btnOK, ((int)(resources.GetObject("btnOK.IconPadding"))));
      this.btnOK.Name = "btnOK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // errorProvider1
      // 
      this.errorProvider1.ContainerControl = this;
      resources.ApplyResources(this.errorProvider1, "errorProvider1");
      // 
      // ShellSettingsForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.tabCtrl);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "ShellSettingsForm";
      this.Load += new System.EventHandler(this.ShellSettingsForm_Load);
      this.tabCtrl.ResumeLayout(false);
      this.m_shellSettingsTab.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.panelLanguage.ResumeLayout(false);
      this.groupBoxDisabledMessages.ResumeLayout(false);
      this.groupBoxFontSize.ResumeLayout(false);
      this.groupBoxFontSize.PerformLayout();
      this.m_deviceSettingsTab.ResumeLayout(false);
      this.m_deviceSettingsTab.PerformLayout();
      this.groupBoxEmulators.ResumeLayout(false);
      this.groupBoxEmulators.PerformLayout();
      this.m_methodsSettingsTab.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.m_updateSettingsTab.ResumeLayout(false);
      this.m_updateSettingsTab.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.TabControl tabCtrl;
    private System.Windows.Forms.CheckBox m_enableEmulator;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.TabPage m_deviceSettingsTab;
    private System.Windows.Forms.ErrorProvider errorProvider1;
    private System.Windows.Forms.TextBox textBoxPathToEmulators;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Button btnBrowseForEmulators;
    private System.Windows.Forms.TabPage m_shellSettingsTab;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.GroupBox groupBoxDisabledMessages;
    private System.Windows.Forms.CheckBox m_showChannelSelectionDialog;
    private System.Windows.Forms.TabPage m_methodsSettingsTab;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.RadioButton rb_Professional;
    private System.Windows.Forms.RadioButton rb_NotProfessional;
    private System.Windows.Forms.ComboBox comboBox1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label labelSettingsEffectComment;
    private System.Windows.Forms.TabPage m_updateSettingsTab;
    private System.Windows.Forms.CheckBox checkBoxUpdatesEnabled;
    private TorreNia.LanveMex.common.gui.controls.FontSizeSelectionControl fontSizeSelectionControl1;
    private System.Windows.Forms.GroupBox groupBoxFontSize;
    private System.Windows.Forms.GroupBox groupBoxEmulators;
    private System.Windows.Forms.Panel panelLanguage;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
  }
}

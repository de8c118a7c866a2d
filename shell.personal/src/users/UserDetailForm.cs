/*
 * Edits one person's name, gender, birth date and password, plus two groups of method settings, in
 * a modal dialog. The caller fills a UserPersonalInformationAndSettings and passes it to
 * SetPersonalInformationAndSettings before showing the form. Load then turns the stored settings
 * objects into pages through the InspectionSettings and ProcessingSettings setters, and decides
 * whether the password panel stays visible. OK validates the inspection page, raises
 * CheckDataEvent, compares the passwords, and closes with DialogResult.OK only if none of these
 * throws. The caller then calls GetPersonalInformationAndSettings to copy the edited values back
 * into its objects; the settings values are read from the pages built in Load.
 */
using System;
using System.Windows.Forms;
using TorreNia.LanveMex.common.gui.forms;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;
using TorreNia.LanveMex.shell.personal.help;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.methods.physio.cardio.settings.home;
using TorreNia.LanveMex.common.data;

namespace TorreNia.LanveMex.shell.personal.users
{
    /// <summary>
    /// Fixed-size dialog whose Escape key maps to the Cancel button and Enter to OK through
    /// CancelButton and AcceptButton.
    /// </summary>
    public class UserDetailForm : BaseAppForm
    {
        /// <summary>
        /// Only the heart-rate button handler writes to this logger.
        /// </summary>
        private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UserDetailForm));

        /// <summary>
        /// Thrown by CheckDataEvent subscribers to reject the form; the OK handler catches it and
        /// keeps the dialog open.
        /// </summary>
        public class InvalidUserDataException : Exception 
        {
            /// <summary>
            /// Carries no message; OnCheckDataEvent shows its own message box before throwing, and
            /// button1_Click catches the exception by type only.
            /// </summary>
            public InvalidUserDataException() : base() {}
        }

        /// <summary>
        /// сущность для работы с персональными данными 
        /// </summary>
        public class UserPersonalInformationAndSettings
        {
            // члены класса соответствующие полям пользователя
            public User		                user;
            public Patient		            patient;
            public TestSettings             testSettings;
            public ProcessingSettings       processingSettings;

            /// <summary>
            /// Any argument may be null; GetPersonalInformationAndSettings skips null members, but
            /// SetPersonalInformationAndSettings needs user and patient set.
            /// </summary>
            public UserPersonalInformationAndSettings(
                User		aUser, 
                Patient		aPatient, 
                TestSettings    aTestSettings,
                ProcessingSettings  aProcessingSettings)
            { 
                user = aUser; 
                patient = aPatient; 
                testSettings = aTestSettings;
                processingSettings = aProcessingSettings;
            }

        }


       

        // Control raises this event if data is incorrect. Subscribers could throw 
        // an InvalidUserDataException to reject whole form.
        public event CheckDataDelegate CheckDataEvent;
        /// <summary>
        /// The handler receives the form itself, so it can read Password1, Password2 or the exposed
        /// controls before deciding to throw.
        /// </summary>
        public delegate void CheckDataDelegate (UserDetailForm sender);

        private void OnCheckDataEvent()
        {
            // With no subscribers attached, only the password comparison below can reject the
            // form.
            if (CheckDataEvent != null) 
                CheckDataEvent(this);

            // Passwords are compared only while the fields are visible; hidden fields are never
            // checked.
            if (m_bPasswordFieldsVisible && (Password1 != Password2))
            {
                // Focus moves to the first password box before throwing, so the user lands on the
                // field to retype.
                textBoxPassword1.Focus();
                MessageBox.Show(global::TorreNia.LanveMex.shell.personal.users.strings.passwords_do_not_match);
                // The exception leaves this method and is caught in button1_Click, which returns
                // without closing the dialog.
                throw new InvalidUserDataException();
            }
        }


        //wrapper around PatientGender to override ToString() method for ComboBox list
        private class GenderWrapper
        {
            /// <summary>
            /// Read-only, so each wrapper keeps the gender it was created with and the dictionary
            /// entry stays consistent.
            /// </summary>
            public readonly Patient.PatientGender Gender;

            public GenderWrapper(Patient.PatientGender gender)
            {
                Gender = gender;
            }

            /// <summary>
            /// The combo box shows items by ToString; any gender other than Male or Female shows
            /// the unknown text.
            /// </summary>
            public override string ToString()
            {
                if (Patient.PatientGender.Male == Gender)
                    return Patient.MaleSexString;
                else if (Patient.PatientGender.Female == Gender)
                    return Patient.FemaleSexString;

                return Patient.UnknownSexString;
            }
        }

        /// <summary>
        /// Holds one wrapper per gender so SetPersonalInformationAndSettings can select the same
        /// instance that is in the combo box list.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<Patient.PatientGender, GenderWrapper> _mGenderListBoxItems = new System.Collections.Generic.Dictionary<Patient.PatientGender, GenderWrapper>(2);

        /// <summary>
        /// Owns toolTip1, which is created with this container, and is disposed together with it in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelGender;
        private ComboBox comboBoxGender;
        private Label labelBirthDate;
        private DateTimePicker dateTimePickerBirthDate;
        private GroupBox groupBoxPassword;
        private Label labelPassword2;
        private Label labelPassword1;
        private Label labelPersonalDataCaption;
        private Label labelPasswordCaption;
        private Panel panelOKCancel;
        private Panel panelPersonalData;
        private Label labelComment;
        private ToolTip toolTip1;
        private Label labelBirthDateHint;
		/// <summary>
		/// Both password boxes are protected rather than private, so derived forms can reach them
		/// directly.
		/// </summary>
		protected TextBox textBoxPassword2;
		protected TextBox textBoxPassword1;
        private Panel panelPassword; 
        private Panel panelInspectionSettings;
        private TabControl tabs;
        private TabPage tabPersonalData;
        private TabPage tabMethodSettings;
        private Panel panelProcessingSettings;
        private TableLayoutPanel tablePersonalData;
        private Panel EntireForm;
        private CheckBox checkBoxShowPasswordFields;
        private GroupBox groupBoxInspectionSettings;
        private GroupBox groupBoxProcessingSettings;
        private TableLayoutPanel tableMethodSettings;
        private Button buttonDefaultInspectionSettings;
        private Button buttonDefaultProcessingSettings;
        private TestSettingsPage_Home testSettingsPage_Home1;
        private ProcessingSettingsPage_Home processingSettingsPage_Home1;

        private Button buttonSetNormalHeartRate;
        


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
		    // With disposing false the managed components are left alone and only the base class
		    // cleanup runs.
		    if (disposing && components != null)
                components.Dispose();
			base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDetailForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelGender = new System.Windows.Forms.Label();
            this.comboBoxGender = new System.Windows.Forms.ComboBox();
            this.labelBirthDate = new System.Windows.Forms.Label();
            this.dateTimePickerBirthDate = new System.Windows.Forms.DateTimePicker();
            this.groupBoxPassword = new System.Windows.Forms.GroupBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.labelPasswordCaption = new System.Windows.Forms.Label();
            this.labelPassword2 = new System.Windows.Forms.Label();
            this.labelPassword1 = new System.Windows.Forms.Label();
            this.textBoxPassword2 = new System.Windows.Forms.TextBox();
            this.textBoxPassword1 = new System.Windows.Forms.TextBox();
            this.labelPersonalDataCaption = new System.Windows.Forms.Label();
            this.panelOKCancel = new System.Windows.Forms.Panel();
            this.checkBoxShowPasswordFields = new System.Windows.Forms.CheckBox();
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabPersonalData = new System.Windows.Forms.TabPage();
            this.tablePersonalData = new System.Windows.Forms.TableLayoutPanel();
            this.panelPassword = new System.Windows.Forms.Panel();
            this.panelPersonalData = new System.Windows.Forms.Panel();
            this.buttonSetNormalHeartRate = new System.Windows.Forms.Button();
            this.labelBirthDateHint = new System.Windows.Forms.Label();
            this.tabMethodSettings = new System.Windows.Forms.TabPage();
            this.tableMethodSettings = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxInspectionSettings = new System.Windows.Forms.GroupBox();
            this.buttonDefaultInspectionSettings = new System.Windows.Forms.Button();
            this.panelInspectionSettings = new System.Windows.Forms.Panel();
            this.testSettingsPage_Home1 = new TorreNia.LanveMex.methods.physio.cardio.settings.home.TestSettingsPage_Home();
            this.groupBoxProcessingSettings = new System.Windows.Forms.GroupBox();
            this.buttonDefaultProcessingSettings = new System.Windows.Forms.Button();
            this.panelProcessingSettings = new System.Windows.Forms.Panel();
            this.processingSettingsPage_Home1 = new TorreNia.LanveMex.methods.physio.cardio.settings.home.ProcessingSettingsPage_Home();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.EntireForm = new System.Windows.Forms.Panel();
            this.groupBoxPassword.SuspendLayout();
            this.panelOKCancel.SuspendLayout();
            this.tabs.SuspendLayout();
            this.tabPersonalData.SuspendLayout();
            this.tablePersonalData.SuspendLayout();
            this.panelPassword.SuspendLayout();
            this.panelPersonalData.SuspendLayout();
            this.tabMethodSettings.SuspendLayout();
            this.tableMethodSettings.SuspendLayout();
            this.groupBoxInspectionSettings.SuspendLayout();
            this.panelInspectionSettings.SuspendLayout();
            this.groupBoxProcessingSettings.SuspendLayout();
            this.panelProcessingSettings.SuspendLayout();
            this.EntireForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.toolTip1.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.toolTip1.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            this.toolTip1.SetToolTip(this.labelName, resources.GetString("labelName.ToolTip"));
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.MinimumSize = new System.Drawing.Size(4, 22);
            this.textBoxName.Name = "textBoxName";
            this.toolTip1.SetToolTip(this.textBoxName, resources.GetString("textBoxName.ToolTip"));
            // 
            // labelGender
            // 
            resources.ApplyResources(this.labelGender, "labelGender");
            this.labelGender.Name = "labelGender";
            this.toolTip1.SetToolTip(this.labelGender, resources.GetString("labelGender.ToolTip"));
            // 
            // comboBoxGender
            // 
            resources.ApplyResources(this.comboBoxGender, "comboBoxGender");
            this.comboBoxGender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGender.FormattingEnabled = true;
            this.comboBoxGender.Name = "comboBoxGender";
            this.toolTip1.SetToolTip(this.comboBoxGender, resources.GetString("comboBoxGender.ToolTip"));
            // 
            // labelBirthDate
            // 
            resources.ApplyResources(this.labelBirthDate, "labelBirthDate");
            this.labelBirthDate.Name = "labelBirthDate";
            this.toolTip1.SetToolTip(this.labelBirthDate, resources.GetString("labelBirthDate.ToolTip"));
            // 
            // dateTimePickerBirthDate
            // 
            resources.ApplyResources(this.dateTimePickerBirthDate, "dateTimePickerBirthDate");
            this.dateTimePickerBirthDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerBirthDate.Name = "dateTimePickerBirthDate";
            this.toolTip1.SetToolTip(this.dateTimePickerBirthDate, resources.GetString("dateTimePickerBirthDate.ToolTip"));
            // 
            // groupBoxPassword
            // 
            resources.ApplyResources(this.groupBoxPassword, "groupBoxPassword");
            this.groupBoxPassword.Controls.Add(this.labelComment);
            this.groupBoxPassword.Controls.Add(this.labelPasswordCaption);
            this.groupBoxPassword.Controls.Add(this.labelPassword2);
            this.groupBoxPassword.Controls.Add(this.labelPassword1);
            this.groupBoxPassword.Controls.Add(this.textBoxPassword2);
            this.groupBoxPassword.Controls.Add(this.textBoxPassword1);
            this.groupBoxPassword.MinimumSize = new System.Drawing.Size(492, 162);
            this.groupBoxPassword.Name = "groupBoxPassword";
            this.groupBoxPassword.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBoxPassword, resources.GetString("groupBoxPassword.ToolTip"));
            // 
            // labelComment
            // 
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.Name = "labelComment";
            this.toolTip1.SetToolTip(this.labelComment, resources.GetString("labelComment.ToolTip"));
            this.labelComment.Click += new System.EventHandler(this.labelComment_Click);
            // 
            // labelPasswordCaption
            // 
            resources.ApplyResources(this.labelPasswordCaption, "labelPasswordCaption");
            this.labelPasswordCaption.Name = "labelPasswordCaption";
            this.toolTip1.SetToolTip(this.labelPasswordCaption, resources.GetString("labelPasswordCaption.ToolTip"));
            // 
            // labelPassword2
            // 
            resources.ApplyResources(this.labelPassword2, "labelPassword2");
            this.labelPassword2.Name = "labelPassword2";
            this.toolTip1.SetToolTip(this.labelPassword2, resources.GetString("labelPassword2.ToolTip"));
            // 
            // labelPassword1
            // 
            resources.ApplyResources(this.labelPassword1, "labelPassword1");
            this.labelPassword1.Name = "labelPassword1";
            this.toolTip1.SetToolTip(this.labelPassword1, resources.GetString("labelPassword1.ToolTip"));
            // 
            // textBoxPassword2
            // 
            resources.ApplyResources(this.textBoxPassword2, "textBoxPassword2");
            this.textBoxPassword2.MinimumSize = new System.Drawing.Size(4, 22);
            this.textBoxPassword2.Name = "textBoxPassword2";
            this.toolTip1.SetToolTip(this.textBoxPassword2, resources.GetString("textBoxPassword2.ToolTip"));
            this.textBoxPassword2.UseSystemPasswordChar = true;
            // 
            // textBoxPassword1
            // 
            resources.ApplyResources(this.textBoxPassword1, "textBoxPassword1");
            this.textBoxPassword1.MinimumSize = new System.Drawing.Size(4, 22);
            this.textBoxPassword1.Name = "textBoxPassword1";
            this.toolTip1.SetToolTip(this.textBoxPassword1, resources.GetString("textBoxPassword1.ToolTip"));
            this.textBoxPassword1.UseSystemPasswordChar = true;
            // 
            // labelPersonalDataCaption
            // 
            resources.ApplyResources(this.labelPersonalDataCaption, "labelPersonalDataCaption");
            this.labelPersonalDataCaption.Name = "labelPersonalDataCaption";
            this.toolTip1.SetToolTip(this.labelPersonalDataCaption, resources.GetString("labelPersonalDataCaption.ToolTip"));
            // 
            // panelOKCancel
            // 
            resources.ApplyResources(this.panelOKCancel, "panelOKCancel");
            this.panelOKCancel.Controls.Add(this.checkBoxShowPasswordFields);
            this.panelOKCancel.Controls.Add(this.buttonCancel);
            this.panelOKCancel.Controls.Add(this.buttonOK);
            this.panelOKCancel.Name = "panelOKCancel";
            this.toolTip1.SetToolTip(this.panelOKCancel, resources.GetString("panelOKCancel.ToolTip"));
            // 
            // checkBoxShowPasswordFields
            // 
            resources.ApplyResources(this.checkBoxShowPasswordFields, "checkBoxShowPasswordFields");
            this.checkBoxShowPasswordFields.Name = "checkBoxShowPasswordFields";
            this.toolTip1.SetToolTip(this.checkBoxShowPasswordFields, resources.GetString("checkBoxShowPasswordFields.ToolTip"));
            this.checkBoxShowPasswordFields.UseVisualStyleBackColor = true;
            this.checkBoxShowPasswordFields.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // tabs
            // 
            resources.ApplyResources(this.tabs, "tabs");
            this.tabs.Controls.Add(this.tabPersonalData);
            this.tabs.Controls.Add(this.tabMethodSettings);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.TabStop = false;
            this.toolTip1.SetToolTip(this.tabs, resources.GetString("tabs.ToolTip"));
            // 
            // tabPersonalData
            // 
            resources.ApplyResources(this.tabPersonalData, "tabPersonalData");
            this.tabPersonalData.Controls.Add(this.tablePersonalData);
            this.tabPersonalData.Name = "tabPersonalData";
            this.toolTip1.SetToolTip(this.tabPersonalData, resources.GetString("tabPersonalData.ToolTip"));
            this.tabPersonalData.UseVisualStyleBackColor = true;
            // 
            // tablePersonalData
            // 
            resources.ApplyResources(this.tablePersonalData, "tablePersonalData");
            this.tablePersonalData.Controls.Add(this.panelPassword, 0, 1);
            this.tablePersonalData.Controls.Add(this.panelPersonalData, 0, 0);
            this.tablePersonalData.Name = "tablePersonalData";
            this.toolTip1.SetToolTip(this.tablePersonalData, resources.GetString("tablePersonalData.ToolTip"));
            // 
            // panelPassword
            // 
            resources.ApplyResources(this.panelPassword, "panelPassword");
            this.panelPassword.Controls.Add(this.groupBoxPassword);
            this.panelPassword.Name = "panelPassword";
            this.toolTip1.SetToolTip(this.panelPassword, resources.GetString("panelPassword.ToolTip"));
            // 
            // panelPersonalData
            // 
            resources.ApplyResources(this.panelPersonalData, "panelPersonalData");
            this.panelPersonalData.Controls.Add(this.buttonSetNormalHeartRate);
            this.panelPersonalData.Controls.Add(this.labelPersonalDataCaption);
            this.panelPersonalData.Controls.Add(this.labelName);
            this.panelPersonalData.Controls.Add(this.textBoxName);
            this.panelPersonalData.Controls.Add(this.dateTimePickerBirthDate);
            this.panelPersonalData.Controls.Add(this.labelGender);
            this.panelPersonalData.Controls.Add(this.labelBirthDateHint);
            this.panelPersonalData.Controls.Add(this.labelBirthDate);
            this.panelPersonalData.Controls.Add(this.comboBoxGender);
            this.panelPersonalData.Name = "panelPersonalData";
            this.toolTip1.SetToolTip(this.panelPersonalData, resources.GetString("panelPersonalData.ToolTip"));
            // 
            // buttonSetNormalHeartRate
            // 
            resources.ApplyResources(this.buttonSetNormalHeartRate, "buttonSetNormalHeartRate");
            this.buttonSetNormalHeartRate.Name = "buttonSetNormalHeartRate";
            this.toolTip1.SetToolTip(this.buttonSetNormalHeartRate, resources.GetString("buttonSetNormalHeartRate.ToolTip"));
            this.buttonSetNormalHeartRate.UseVisualStyleBackColor = true;
            this.buttonSetNormalHeartRate.Click += new System.EventHandler(this.buttonSetNormalHeartRate_Click);
            // 
            // labelBirthDateHint
            // 
            resources.ApplyResources(this.labelBirthDateHint, "labelBirthDateHint");
            this.labelBirthDateHint.Name = "labelBirthDateHint";
            this.toolTip1.SetToolTip(this.labelBirthDateHint, resources.GetString("labelBirthDateHint.ToolTip"));
            // 
            // tabMethodSettings
            // 
            resources.ApplyResources(this.tabMethodSettings, "tabMethodSettings");
            this.tabMethodSettings.Controls.Add(this.tableMethodSettings);
            this.tabMethodSettings.Name = "tabMethodSettings";
            this.toolTip1.SetToolTip(this.tabMethodSettings, resources.GetString("tabMethodSettings.ToolTip"));
            this.tabMethodSettings.UseVisualStyleBackColor = true;
            // 
            // tableMethodSettings
            // 
            resources.ApplyResources(this.tableMethodSettings, "tableMethodSettings");
            this.tableMethodSettings.Controls.Add(this.groupBoxInspectionSettings, 0, 0);
            this.tableMethodSettings.Controls.Add(this.groupBoxProcessingSettings, 0, 1);
            this.tableMethodSettings.Name = "tableMethodSettings";
            this.toolTip1.SetToolTip(this.tableMethodSettings, resources.GetString("tableMethodSettings.ToolTip"));
            // 
            // groupBoxInspectionSettings
            // 
            resources.ApplyResources(this.groupBoxInspectionSettings, "groupBoxInspectionSettings");
            this.groupBoxInspectionSettings.Controls.Add(this.buttonDefaultInspectionSettings);
            this.groupBoxInspectionSettings.Controls.Add(this.panelInspectionSettings);
            this.groupBoxInspectionSettings.Name = "groupBoxInspectionSettings";
            this.groupBoxInspectionSettings.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBoxInspectionSettings, resources.GetString("groupBoxInspectionSettings.ToolTip"));
            // 
            // buttonDefaultInspectionSettings
            // 
            resources.ApplyResources(this.buttonDefaultInspectionSettings, "buttonDefaultInspectionSettings");
            this.buttonDefaultInspectionSettings.Name = "buttonDefaultInspectionSettings";
            this.toolTip1.SetToolTip(this.buttonDefaultInspectionSettings, resources.GetString("buttonDefaultInspectionSettings.ToolTip"));
            this.buttonDefaultInspectionSettings.UseVisualStyleBackColor = true;
            this.buttonDefaultInspectionSettings.Click += new System.EventHandler(this.buttonDefaultInspectionSettings_Click);
            // 
            // panelInspectionSettings
            // 
            resources.ApplyResources(this.panelInspectionSettings, "panelInspectionSettings");
            this.panelInspectionSettings.Controls.Add(this.testSettingsPage_Home1);
            this.panelInspectionSettings.Name = "panelInspectionSettings";
            this.toolTip1.SetToolTip(this.panelInspectionSettings, resources.GetString("panelInspectionSettings.ToolTip"));
            // 
            // testSettingsPage_Home1
            // 
            resources.ApplyResources(this.testSettingsPage_Home1, "testSettingsPage_Home1");
            this.testSettingsPage_Home1.Name = "testSettingsPage_Home1";
            this.toolTip1.SetToolTip(this.testSettingsPage_Home1, resources.GetString("testSettingsPage_Home1.ToolTip"));
            // 
            // groupBoxProcessingSettings
            // 
            resources.ApplyResources(this.groupBoxProcessingSettings, "groupBoxProcessingSettings");
            this.groupBoxProcessingSettings.Controls.Add(this.buttonDefaultProcessingSettings);
            this.groupBoxProcessingSettings.Controls.Add(this.panelProcessingSettings);
            this.groupBoxProcessingSettings.Name = "groupBoxProcessingSettings";
            this.groupBoxProcessingSettings.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBoxProcessingSettings, resources.GetString("groupBoxProcessingSettings.ToolTip"));
            // 
            // buttonDefaultProcessingSettings
            // 
            resources.ApplyResources(this.buttonDefaultProcessingSettings, "buttonDefaultProcessingSettings");
            this.buttonDefaultProcessingSettings.Name = "buttonDefaultProcessingSettings";
            this.toolTip1.SetToolTip(this.buttonDefaultProcessingSettings, resources.GetString("buttonDefaultProcessingSettings.ToolTip"));
            this.buttonDefaultProcessingSettings.UseVisualStyleBackColor = true;
            this.buttonDefaultProcessingSettings.Click += new System.EventHandler(this.buttonDefaultProcessingSettings_Click);
            // 
            // panelProcessingSettings
            // 
            resources.ApplyResources(this.panelProcessingSettings, "panelProcessingSettings");
            this.panelProcessingSettings.Controls.Add(this.processingSettingsPage_Home1);
            this.panelProcessingSettings.Name = "panelProcessingSettings";
            this.toolTip1.SetToolTip(this.panelProcessingSettings, resources.GetString("panelProcessingSettings.ToolTip"));
            // 
            // processingSettingsPage_Home1
            // 
            resources.ApplyResources(this.processingSettingsPage_Home1, "processingSettingsPage_Home1");
            this.processingSettingsPage_Home1.Name = "processingSettingsPage_Home1";
            this.toolTip1.SetToolTip(this.processingSettingsPage_Home1, resources.GetString("processingSettingsPage_Home1.ToolTip"));
            // 
            // EntireForm
            // 
            resources.ApplyResources(this.EntireForm, "EntireForm");
            this.EntireForm.Controls.Add(this.panelOKCancel);
            this.EntireForm.Controls.Add(this.tabs);
            this.EntireForm.Name = "EntireForm";
            this.toolTip1.SetToolTip(this.EntireForm, resources.GetString("EntireForm.ToolTip"));
            // 
            // UserDetailForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.EntireForm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserDetailForm";
            this.ShowInTaskbar = false;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.UserDetailForm_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.UserDetailForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.UserDetailForm_HelpRequested);
            this.groupBoxPassword.ResumeLayout(false);
            this.groupBoxPassword.PerformLayout();
            this.panelOKCancel.ResumeLayout(false);
            this.panelOKCancel.PerformLayout();
            this.tabs.ResumeLayout(false);
            this.tabPersonalData.ResumeLayout(false);
            this.tabPersonalData.PerformLayout();
            this.tablePersonalData.ResumeLayout(false);
            this.panelPassword.ResumeLayout(false);
            this.panelPersonalData.ResumeLayout(false);
            this.panelPersonalData.PerformLayout();
            this.tabMethodSettings.ResumeLayout(false);
            this.tableMethodSettings.ResumeLayout(false);
            this.groupBoxInspectionSettings.ResumeLayout(false);
            this.groupBoxInspectionSettings.PerformLayout();
            this.panelInspectionSettings.ResumeLayout(false);
            this.groupBoxProcessingSettings.ResumeLayout(false);
            this.panelProcessingSettings.ResumeLayout(false);
            this.EntireForm.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// True by default so the password panel is visible until Load decides otherwise.
        /// </summary>
        private bool m_bPasswordFieldsVisible = true;
        /// <summary>
        /// False unless SetPersonalInformationAndSettings ran, which hides the password fields on
        /// load.
        /// </summary>
        private bool m_bUserHasPassword;
        #region Constructors
        public UserDetailForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The checkbox is hidden, so its toggle handler only runs if the checkbox is shown
            // again.
            checkBoxShowPasswordFields.Visible = false;
            // Must follow InitializeComponent, because it fills comboBoxGender, which the designer
            // code creates.
            InitGenderList();
        }
        #endregion

        #region Public declarations
        /// <summary>
        /// Hook for derived forms deciding whether the typed password is written back to the user.
        /// </summary>
        public virtual bool IsPasswordModified()
        {
            // Always true here, so GetPersonalInformationAndSettings always overwrites the user's
            // password.
            return true;
        }

        /// <summary>
        /// Run once per instance from the constructor; a second call would throw, because
        /// Dictionary.Add rejects the keys already present.
        /// </summary>
        private void InitGenderList()
        {
            // Empties whatever list the designer put in, so the box holds exactly the two wrappers
            // added below.
            comboBoxGender.Items.Clear();
            _mGenderListBoxItems.Add(Patient.PatientGender.Male, new GenderWrapper(Patient.PatientGender.Male));
            _mGenderListBoxItems.Add(Patient.PatientGender.Female, new GenderWrapper(Patient.PatientGender.Female));

            // The very instances stored in the dictionary are added, so assigning one of them to
            // SelectedItem finds it in the list; Male comes first, Female second.
            this.comboBoxGender.Items.Add(_mGenderListBoxItems[Patient.PatientGender.Male]);
            this.comboBoxGender.Items.Add(_mGenderListBoxItems[Patient.PatientGender.Female]);
        }
        #endregion
        #region Public properties
        /// <summary>
        /// Hidden from the designer property grid; the value is set from code, mainly by Load and
        /// the checkbox handler.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ShowPasswordFields
        {
            get { return m_bPasswordFieldsVisible; }
            set
            { 
                // The old value is compared before it is overwritten; this comparison drives the
                // early return below.
                bool bPasswordFieldVisibilityOptionChanged = 
                    (m_bPasswordFieldsVisible != value);

                m_bPasswordFieldsVisible = value;

                // An unchanged value returns early, so the panel's visibility is only touched on a
                // real change.
                if(!bPasswordFieldVisibilityOptionChanged)
                {
                    return;
                }

                // The whole panelPassword, group box and labels included, is shown or hidden as
                // one unit.
                if (m_bPasswordFieldsVisible == true)
                {
                    panelPassword.Visible = true;
                }

                else
                {
                    panelPassword.Visible = false;
                }
            }
        }

        /// <summary>
        /// Writes the form's values into each non-null member of upias; the name text goes into
        /// both the patient and the user.
        /// </summary>
        public void GetPersonalInformationAndSettings(UserDetailForm.UserPersonalInformationAndSettings upias)
        {
            User aUser = upias.user;
            Patient aPatient = upias.patient;
            TestSettings aTestSettings = upias.testSettings;
            ProcessingSettings aProcessingSettings = upias.processingSettings;


            if(null != aPatient)
            {
                // The picker's full DateTime value is copied, time part included.
                aPatient.BirthDate = dateTimePickerBirthDate.Value;
                aPatient.Name = textBoxName.Text;

                // No selection maps to Unknown, the only way Unknown reaches the patient.
                aPatient.Gender = (null == comboBoxGender.SelectedItem) 
                    ? Patient.PatientGender.Unknown
                    : ((GenderWrapper)comboBoxGender.SelectedItem).Gender;
            }

            if(null != aUser)
            {
                aUser.Name = textBoxName.Text;
                // This class always answers true, so the stored password is replaced by Password1,
                // even when it is empty; derived forms can override IsPasswordModified to keep it.
                if (IsPasswordModified())
                {
                    aUser.Password = Password1;
                }
            }

            if (null != aTestSettings)
            {
                // Values come from the page, not from the stored object, so the caller's object
                // receives on-screen edits.
                aTestSettings.CopyFrom(m_InspectionSettingsUI.GetPreferences());
            }

            if (null != aProcessingSettings)
            {
                // Relies on m_ProcessingSettingsUI, which the ProcessingSettings setter creates
                // during Load.
                aProcessingSettings.CopyFrom(m_ProcessingSettingsUI.GetPreferences());
            }
        }

        /// <summary>
        /// Loads patient fields into the controls and stores the settings objects for Load; it
        /// reads upias.user only for HasPassword.
        /// </summary>
        internal void SetPersonalInformationAndSettings(UserDetailForm.UserPersonalInformationAndSettings upias)
        {
            User aUser = upias.user;
            Patient aPatient = upias.patient;
            TestSettings aTestSettings = upias.testSettings;
            ProcessingSettings aProcessingSettings = upias.processingSettings;

            // Unlike GetPersonalInformationAndSettings, this has no null checks: upias.patient and
            // upias.user must be set.
            textBoxName.Text = aPatient.Name;
            // Both boxes start empty, so Password1 stays empty unless the user types, and an empty
            // string is then written back by GetPersonalInformationAndSettings.
            textBoxPassword1.Text = String.Empty;
            textBoxPassword2.Text = String.Empty;
            // Only Male and Female are keys in the gender dictionary; any other value, Unknown
            // included, leaves the combo box with no selection.
            comboBoxGender.SelectedItem = _mGenderListBoxItems.ContainsKey(aPatient.Gender) ? _mGenderListBoxItems[aPatient.Gender] : null;
            // A DateTimePicker rejects a value outside its MinDate and MaxDate range with
            // ArgumentOutOfRangeException.
            dateTimePickerBirthDate.Value = aPatient.BirthDate;

            // This flag is read only in Load, where false hides the password panel.
            m_bUserHasPassword = aUser.HasPassword;

            // These only store the objects; the settings pages are built from them in Load, so
            // this must be called before the form is shown for the values to appear.
            if (null != aTestSettings)
            {
                m_InspectionSettings = aTestSettings;
            }
            if (null != aProcessingSettings)
            {
                m_ProcessingSettings = aProcessingSettings;
            }
        }

        /// <summary>
        /// Returns the raw box text, untrimmed, so differing whitespace makes the two passwords
        /// differ in OnCheckDataEvent.
        /// </summary>
        public string Password1
        {
            get { return textBoxPassword1.Text; }
        }

        public string Password2
        {
            get { return textBoxPassword2.Text; }
        }

        /// <summary>
        /// These properties hand out the controls themselves rather than values, so outside code
        /// can read them or move focus to them.
        /// </summary>
        public Control UserNameControl
        {
            get { return textBoxName; }
        }

        public Control UserGenderControl
        {
            get { return comboBoxGender;}
        }

        public Control UserBirthDateControl
        {
            get { return dateTimePickerBirthDate;}
        }

        public Control UserPasswordControl
        {
            get { return textBoxPassword1;}
        }
        #endregion

        #region Inspection and Processing Settings
        /// <summary>
        /// Each form starts from the factory's settings; the as-cast yields null when that category
        /// holds another type, and then no page is installed.
        /// </summary>
        private ITestSettings m_InspectionSettings = CreateHrvTestSettings();
        /// <summary>
        /// Null until the InspectionSettings setter creates a page; the OK, default and heart-rate
        /// handlers call through it.
        /// </summary>
        private ISettingsUI  m_InspectionSettingsUI;

        private void RemoveSettingsPageFromPanel(Panel panel)
        {
            panel.Controls.Clear();
        }

        private void InstallSettingsPageToPanel(Panel panel, Control settingsPage)
        {
            // Setting Parent adds the page to the form first; panel.Controls.Add then moves it, so
            // the panel ends up as its parent.
            settingsPage.Parent = this;
            settingsPage.Dock = DockStyle.Fill;
            settingsPage.Visible = true;
            panel.Controls.Add(settingsPage);
        }

        protected static TestSettings CreateHrvTestSettings()
        {
            // Builds a new method object from the factory and takes the examination-settings
            // entry, or null when that entry is not TestSettings.
            var testSettings = StaticMethodFactory.CreateMethod().GetMethodSettings()[Category.ExaminationSettings] as TestSettings;
            return testSettings;
        }

        [System.ComponentModel.Browsable(false)]	
        public ITestSettings InspectionSettings
        {
            get
            {
                // While a page exists its current on-screen values win over the stored object, so
                // unsaved edits are returned.
                if (null != m_InspectionSettingsUI)
                {
                    // GetPreferences can throw InvalidUserInputException, as button1_Click
                    // expects; in this getter that exception reaches the caller.
                    return (ITestSettings)m_InspectionSettingsUI.GetPreferences();
                }
                return m_InspectionSettings;
            }
            set
            {
                // The old page is removed first so the panel never holds two pages; Controls.Clear
                // does not dispose it.
                RemoveSettingsPageFromPanel(panelInspectionSettings);
                m_InspectionSettings = value;
                if (null != m_InspectionSettings)
                {
                    // Each assignment creates a fresh page at UILevel.Normal; the page from an
                    // earlier assignment is only removed from the panel.
                    m_InspectionSettingsUI = m_InspectionSettings.CreateUI(UILevel.Normal);
                    if (null != m_InspectionSettingsUI)
                    {
                        InstallSettingsPageToPanel(panelInspectionSettings, m_InspectionSettingsUI.GetTabPage());
                        // The page is filled from the stored settings after it is placed in the
                        // panel.
                        m_InspectionSettingsUI.SetPreferences(m_InspectionSettings);
                    }
                }
            }
        }


        /// <summary>
        /// Typed as ISettings, so any settings object can be assigned; the factory default is the
        /// processing-settings entry as ProcessingSettings.
        /// </summary>
        private ISettings m_ProcessingSettings = CreateHrvProcessingSettings();
        private ISettingsUI m_ProcessingSettingsUI;

        protected static ProcessingSettings CreateHrvProcessingSettings()
        {
            var processingSettings = StaticMethodFactory.CreateMethod().GetMethodSettings()[Category.ProcessingSettings] as ProcessingSettings;
            return processingSettings;
        }

        [System.ComponentModel.Browsable(false)]
        public ISettings ProcessingSettings
        {
            get
            {
                // As with the inspection page, the live page values take precedence over the
                // stored object once Load has created the page.
                if (null != m_ProcessingSettingsUI)
                {
                    return m_ProcessingSettingsUI.GetPreferences();
                }

                return m_ProcessingSettings;
            }
            set
            {
                // Clears the processing panel before the new page goes in, so the panel holds at
                // most one page.
                RemoveSettingsPageFromPanel(panelProcessingSettings);
                m_ProcessingSettings = value;
                if (null != m_ProcessingSettings)
                {
                    m_ProcessingSettingsUI = m_ProcessingSettings.CreateUI(UILevel.Normal);
                    if (null != m_ProcessingSettingsUI)
                    {
                        InstallSettingsPageToPanel(panelProcessingSettings, m_ProcessingSettingsUI.GetTabPage());
                        // The page shows the stored values only after this call; before it, the
                        // page holds whatever CreateUI produced.
                        m_ProcessingSettingsUI.SetPreferences(m_ProcessingSettings);
                    }
                }
            }
        }
        #endregion
         
     
        #region Privates

        /// <summary>
        /// OK runs three checks in this order: inspection-page input, CheckDataEvent subscribers,
        /// then the password match; the first failure stops the rest.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            try
            {
               // The result is discarded; the call is made so the page validates its input and
               // names the control that failed.
               m_InspectionSettingsUI.GetPreferences();
            }
            catch (InvalidUserInputException ex)
            {
                MessageBox.Show(ex.Message);
                // The exception names the control that failed, and focus moves there so the user
                // can correct it at once.
                ex.m_FailingControl.Focus();
                return;
            }

            try
            {
                // Subscribers run first; a subscriber that throws InvalidUserDataException keeps
                // the dialog open with no message of its own.
                OnCheckDataEvent();
            }
            catch (UserDetailForm.InvalidUserDataException)
            {
                return;
            }

            // Setting DialogResult before Close makes ShowDialog return OK to the caller, who then
            // reads the values back.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void UserDetailForm_Load(object sender, System.EventArgs e)
        {
            // Assigning through the property setters builds and fills the settings pages now, from
            // whatever Set stored earlier or the factory defaults.
            this.InspectionSettings = m_InspectionSettings;
            this.ProcessingSettings = m_ProcessingSettings;

            // Focus is put on the name box as the form loads.
            textBoxName.Focus();

            // Holding Shift while the form loads, or running in the designer, keeps AutoSize and
            // leaves the password fields visible.
            if((ModifierKeys & Keys.Shift) == 0 && !DesignMode)
            {
                // AutoSize is switched off only on this path, so a form loaded with Shift held
                // keeps the designer's AutoSize setting.
                this.AutoSize = false;
                // Password fields stay hidden for a user without a password, unless Shift was
                // held.
                if (false == m_bUserHasPassword)
                {
                    // Goes through the property, whose early return leaves the panel alone if it
                    // is already hidden.
                    ShowPasswordFields = false;
                }
            }
        }

        
        private void UserDetailForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 and the title-bar help button both open the same help topic.
            this.ShowContextHelp();
        }

        private void UserDetailForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.ShowContextHelp();
        }

        void ShowContextHelp()
        {
            // The topic id is a fixed string passed unchanged to HelpManager, with this form as
            // the owner.
            HelpManager.ShowHelpTopicById(this,"03020100");
        }
        #endregion

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // This flips the current state rather than reading Checked, so the two stay in step
            // only if nothing else sets ShowPasswordFields.
            ShowPasswordFields = !ShowPasswordFields;
        }
                

        /// <summary>
        /// Default() acts on the page only; m_InspectionSettings keeps its values until they are
        /// read back through the page.
        /// </summary>
        private void buttonDefaultInspectionSettings_Click(object sender, EventArgs e)
        {
            // Resets only the values on the page; the stored settings change when they are read
            // back.
            this.m_InspectionSettingsUI.Default();
        }

        private void buttonDefaultProcessingSettings_Click(object sender, EventArgs e)
        {
            // Same as the inspection button, for the processing page; the stored object is not
            // changed here.
            this.m_ProcessingSettingsUI.Default();
        }

        private void labelComment_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens a small dialog to edit the personal normal heart rate inside the processing
        /// settings currently on the page.
        /// </summary>
        private void buttonSetNormalHeartRate_Click(object sender, EventArgs e)
        {
            try
            {
                // If the page returns something other than ProcessingSettings, the button does
                // nothing.
                ProcessingSettings processingSettings = this.m_ProcessingSettingsUI.GetPreferences() as ProcessingSettings;
                if (null != processingSettings)
                {
                    // The dialog is owned by this form, so it stays above it while ShowDialog
                    // waits.
                    NormalHeartRateInputForm form = new NormalHeartRateInputForm();
                    form.Owner = this;
                    // The stored rate is rounded to whole beats with Math.Round's default to-even
                    // rule, e.g. 72.5 gives 72 and 73.5 gives 74.
                    form.HeartRateBpm = (int)Math.Round(processingSettings.personalNorm.NormalHeartRate);
                    // The input form accepts from 20 to 220 beats per minute; these bounds are
                    // passed in here rather than read from the settings.
                    form.MinAcceptableHeartRateBpm = 20;
                    form.MaxAcceptableHeartRateBpm = 220;
                    // The value is kept so that a dialog closed with OK but no edit leaves the
                    // fractional stored rate untouched.
                    int currentValue = form.HeartRateBpm;
                    if ((System.Windows.Forms.DialogResult.OK == form.ShowDialog())
                        && (currentValue != form.HeartRateBpm))
                    {
                        // A whole number is stored, and it goes into the object returned by
                        // GetPreferences above, not into m_ProcessingSettings directly.
                        processingSettings.personalNorm.NormalHeartRate = form.HeartRateBpm;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure is logged and swallowed, so the user dialog stays open and
                // unchanged.
                this.log.Error(exc);
            }
        }

    }
}

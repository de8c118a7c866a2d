/*
 * Edit variant of the user details dialog. On load, both password boxes show a placeholder, and
 * typing in them is tracked so that a password counts as changed only when neither box still holds
 * the placeholder. CheckForModifications reads the dialog's current values into fresh objects
 * through the base form and compares selected fields with the snapshot it is given.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.methods.physio.cardio.settings;

namespace TorreNia.LanveMex.shell.personal.users
{
    public class EditUserDetailsForm : UserDetailForm
    {
        #region Construction

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditUserDetailsForm));
            this.SuspendLayout();
            // 
            // textBoxPassword2
            // 
            resources.ApplyResources(this.textBoxPassword2, "textBoxPassword2");
            this.textBoxPassword2.TextChanged += new System.EventHandler(this.textBoxPassword1or2_TextChanged);
            // 
            // textBoxPassword1
            // 
            resources.ApplyResources(this.textBoxPassword1, "textBoxPassword1");
            this.textBoxPassword1.TextChanged += new System.EventHandler(this.textBoxPassword1or2_TextChanged);
            // 
            // EditUserDetailsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "EditUserDetailsForm";
            this.Load += new System.EventHandler(this.EditUserDetailsForm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Set by TextChanged on either password box and cleared at the end of Load.
        /// </summary>
        private bool m_bPasswordTextboxEdited = false;

        public EditUserDetailsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns true at the first difference in name, birth date, gender, interval count limit
        /// or processing settings. The password is not compared here; IsPasswordModified covers it.
        /// </summary>
        public bool CheckForModifications(UserDetailForm.UserPersonalInformationAndSettings initial_data)
        {
            User user = initial_data.user;
            Patient patient = initial_data.patient;
            TestSettings testSettings = initial_data.testSettings;
            ProcessingSettings processingSettings = initial_data.processingSettings;

            // Fresh objects receive the current values, so the caller's initial snapshot is never
            // overwritten during the comparison.
            Patient patientWork = new Patient();
            User userWork = new User();
            TestSettings testSettingsWork = UserDetailForm.CreateHrvTestSettings();
            ProcessingSettings processingSettingsWork = UserDetailForm.CreateHrvProcessingSettings();

            
            GetPersonalInformationAndSettings(
                    new UserDetailForm.UserPersonalInformationAndSettings(
                        userWork,
                        patientWork,
                        testSettingsWork,
                        processingSettingsWork));

            //
            // Compare initial data with modified data
            //
            if (userWork.Name != user.Name)
            {
                return true;
            }

            if (patientWork.BirthDate != patient.BirthDate)
            {
                return true;
            }

            if (patientWork.Gender != patient.Gender)
            {
                return true;
            }

            // Of the test settings, only the interval count limit is compared; other differences
            // there count as no change.
            if (testSettingsWork.m_IntervalCountLimit != testSettings.m_IntervalCountLimit)
            {
                return true;
            }

            // The result depends on how ProcessingSettings implements Equals.
            if (!processingSettingsWork.Equals(processingSettings))
            {
                return true;
            }

            return false;
        }

        public override bool IsPasswordModified()
        {
            if (m_bPasswordTextboxEdited)
            {
                // Example: the user types "abc" into the first box but leaves the placeholder in
                // the second, which gives false; typing into both gives true. Typing and then
                // restoring the exact placeholder also gives false.
                if (textBoxPassword1.Text == strings.stars_for_password_field ||
                    textBoxPassword2.Text == strings.stars_for_password_field)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        private void EditUserDetailsForm_Load(object sender, EventArgs e)
        {
            textBoxPassword1.Text = strings.stars_for_password_field;
            textBoxPassword2.Text = strings.stars_for_password_field;
            // Setting the placeholder text above raises TextChanged and sets the flag, so it must
            // be cleared after those two assignments.
            m_bPasswordTextboxEdited = false;
        }

        /// <summary>
        /// One handler serves both password boxes.
        /// </summary>
        private void textBoxPassword1or2_TextChanged(object sender, EventArgs e)
        {
            m_bPasswordTextboxEdited = true;
        }
        #endregion
    }
}

/*
 * Dialog that edits a heart rate in beats per minute. The caller sets HeartRateBpm and the limits
 * before showing it, Load copies the current rate into the text box, and on closing with OK the
 * text is parsed and range-checked. An invalid entry cancels the close, so the dialog stays open
 * and HeartRateBpm keeps its old value; only an accepted value is stored for the caller to read
 * back.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using TorreNia.LanveMex.common.gui.messagebox;

namespace TorreNia.LanveMex.shell.personal.users
{
    public partial class NormalHeartRateInputForm : Form
    {
        #region Properties
        private int _HeartRateBpm = 72; // typical
        public int HeartRateBpm
        {
            get { return _HeartRateBpm; }
            set { _HeartRateBpm = value; }
        }

        /// <summary>
        /// No initializer, so the lower limit is 0 unless the caller sets it.
        /// </summary>
        private int _MinAcceptableHeartRateBpm;
        public int MinAcceptableHeartRateBpm
        {
            get { return _MinAcceptableHeartRateBpm; }
            set { _MinAcceptableHeartRateBpm = value; }
        }

        private int _MaxAcceptableHeartRateBpm = 220; // Max heartrate
        public int MaxAcceptableHeartRateBpm
        {
            get { return _MaxAcceptableHeartRateBpm; }
            set { _MaxAcceptableHeartRateBpm = value; }
        }
        #endregion
 
        public NormalHeartRateInputForm()
        {
            InitializeComponent();
        }

        private void NormalHeartRateInputForm_Load(object sender, EventArgs e)
        {
            NormalHeartRate.Text = _HeartRateBpm.ToString();
        }

        private void NormalHeartRateInputForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Skipping validation on Cancel lets the Cancel button close the dialog even when the
            // text box holds an invalid entry.
            if (DialogResult == DialogResult.Cancel)
                return; // no need

            try
            {
                // Empty, non-numeric or out-of-int-range text makes Parse throw; the catch below
                // cancels the close without showing any message, so for "abc" the dialog just
                // stays open.
                int value = int.Parse(NormalHeartRate.Text, NumberStyles.Integer);

                if (CheckNewHeartRateAcceptableWithWarningMessageBox(value))
                    _HeartRateBpm = value;
                else
                    e.Cancel = true;
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        private bool CheckNewHeartRateAcceptableWithWarningMessageBox(int newValue)
        {
            string message;

            // Both limits are inclusive: with the default maximum of 220, an entry of 220 is
            // accepted and 221 shows the too-high warning.
            if (newValue > _MaxAcceptableHeartRateBpm)
            {
                message = string.Format(strings.heart_rate_value_too_high_template, newValue, _MaxAcceptableHeartRateBpm);

            }
            else if (newValue < _MinAcceptableHeartRateBpm)
            {
                message = string.Format(strings.heart_rate_value_too_low_template, newValue, _MinAcceptableHeartRateBpm);
            }
            else
            {
                return true;
            }

            // The warning is shown before returning false, so the user learns why the dialog did
            // not close.
            TorreNia.LanveMex.common.gui.messagebox.MessageBox.Show(this, message, MessageBoxIcon.Warning);
            return false;
        }


    }
}

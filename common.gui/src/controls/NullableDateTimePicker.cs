/*
 * Wraps DateTimePicker with a null flag, m_IsNull, that Text, Value, key presses and the calendar
 * close-up set or clear; every change of the flag, CustomFormat or FormatEx goes through
 * ApplyFormat, which picks the display format. OnValueChanged takes back user edits when ReadOnly,
 * remembers the last accepted value and moves LinkedTo forward so it never precedes this picker,
 * while m_Setting tells that handler apart from sets made through Value.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.gui.controls
{
    /// <summary>
    /// A date picker that may hold no date: empty Text clears it and shows a blank field, and
    /// Delete or Backspace clears it too. Text is read and written in CustomFormat.
    /// </summary>
    public class NullableDateTimePicker : DateTimePicker
    {
        [Flags]
        public enum dtpCustomExtensions
        {
            None = 0,
            /// <summary>Shown in CustomFormat rather than the short date pattern.</summary>
            DateTime = 1,
            /// <summary>Typed text may give the year without its century.</summary>
            yroNoCentury = 2
        }

        private bool m_IsNull;
        private string m_CustomFormat;
        private dtpCustomExtensions m_FormatEx = dtpCustomExtensions.None;
        private NullableDateTimePicker m_LinkedTo;
        private bool m_ReadOnly;
        private bool m_ShowButtons = true;
        /// <summary>
        /// Last accepted value, restored when the user edits a ReadOnly picker.
        /// </summary>
        private DateTime m_LastValue;
        /// <summary>
        /// True while the Value setter runs, so OnValueChanged accepts the change even under
        /// ReadOnly.
        /// </summary>
        private bool m_Setting;

        public NullableDateTimePicker()
        {
            m_LastValue = base.Value;
            ApplyFormat();
        }

        public new string CustomFormat
        {
            get { return m_CustomFormat; }
            set
            {
                m_CustomFormat = value;
                ApplyFormat();
            }
        }

        public dtpCustomExtensions FormatEx
        {
            get { return m_FormatEx; }
            set
            {
                m_FormatEx = value;
                ApplyFormat();
            }
        }

        /// <summary>
        /// A picker kept not earlier than this one: the end of a date range.
        /// </summary>
        public NullableDateTimePicker LinkedTo
        {
            get { return m_LinkedTo; }
            set { m_LinkedTo = value; }
        }

        /// <summary>
        /// When set, changes made by the user are taken back.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        /// <summary>
        /// Kept for the designer; the drop-down button is always shown.
        /// </summary>
        public bool ShowButtons
        {
            get { return m_ShowButtons; }
            set { m_ShowButtons = value; }
        }

        public new DateTime Value
        {
            get { return base.Value; }
            set
            {
                m_Setting = true;
                try
                {
                    base.Value = value;
                    // Runs even when base.Value did not change and raised no ValueChanged, so
                    // assigning the current date still clears a null picker.
                    SetNull(false);
                }
                finally
                {
                    m_Setting = false;
                }
            }
        }

        public override string Text
        {
            get { return m_IsNull ? String.Empty : base.Text; }
            set
            {
                if (value == null || value.Length == 0)
                {
                    SetNull(true);
                    return;
                }
                DateTime date;
                // Text is parsed in CustomFormat even when FormatEx lacks DateTime and the field
                // shows the short date.
                string format = m_CustomFormat != null ? m_CustomFormat : CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                // With yroNoCentury and format dd.MM.yyyy, "05.03.24" fails the first exact parse
                // and is read by the second with dd.MM.yy; text neither matches goes to
                // DateTime.Parse, which throws FormatException if it is no date.
                if (!DateTime.TryParseExact(value, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                    && !((m_FormatEx & dtpCustomExtensions.yroNoCentury) != 0
                        && DateTime.TryParseExact(value, format.Replace("yyyy", "yy"), CultureInfo.CurrentCulture, DateTimeStyles.None, out date)))
                {
                    date = DateTime.Parse(value, CultureInfo.CurrentCulture);
                }
                Value = date;
            }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            // A user edit under ReadOnly is answered by assigning m_LastValue through Value; that
            // nested ValueChanged runs with m_Setting set, so it is accepted and raises the event
            // with the old date, while this call returns without raising it.
            if (m_ReadOnly && !m_Setting)
            {
                Value = m_LastValue;
                return;
            }
            m_LastValue = base.Value;
            SetNull(false);
            // Assigning through the linked picker's Value lets it move its own LinkedTo in turn.
            if (m_LinkedTo != null && m_LinkedTo.Value < base.Value)
            {
                m_LinkedTo.Value = base.Value;
            }
            base.OnValueChanged(e);
        }

        protected override void OnCloseUp(EventArgs e)
        {
            if (!m_ReadOnly)
            {
                // A date picked from the calendar shows even when it equals the stored value and
                // no ValueChanged follows.
                SetNull(false);
            }
            base.OnCloseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!m_ReadOnly && (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back))
            {
                SetNull(true);
                // Handled keeps the base picker from acting on the key.
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        private void SetNull(bool isNull)
        {
            if (m_IsNull != isNull)
            {
                m_IsNull = isNull;
                ApplyFormat();
            }
        }

        private void ApplyFormat()
        {
            if (m_IsNull)
            {
                Format = DateTimePickerFormat.Custom;
                // A single space as custom format draws an empty field while the picker keeps a
                // date.
                base.CustomFormat = " ";
            }
            else if ((m_FormatEx & dtpCustomExtensions.DateTime) != 0 && m_CustomFormat != null)
            {
                Format = DateTimePickerFormat.Custom;
                base.CustomFormat = m_CustomFormat;
            }
            else
            {
                Format = DateTimePickerFormat.Short;
            }
        }
    }
}

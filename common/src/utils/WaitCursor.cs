/*
 * Shows the wait cursor for the life of a using block, either on a given form or, with no form,
 * through Cursor.Current, and restores the cursor saved at construction when disposed.
 */
using System;
using System.Windows.Forms;

using log4net;

namespace TorreNia.LanveMex.common.utils
{
    public class WaitCursor : IDisposable
    {
        private Cursor OldCursor;
        private Form Form;

        public WaitCursor() : this(null)
        {
        }

        public WaitCursor(Form form)
        {
            if (form != null)
            {
                Form = form;
                OldCursor = form.Cursor;
                Form.Cursor = Cursors.WaitCursor;
            }
            else
            {
                OldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        public void Dispose()
        {
            // Restores the form's cursor when one was given, otherwise Cursor.Current; nothing is
            // restored if no old cursor was saved.
            if (OldCursor != null)
            {
                if (Form != null)
                {
                    Form.Cursor = OldCursor;
                    Form = null;
                }
                else
                {
                    Cursor.Current = OldCursor;
                }
            }
        }
    }
}

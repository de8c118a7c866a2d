/*
 * Static front end over XMessageBox.ShowDialog for message boxes that are not errors. Most
 * overloads only fill in defaults and pass them along. The defaults are App.MainForm as owner,
 * ConfigManager.DefaultMessageBoxCaption as caption, OK buttons, Button1 as default button and no
 * icon. Text-based overloads end in the six-argument Show. Resource-based overloads first look up
 * the text by resource name, string id and assembly, then call XMessageBox directly.
 */
using System.Text;
using System.Windows.Forms;
using TorreNia.LanveMex.common;
using System.Reflection;
using System.Resources;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.common.gui.messagebox {
    /// <summary>
    /// This class provides properties and general methods appropriate for all non-error message boxes.
    /// </summary>
    /// <remarks>
    /// Implemented as not inheritable class, because the main functionality of this class - creation
    /// and showing the XMessageBox - is in static methods.
    /// </remarks>
    public class MessageBox
    {
        /// <summary>
        /// Private, so only the static overloads can be used.
        /// </summary>
        private MessageBox()
        {
        }

        /// <summary>
        /// Calls GetInstance first and discards its result; the lookup then passes string_id both
        /// as the key and as the last argument.
        /// </summary>
        private static string GetTextString(string resources, string string_id, Assembly assy)
        {
            ResourceManagerFactory.GetInstance(resources, assy);
            return ResourceManagerFactory.GetString(assy, resources, string_id, string_id);
        }

        private static string GetDefaultCaption()
        {
            return ConfigManager.DefaultMessageBoxCaption;
        }

        /// <summary>
        /// Trace: Show(text) goes to Show(App.MainForm, text), then icon None, then OK and Button1,
        /// then the default caption, and ends in the six-argument overload.
        /// </summary>
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(App.MainForm,text);
        }

        public static DialogResult Show(IWin32Window owner, string text, 
                                        MessageBoxButtons buttons,
                                        MessageBoxDefaultButton def_button,
                                        MessageBoxIcon icon)
        {
            // Adds the configured default caption.
            return MessageBox.Show(owner, text, GetDefaultCaption(), buttons, def_button, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window owner, string text, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, buttons, MessageBoxDefaultButton.Button1, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
                                        MessageBoxDefaultButton def_button, MessageBoxIcon icon)
        {
            // Every text-based overload ends here; the fixed 0, null and false arguments match
            // those the resource overloads pass.
            return XMessageBox.ShowDialog(text, caption, owner, 0, null, false, buttons, def_button, icon);
        }

        public static DialogResult Show(string text, 
                                        MessageBoxButtons buttons,
                                        MessageBoxDefaultButton def_button,
                                        MessageBoxIcon icon)
        {
            // Uses App.MainForm and the configured caption directly instead of the shorter owner
            // overloads.
            return MessageBox.Show(App.MainForm, text, ConfigManager.DefaultMessageBoxCaption, buttons, def_button,
                                   icon);
        }

        public static DialogResult Show(string text, MessageBoxIcon icon)
        {
            return Show(text, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, icon);
        }

        public static DialogResult Show(IWin32Window owner, 
                                        string resources,
                                        string string_id, 
                                        MessageBoxButtons buttons,
                                        MessageBoxDefaultButton def_button,
                                        MessageBoxIcon icon,
                                        Assembly assy)
        {
            // A null owner is replaced by the main form; this is the only overload that does so,
            // and the other owner overloads pass the owner through as given.
            if(owner == null)
            {
                owner = App.MainForm;
            }
            return XMessageBox.ShowDialog(GetTextString(resources, string_id, assy), GetDefaultCaption(), owner, 0, null,
                                          false, buttons, def_button, icon);
        }

        public static DialogResult Show(string resources, 
                                        string string_id, 
                                        MessageBoxButtons buttons,
                                        MessageBoxDefaultButton def_button,
                                        MessageBoxIcon icon,
                                        Assembly assy)
        {
            // The owner is always App.MainForm.
            return XMessageBox.ShowDialog(GetTextString(resources, string_id, assy), GetDefaultCaption(),
                                          App.MainForm, 0, null, false, buttons, def_button, icon);
        }

        public static DialogResult Show(string resources, string string_id, MessageBoxIcon icon, Assembly assy)
        {
            // Defaults to OK buttons with Button1 and goes through the overload above.
            return Show(resources, string_id, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, icon, assy);
        }

        public static DialogResult Show(string resources, string string_id, MessageBoxButtons buttons, Assembly assy)
        {
            // Uses the caller's buttons with Button1 and no icon.
            return XMessageBox.ShowDialog(GetTextString(resources, string_id, assy), GetDefaultCaption(), 
                                          App.MainForm, 0, null, false, buttons,
                                          MessageBoxDefaultButton.Button1, MessageBoxIcon.None);
        }
    }
}

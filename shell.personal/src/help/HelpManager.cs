/*
 * Opens localized help for the personal shell by forwarding to the common GUI help helper, passing
 * the shared root help file name and the UI culture from the current work settings. Callers can
 * show the whole help file or a topic chosen by name or by id, and the context-help routine tries
 * a control-specific topic before a form-level one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using TorreNia.LanveMex.shell.physio.common.settings;
using TorreNia.LanveMex.common.gui.messagebox;

namespace TorreNia.LanveMex.shell.personal.help
{
    public static class HelpManager
    {
        /// <summary>
        /// Shared by every call below, so setting RootHelpFileName redirects all later help
        /// requests.
        /// </summary>
        private static string root_help_file_name = "lanvemex_personal";
        
        public static string RootHelpFileName
        {
            get { return root_help_file_name; }
			set { root_help_file_name = value; }
        }

        public static void ShowHelp(Control parent)
        {
            common.gui.utils.HelpManager.ShowHelp(parent, root_help_file_name,
                Settings.WorkInstance.shell_settings.ShellUICultureName);
        }

        public static void ShowHelpTopicByName(Control parent, string topic_name)
        {
            common.gui.utils.HelpManager.ShowHelp(parent, root_help_file_name,
                Settings.WorkInstance.shell_settings.ShellUICultureName,
                HelpNavigator.Topic, topic_name);
        }

        public static void ShowHelpTopicById(Control parent, string topic_id)
        {
            common.gui.utils.HelpManager.ShowHelp(parent, root_help_file_name,
                Settings.WorkInstance.shell_settings.ShellUICultureName,
                HelpNavigator.TopicId, topic_id);
        }

        /// <summary>
        /// Builds candidate topics from most to least specific, e.g. form type A.B with active
        /// control "ok" yields "A.B.ok", then "A.B".
        /// </summary>
        internal static void ShowContextHelpForForm(Form parent, string ActiveControlName)
        {
            List<string> topicsForSearch = new List<string>(3);

            // A null or empty control name skips the control topic, leaving only the form topic.
            if ( ActiveControlName != null && ActiveControlName != String.Empty )
            {
                topicsForSearch.Add(parent.GetType().FullName + "." + ActiveControlName );
            }

            topicsForSearch.Add(parent.GetType().FullName);

            foreach( string targetTopic in topicsForSearch )
            {
                // Exceptions are swallowed so the next candidate is tried; if all fail, nothing is
                // shown and no error reaches the caller.
                try
                {
                    common.gui.utils.HelpManager.ShowHelp(parent, root_help_file_name,
                        Settings.WorkInstance.shell_settings.ShellUICultureName,
                        HelpNavigator.Topic, targetTopic
                        );

                    return;
                } catch
                { }
            }

        }

        /// <summary>
        /// Calls to this method are compiled only when the DEBUG symbol is defined.
        /// </summary>
        [Conditional("DEBUG")]
        static void DebugHelpWarning()
        {
            XMessageBox.ShowDialog("DEBUG:\r\nHelp is not build under debug configuration!\r\nTo make sure that you are using the latest help files, build the 'Release' configuration!\r\n",
                "message_E209B099_9929_49e5_ACE8_0FE097326469",
                MessageBoxIcon.Warning);
        }
    }
}

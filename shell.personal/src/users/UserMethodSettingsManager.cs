/*
 * Gives each user separate method settings. It wraps the shared MethodSettingsManager with a
 * Context built from a fixed set id, the alias "crv" and the StaticMethodFactory method id, and
 * makes that context user-specific through its auxiliary id. LoadSettings and SaveSettings pass
 * this context together with the caller's settings pack.
 */
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.shell.physio.common.methods;




namespace TorreNia.LanveMex.shell.personal.users
{
      public class UserMethodSettingsManager
      {
           private User m_CurrentUser;

            private static string m_set_id_test = "57778A66-FACF-41df-A892-7EB6ADABBB14";
            private static string m_set_alias_test = "crv";

            private static string m_test_alias_test = "crv";
            private static string m_method_id = StaticMethodFactory.MethodId;

            private MethodSettingsManager m_manager = MethodSettingsManager.GetInstance();
            /// <summary>
            /// Each instance builds its own Context, so setting the auxiliary id in the constructor
            /// changes no other instance.
            /// </summary>
            private Context m_ctx = new Context(m_set_id_test, m_set_alias_test, 0, m_method_id, m_test_alias_test);

            public UserMethodSettingsManager(User aUser) 
            {
                 m_CurrentUser = aUser;
                 // UserId returns DatabaseFileName, so a user whose file is "a.db" gets the
                 // auxiliary id "guid_a.db".
                 m_ctx.m_AuxId = "guid_"+m_CurrentUser.UserId;
            }

            /// <summary>
            /// Loads the user's method settings into the given pack
            /// </summary>
            public void LoadSettings(ISettingsPack settings)
            {
                m_manager.LoadSettings(m_ctx, settings);
            }

            public void SaveSettings(ISettingsPack settings)
            {
                m_manager.SaveSettings(m_ctx, settings);
            }
        

            /// <summary>
            /// Returns context of the method settings for this user in the system
            /// </summary>
            internal Context GetContext()
            {
                 return m_ctx;
            }
        }
}

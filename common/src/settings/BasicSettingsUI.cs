/*
 * Connects one settings page control to an ISettings object through a data exchange delegate.
 * SetPreferences keeps two clones, an untouched initial copy and a working copy, and pushes the
 * working copy into the page. GetPreferences pulls page values back into the working copy and
 * returns it. Reset, Default and IsModified act on those two copies, and UpdateData is the single
 * place where the delegate runs, with a flag telling it which way to move data.
 */
using System;


using TorreNia.LanveMex.common.log;

using System.Windows.Forms;

using System.Resources;

using log4net;

using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.common.settings
{
    /// <summary>
    /// Basic implementation of ISettingsUIComposite that basically acts as container for other ISettingsUIComposite models. Use this model as the base class for your ISettingsUIComposite model.
    /// </summary>
    public class BasicSettingsUI : ISettingsUI
    {
        private DataExchangeDelegate m_DXDelegate;
        private Control m_Tab;
        private ISettings m_InitialSettings;
        private ISettings m_CurrentSettings;

        private log4net.ILog log;

        public BasicSettingsUI(Control page, DataExchangeDelegate dx)
        {
            this.m_DXDelegate = dx;
            this.m_Tab = page;
            // The logger name joins this type's name with the page control's type name, so each
            // page logs under its own name.
            this.log =
                LogManager.GetLogger(typeof(BasicSettingsUI).ToString() +
                                     this.m_Tab.GetType().ToString());
        }

        public Control GetTabPage()
        {
            return m_Tab;
        }

        public virtual void SetPreferences(ISettings sourcePreferences)
        {
            // Two separate clones keep edits to the working copy away from both the initial
            // snapshot and the caller's object.
            m_InitialSettings = sourcePreferences.Clone() as ISettings;
            m_CurrentSettings = sourcePreferences.Clone() as ISettings;
            UpdateData(false);
        }

        public virtual ISettings GetPreferences()
        {
            // A validation exception from the delegate propagates before the working copy is
            // returned.
            UpdateData(true);
            return m_CurrentSettings;
        }

        public virtual void Reset()
        {
            // Before SetPreferences there is no snapshot, so Reset does nothing.
            if (m_InitialSettings != null)
            {
                m_CurrentSettings = m_InitialSettings.Clone() as ISettings;
                UpdateData(false);
            }
        }
        
        public virtual void Default()
        {
            // Needs SetPreferences first, since the working copy is only created there.
            m_CurrentSettings.Default();
            UpdateData(false);
        }

        public virtual bool IsModified()
        {
            // False until both copies exist; otherwise the result depends on how the settings type
            // implements Equals.
            return ((m_InitialSettings != null) && (m_CurrentSettings != null) &&
                    !m_InitialSettings.Equals(m_CurrentSettings));
        }

        public void UpdateData(bool bSaveAndValidate)
        {
            DataExchangeContext dxc = new DataExchangeContext();
            // GetPreferences passes true; SetPreferences, Reset and Default pass false.
            dxc.m_bSaveAndValidate = bSaveAndValidate;

            if (bSaveAndValidate)
            {
                // validate stage
                try
                {
                    m_DXDelegate(dxc, m_CurrentSettings);
                }
                catch (InvalidUserInputException)
                {   // let it fly upper!
                    throw;
                }
            }
            else
            {
                // init stage
                try
                {
                    m_DXDelegate(dxc, m_CurrentSettings);
                }
                catch (InvalidUserInputException)
                {   // let it fly upper!
                    throw;
                }
            }
        }

        public bool CheckArgumentType(object obj, Type TypeNeeded)
        {
            try
            {
                // Requires the exact type, so an instance of a derived type also fails.
                if (obj.GetType() != TypeNeeded)
                {
                    string str = "Неверный тип аргумента. Ожидаемый тип: " + TypeNeeded.FullName;
                    log.Error(str);
                    throw new ArgumentException(str);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return false;
            }
            return true;
        }
    }
}

/*
 * Supplies the built-in list of update servers and a manager that passes update requests on to a
 * platform plug-in. UpdateManager holds the product identity, version, key token and sources. On
 * its first update call it gets a controller from the factory and copies those values into it.
 * Later calls reuse that controller until Dispose releases it. When no plug-in is found, update
 * calls do nothing and availability reports false.
 */
using System;
using log4net;

namespace TorreNia.LanveMex.update.core
{
    public static class UpdateSourcesManager
    {
        public static UpdateSourceInfo[] StandardUpdateSources
        {
            get
            {
                // A new array with new entries is built on every read, so changes a caller makes
                // to the result do not reach other readers. The first two entries are flagged
                // primary, the third is a non-primary backup, and all three are active.
                return new UpdateSourceInfo[]{
                    new UpdateSourceInfo("http://www.primary-updates.example/updates/", "Main update server", true, true),
                    new UpdateSourceInfo("http://www.mirror-updates.example/updates/", "Main update server", true, true),
                    new UpdateSourceInfo("http://backup-updates.example/updates/", "Backup update server", false, true)                    
                };
            }
        }

        public static UpdateSourceInfo[] CurrentUpdateSources
        {
            get
            {
                // Returns the standard list, so each read also yields a new array.
                return StandardUpdateSources;
            }
        }
    }

    public class UpdateManager: IUpdateController
    {
        private ILog log = LogManager.GetLogger(typeof(UpdateManager));
        private string product_id = string.Empty;
        private string public_key_token = string.Empty;
        private Version product_version = new Version();
        private UpdateSourceInfo[] update_sources = new UpdateSourceInfo[0];
        /// <summary>
        /// Created on demand by Init. It is null before the first update call, after Dispose, or
        /// when no plug-in was found.
        /// </summary>
        private IUpdateController m_WorkingController = null;

        public UpdateManager(string installed_product_id, Version installed_product_version)
        {
            product_version = installed_product_version;
            product_id = installed_product_id;
            // The public key token stays empty unless it is set before the working controller is
            // created.
            update_sources = UpdateSourcesManager.CurrentUpdateSources;
        }

        #region IUpdateController Members

        public string ProductId
        {
            get
            {
                return product_id;
            }
            set
            {
                product_id = value;
            }
        }

        public Version ProductVersion
        {
            get
            {
                return product_version;
            }
            set
            {
                product_version = value;
            }
        }

        public UpdateSourceInfo[] UpdateSources
        {
            get
            {
                return update_sources;
            }
            set
            {
                update_sources = value;
            }
        }

        public string PublicKeyToken
        {
            get
            {
                return public_key_token;
            }
            set
            {
                public_key_token = value;
            }
        }

        public void Dispose()
        {
            if (m_WorkingController != null)
            {
                m_WorkingController.Dispose();
                // Clearing the field makes a later update call create a new controller through
                // Init rather than reuse the disposed one.
                m_WorkingController = null;
            }
        }

        public void UpdateInteractive()
        {
            Init();
            if (m_WorkingController != null)
            {
                m_WorkingController.UpdateInteractive();
            }
        }

        public void Init()
        {
            // If the factory returned null, the lookup runs again on every later call.
            if (m_WorkingController == null)
            {
                m_WorkingController = PlatformSpecificUpdateControllerFactory.GetUpdateControllerForCurrentPlatform();
                if (m_WorkingController != null)
                {
                    // Settings are copied only when the controller is created. Changes made to
                    // these properties afterwards are not passed on unless Dispose is called
                    // first.
                    m_WorkingController.UpdateSources = UpdateSources;
                    m_WorkingController.ProductId = ProductId;
                    m_WorkingController.ProductVersion = ProductVersion;
                    m_WorkingController.PublicKeyToken = PublicKeyToken;
                }
            }
        }

        public bool IsUpdateAvailable()
        {
            Init();
            // With no plug-in, no update is reported.
            if (m_WorkingController == null) return false;
            return m_WorkingController.IsUpdateAvailable();            
        }

        public void ScheduleUpdateDownloadAndInstallation()
        {
            Init();
            if (m_WorkingController != null)
            {
                m_WorkingController.ScheduleUpdateDownloadAndInstallation();
            }            
        }

        #endregion
    }
}

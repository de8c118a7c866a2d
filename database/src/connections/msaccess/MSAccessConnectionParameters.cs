/*
 * File-database parameters for Access files. CreateUI supplies the settings editor: a
 * file-parameters control set up without the security option, with a file-name check for the "mdb"
 * extension and an Access file filter.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.database.connections.common;
using TorreNia.LanveMex.common.settings;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.database.connections.msaccess
{
    public class MSAccessConnectionParameters : FileDatabaseParameters
    {
        #region IDatabaseConnectionParameters members

        public override ISettingsUI CreateUI(UILevel uiLevel)
        {
            // Only the new control's basic settings UI is returned; the control itself is not
            // kept.
            return new FileDatabaseParametersControl(false /*use security*/, 
                     StringsVerifier.Filename("mdb"), strings.Access2000FileFilter).m_BasicSettingsUI;
        }

        #endregion

        #region FileDatabaseParameters members

        public override string GetDefaultFileExtension()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override string GetFileFilterString()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    } // class MSAccessConnectionParameters
} // namespace TorreNia.LanveMex.database.connections.msaccess

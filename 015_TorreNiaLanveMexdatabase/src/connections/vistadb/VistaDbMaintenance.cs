using VistaDB;

using VistaDB.DDA; 

using VistaDB.Provider;

using TorreNia.LanveMex.database.connections.common;

namespace TorreNia.LanveMex.database.connections.vistadb
{
    /// <summary>
    /// An empty new password is the default.
    /// </summary>
    public class VistaDbMaintenanceParameters : IDatabaseMaintenanceParameters
    {       
        private string m_strNewPassword = string.Empty;
        public string NewPassword { get { return m_strNewPassword; } set { m_strNewPassword = value;} }
    }

    /// <summary>
    /// Keeps the password in memory so that later operations can open the file after a compaction
    /// changes it.
    /// </summary>
    internal class VistaDbMaintainer : IDatabaseMaintainer
    {
        string m_DataBaseFileName = string.Empty;
        string m_Password = string.Empty;

        // ** ********************* constructors
        public VistaDbMaintainer(string DataBaseFileName, string Password)
        {
            m_DataBaseFileName = DataBaseFileName;
            m_Password = Password;
        }

        // *** ********************* interface methods
        public void CompactAndRepairDatabase(IDatabaseMaintenanceParameters  parameters)
        {
            // Throws InvalidCastException when given parameters that came from another maintainer.
            VistaDbMaintenanceParameters vdbParameters = (VistaDbMaintenanceParameters)parameters;

            IVistaDBDDA dda = VistaDBEngine.Connections.OpenDDA();

            // Packs the file in place, re-encrypting it with the password derived from the new
            // user password.
            dda.PackDatabase(m_DataBaseFileName,
                             m_Password,
                             Utils.GetDbmsPasswordFromUserPassword( vdbParameters.NewPassword ),
                             0,
                             0,
                             false,
                             false,
                             null);
            // Stores the user password, not the derived one passed to PackDatabase, so a later
            // open with m_Password pairs the user form with the derived form.
            m_Password = vdbParameters.NewPassword; 
        }

        public void BackupDatabaseToFile(string BackupFileName)
        {
            try
            {
                IVistaDBDDA dda = VistaDBEngine.Connections.OpenDDA();

                // BackupFileName is not passed to this call, and any failure is swallowed.
                dda.PackDatabase(m_DataBaseFileName, m_Password, true, null);
            }
            catch
            {
            }
        }

        public IDatabaseMaintenanceParameters CreateParameters()
        {
            return new VistaDbMaintenanceParameters();
        }
    }
}

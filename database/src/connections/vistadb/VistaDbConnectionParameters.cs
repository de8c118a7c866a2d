/*
 * Holds VistaDB file parameters that start with an empty password override. They are edited
 * through a shared file-parameters control set up for the vdb3 extension. The abstract extension
 * and filter getters throw instead of returning values.
 */
using TorreNia.LanveMex.common.settings;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.database.connections.common;
using System;

namespace TorreNia.LanveMex.database.connections.vistadb
{
	public class VistaDbConnectionParameters : FileDatabaseParameters
	{
		/// <summary>
		/// The password override starts as an empty string, the default password.
		/// </summary>
		public VistaDbConnectionParameters()
		{
			FileDbmsPasswordOverride = String.Empty;
		}
		public VistaDbConnectionParameters(string databaseFileName)
		{
			DatabaseFileName = databaseFileName;
			FileDbmsPasswordOverride = String.Empty;
		}
		public override ISettingsUI CreateUI(UILevel uiLevel)
		{
			// uiLevel is ignored, so every level gets the basic settings UI of a newly built
			// control.
			return new FileDatabaseParametersControl(false, StringsVerifier.Filename("vdb3"), strings.VistaDb3FileFilter).m_BasicSettingsUI;
		}

		#region FileDatabaseParameters Members

		public override string GetDefaultFileExtension()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override string GetFileFilterString()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

	}
}

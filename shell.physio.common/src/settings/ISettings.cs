using System.Windows.Forms;

namespace TorreNia.LanveMex.shell.physio.common.settings
{
	///<summary>provides functionality for checking and loading xml files with system settings. Contains application specific code</summary>
	public interface ISettings
	{
		/// <summary>
		/// Reapplies the current settings after they change.
		/// </summary>
		void Update();
	}
}

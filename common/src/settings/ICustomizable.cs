using System.Windows.Forms;
using TorreNia.LanveMex.common.settings;
using TorreNia.LanveMex.common.sys;
using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.common.settings
{
	/// <summary>
	/// For classes that expose their state as settings objects so the standard settings UI can edit
	/// them.
	/// </summary>
	public interface ICustomizable
	{
		// represent class instance as settings, we should work with UI for standard settings
		ISettings Get();

		// cofigure class instance according to settings
		void Set(ISettings settings);
	}

}

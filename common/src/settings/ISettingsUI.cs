using System.Windows.Forms;

namespace TorreNia.LanveMex.common.settings
{
	/// <summary>
	/// Interface to access to user interface of settings. Used with CSettings class (or a children).
	/// <seealso cref="ISettings"/>
	/// </summary>
	public interface ISettingsUI
	{
		/// <summary>
		/// Gets tab page control.
		/// </summary>
		Control GetTabPage();

		/// <summary>
		/// Sets settings into UI.
		/// </summary>
		void SetPreferences(ISettings sourcePreferences);

		/// <summary>
		/// Gets settings from UI.
		/// </summary>
		ISettings GetPreferences();

		/// <summary>
		/// Resets UI to values from source settings.
		/// </summary>
		void Reset();

		/// <summary>
		/// Sets UI to default values.
		/// </summary>
		void Default();

		/// <summary>
		/// Determines whether UI contains any changes.
		/// </summary>
		bool IsModified();
	}
}

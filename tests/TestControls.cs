using System.Windows.Forms;

namespace TorreNia.LanveMex.tests
{
	static class TestControls
	{
		/// <summary>The first control of type T with the given name (any name when null), searched through all children.</summary>
		internal static T Find<T>(Control parent, string name = null) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				T found = control is T && (name == null || control.Name == name) ? (T)control : Find<T>(control, name);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}

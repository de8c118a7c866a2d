using System.Windows.Forms;

namespace TorreNia.LanveMex.common.utils
{
	public static class DotNetAppUtil
	{
		/// <summary>
		/// For a thread about to run its own windows: turns visual styles on and pumps the
		/// messages once right away, which keeps images of image lists and toolbars from vanishing
		/// once visual styles are on.
		/// </summary>
		public static void WorkAroundWindowsGuiBugs()
		{
			Application.EnableVisualStyles();
			Application.DoEvents();
		}
	}
}

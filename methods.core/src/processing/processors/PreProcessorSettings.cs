using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.core.processing.processors
{
	/// <summary>
	/// Settings of a channel's signal pre-processor: whether it is tuned interactively while processing, and the
	/// mode compatible with the old analyser. Customize lets the user edit them in a property grid.
	/// </summary>
	public class PreProcessorSettings
	{
		public bool m_bEnableInteractiveCustomization;
		public bool m_bAnalyserMode;

		public bool EnableInteractiveCustomization
		{
			get { return m_bEnableInteractiveCustomization; }
			set { m_bEnableInteractiveCustomization = value; }
		}

		public bool AnalyserMode
		{
			get { return m_bAnalyserMode; }
			set { m_bAnalyserMode = value; }
		}

		public void Customize( Control owner )
		{
			using ( Form form = new Form() )
			{
				PropertyGrid grid = new PropertyGrid();
				grid.Dock = DockStyle.Fill;
				grid.SelectedObject = this;
				form.Text = owner.Text;
				form.Size = new Size( 360, 240 );
				form.StartPosition = FormStartPosition.CenterParent;
				form.Controls.Add( grid );
				form.ShowDialog( owner );
			}
		}
	}
}

/*
 * Holds one channel's display settings, by default visible, drawn in red and digitally filtered.
 */
using TorreNia.LanveMex.monitor.plotter;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.device.hardware;
namespace TorreNia.LanveMex.monitor
{
    public class ChannelViewStyle
    {
	        public bool bVisible = true;
		public Color chnColor = Color.Red;
		public bool bUseDigitalFilter = true;

		public ChannelViewStyle()
		{
		}
	
    }
}

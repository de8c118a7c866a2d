using System.Windows.Forms;
using TorreNia.LanveMex.device.hardware;

namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// Overlay shows channels on one shared view, Adjacent shows them separately. BigScreen and
    /// SmallScreen are the names the C1 plotter (monitor.plotter) gives the same two styles.
    /// </summary>
    public enum ViewStyle { Overlay, Adjacent, BigScreen = Overlay, SmallScreen = Adjacent }

    public delegate void ViewStyleChanged(ViewStyle style);
    public delegate void ChannelStyleChanged(IChannel channel, ChannelViewStyle style);
    /// <summary>
    /// iSpan is the visible time span in milliseconds, as in ChannelCtrl's scale list.
    /// </summary>
    public delegate void SpanChanged(int iSpan);
}

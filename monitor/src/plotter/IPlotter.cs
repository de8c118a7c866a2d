/*
 * Contract for a plot view that takes timestamped channel samples, screen marks and vertical
 * limits, and exposes its control and view settings.
 */
using System;
using System.Windows.Forms;
using TorreNia.LanveMex.device.hardware;

namespace TorreNia.LanveMex.monitor.plotter
{
    public interface IPlotter : IDisposable
    {
	ViewStyle ViewStyle { get; set;}
	MonitoringMode MonitoringMode { get; set; }
	Control GetControl();        
	bool PlotterControlsVisble { get; set; }
	bool ChannelsControlsVisible { get; set; }
	void SetChannelVerticalLimits(IChannel channel, bool bAutoMinMax, float Ymin, float Ymax);
	/// <summary>
	/// offset and length select the slice of data to plot.
	/// </summary>
	void AddData(IChannel channel, int[] data, int offset, int length, long timestamp);
	void AddScreenMark(long timestamp, ScreenMarkStyle style);
	void AddScreenMarkByDataCount(IChannel channel, long mark_count, ScreenMarkStyle style);
    }
}

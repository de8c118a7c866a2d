/*
 * Contract for a monitor that ties a device to a plotter, exposes their controls and settings, and
 * starts or stops monitoring.
 */
using System.Windows.Forms;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.monitor.plotter;

namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// Undefined comes first, so an unset field of this type reads as Undefined.
    /// </summary>
    public enum MonitoringMode {Undefined, ContinuousMode, PagedMode, MultipleChannels}

    public interface IMonitor
    {
	IDevice GetDevice();
	void AddScreenMark(long timestamp, ScreenMarkStyle style);
	MonitoringMode MonitoringMode { get; set; }
	bool ChannelsControlsVisible { get; set; }
	bool PlotterControlsVisible { get; set; }
	ViewStyle ViewStyle { get; set; }
	Control GetPlotterControl();
	IPlotter GetPlotter();
	Control[] GetDeviceControls();
	void Start();
	void Stop();
    }
}

namespace TorreNia.LanveMex.monitor.plotter
{
    /// <summary>
    /// Marks a plotter for the personal (home) program: one device channel at a time. PlotterFactory
    /// looks it up by this interface.
    /// </summary>
    public interface IPlotterPersonal : IPlotter
    {
    }
}

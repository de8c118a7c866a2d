namespace TorreNia.LanveMex.monitor.plotter
{
    /// <summary>
    /// Marks a plotter for the professional program: devices with several channels.
    /// </summary>
    public interface IPlotterProfessional : IPlotter
    {
    }
}

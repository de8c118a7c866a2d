/*
 * Pairs a filter with a flag that switches it on or off; new entries start enabled.
 */
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.monitor;

namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// Summary description for channel_filter_info.
    /// </summary>
    public class channel_filter_info
    {
        public IFilter filter;
        public bool Enabled = true;

        public channel_filter_info(IFilter filter)
        {
            this.filter = filter;
        }
    }
}

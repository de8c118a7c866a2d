/*
 * Plots live sample blocks from a device's channels on a C1Chart line chart, with one series per
 * channel, a side panel of channel controls and a tracker bar. Construction builds a series, a
 * channel-control entry, a tracker section and a standard filter record for every channel the
 * device reports. It also restores the time span and view style from the shared configurator, and
 * Dispose writes them back. AddData copies each block and hands it to the UI thread. There the
 * block may be thinned into first/min/max/last quadruples, filtered, spread over the time since
 * the channel's previous block, and appended to the series. After each block the X window pages
 * forward by whole spans, older points and event marks are dropped, and per-channel sample counts
 * and timestamps are updated for time correction and mark placement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.device.hardware;
using C1.Win.C1Chart;
using TorreNia.LanveMex.device.logical.Model6200;
using log4net;
using TorreNia.LanveMex.device.hardware.channels;
using System.Drawing;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.device.logical.Model820;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.logging;
using IDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace TorreNia.LanveMex.monitor.plotter
{
    internal partial class C1Plotter : UserControl, IPlotter, IPlotterPersonal
    {
        /// <summary>
        /// Logger for errors raised while adding points or thinning data.
        /// </summary>
        private ILog log = LogManager.GetLogger(typeof(C1Plotter));

        /// <summary>
        /// Device whose channels were turned into series at construction; never null, since the
        /// constructor rejects null.
        /// </summary>
        private IDevice m_device;

        /// <summary>
        /// Maps each device channel to its chart series. It is filled once per channel in
        /// CreateChannel, where a channel listed twice by the device makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<IChannel, ChartDataSeries> device_to_plotter_channel_map = new Dictionary<IChannel, ChartDataSeries>(5);

		#region Members - Filters & fs layer

        // A collection of channel-specific filters used across the entire plotter
        private Dictionary<IChannel, channel_filter_info> m_Filters = new Dictionary<IChannel, channel_filter_info>(5);

        #endregion

        /// <summary>
        /// Sampling rate in Hz above which incoming blocks are thinned before plotting; e.g. 4000
        /// Hz gives a reduction ratio of 3 and a plotted rate of about 1333 Hz.
        /// </summary>
        private int m_max_display_sampling_rate = 1500;
        /// <summary>
        /// Last block end time in milliseconds per channel, used by GetInterval to spread each
        /// block's points between the previous end and the current one.
        /// </summary>
        private Dictionary<IChannel, double> m_timestamps = new Dictionary<IChannel, double>(5);

        #region Member Variables - Plotter Internals
        /// <summary>
        /// When true, NormalizeAxis widens the Y axis to fit new data; SetChannelVerticalLimits
        /// sets it.
        /// </summary>
        bool m_bAutoMinMax = true;
        /// <summary>
        /// Read through TrackingEnabled; when false, NormalizeAxis does no axis work or trimming.
        /// </summary>
        bool m_TrackingEnabled = true;
        //--- time span [sec]
        double SpanX = 5.0f;
        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because InitializePlotter fills the designer-created
        /// chart, channel control and tracker bar.
        /// </summary>
        public C1Plotter(IDevice device)
        {
            if (null == device)
            {
                throw new ArgumentException("device is null");
            }
            m_device = device;
            InitializeComponent();
 
            InitializePlotter(m_device);
        }
        #endregion

        #region IPlotter implementation

        /// <summary>
        /// Setting the style stores it and goes through the same handler as the channel control's
        /// event, which hides the tracker bar only in BigScreen.
        /// </summary>
        public ViewStyle ViewStyle
        {
            get
            {
                return m_ViewStyle;
            }
            set
            {
                m_ViewStyle = value;
                OnViewStyleChanged(value);
            }
        }

        /// <summary>
        /// True when both the plotter and the channels panels are hidden; the setters below
        /// collapse the right split panel only then.
        /// </summary>
        private bool NoneControlsVisible()
        {
            return !channelControl.PlotterControlsPanelVisible
                && !channelControl.ChannelsControlsPanelVisible;
        }

        /// <summary>
        /// Showing either panel always expands the right split panel; hiding one collapses it only
        /// if the other panel is hidden too.
        /// </summary>
        public bool ChannelsControlsVisible
        {
            get
            {
                return channelControl.ChannelsControlsPanelVisible;
            }
            set
            {
                channelControl.ChannelsControlsPanelVisible = value;

                if (value)
                {
                    splitContainer1.Panel2Collapsed = false;
                }
                else if (NoneControlsVisible())
                {
                    splitContainer1.Panel2Collapsed = true;
                }
            }
        }

        /// <summary>
        /// Same collapse rule as ChannelsControlsVisible, applied to the plotter panel.
        /// </summary>
        public bool PlotterControlsVisble
        {
            get
            {
                return channelControl.PlotterControlsPanelVisible;
            }
            set
            {
                channelControl.PlotterControlsPanelVisible = value;

                if (value)
                {
                    splitContainer1.Panel2Collapsed = false;
                }
                else if (NoneControlsVisible())
                {
                    splitContainer1.Panel2Collapsed = true;
                }
            }
        }

        /// <summary>
        /// Converts a sample count into a timestamp in microseconds by offsetting from the
        /// channel's last block count and timestamp at its sampling rate. Example: last count 1000
        /// at timestamp T, mark_count 900, rate 100 Hz gives -100 samples, or -1,000,000 µs, so the
        /// mark lands one second before T. The channel must already have received data, otherwise
        /// the dictionary lookup throws KeyNotFoundException.
        /// </summary>
        public void AddScreenMarkByDataCount(IChannel channel, long mark_count, ScreenMarkStyle style)
        {
            PlotterScreenMark mark = new PlotterScreenMark();
            sync_info sync = channel_sync_info[channel];

            // At what point (relative to this channel) did the marker arrive?
            double data_count_diff = (double)(mark_count - (long)(sync.count));

            // when the last data packet arrived?
            long ts = sync.timestamp + (long)((data_count_diff / channel.GetSamplingRate()) * 1000000);

            AddScreenMark(ts, style);
        }

        /// <summary>
        /// Draws an event mark as its own two-point series. Both points share the X position, and Y
        /// values of ±1e10 give a vertical line across any Y range inside those bounds. The mark is
        /// kept in ScreenMarks so its series can be removed once it falls left of the window.
        /// </summary>
        public void AddScreenMark(long timestamp, ScreenMarkStyle style)
        {

            PlotterScreenMark m = new PlotterScreenMark();
            // Timestamps are microseconds; dividing by 1e6 gives seconds, the same unit as data
            // point X values.
            m.position = (double)timestamp / 1000000.0;

            m.plot_channel = c1Chart1.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();

            m.plot_channel.LineStyle.Color = style.Color;
            m.plot_channel.LineStyle.Pattern = LinePatternEnum.Solid;
            m.plot_channel.LineStyle.Thickness = 1;
            m.plot_channel.SymbolStyle.Shape = SymbolShapeEnum.None;
            m.color = style.Color;

            m.plot_channel.X.Add(m.position);
            m.plot_channel.X.Add(m.position);
            m.plot_channel.Y.Add(-10000000000.0);
            m.plot_channel.Y.Add(10000000000.0);

            ScreenMarks.Add(m);

        }

        /// <summary>
        /// Throws KeyNotFoundException for a channel that was not created in InitializePlotter.
        /// </summary>
        public ChartDataSeries GetPlotterChannel(IChannel devChannel)
        {
            return device_to_plotter_channel_map[devChannel];
        }

        /// <summary>
        /// Callable from any thread. Zero-length blocks and calls after disposal are ignored and
        /// never touch sync state. The slice is copied first, so the caller's buffer is not read
        /// later. Invoke is synchronous, so a caller off the UI thread waits until the block is
        /// plotted.
        /// </summary>
        public void AddData(IChannel devChannel, int[] source, int offset, int length, long timestamp)
        {
            if (0 == length)
            {
                return;
            }


            if (IsDisposed)
            {
                return;
            }

            int[] data = new int[length];
            Array.Copy(source, offset, data, 0, length);

            // Detect whether we are still in the UI thread or not
            if (this.InvokeRequired)
            {
                // Create a new instance of the delegate
                AddData_NonThreadSafe_Delegate d = new AddData_NonThreadSafe_Delegate(AddData_NonThreadSafe);

                // Create the parameters array to pass to the method
                object[] parameters = new object[] { devChannel, data, length, timestamp };

                // Send the delegate to the UI thread for processing
                base.Invoke(d, parameters);
            }
            else // Currently in UI thread, so no cross thread call needed
            {
                AddData_NonThreadSafe(devChannel, data, length, timestamp);
            }//if
        }

        /// <summary>
        /// Counts channels that have delivered at least one block, not the device's channel total.
        /// </summary>
        private int ChannelsCount
        {
            get
            {
                return channel_sync_info.Count;
            }
        }

        public void AddData_NonThreadSafe(IChannel devChannel, int[] _data, int length, long timestamp)
        {
            ChartDataSeries channel = GetPlotterChannel(devChannel);
            double sampling_rate = devChannel.GetSamplingRate();

            // The rebuild runs only while a single channel has reported. The very first block
            // (count 0), and every block once several channels report, keep the caller's
            // timestamp. Example: a first block of 250 samples at T, rate 250 Hz; the next
            // 250-sample block sees count 250 and initial_count 250, so diff is 250 and its end
            // becomes T + 1,000,000 µs.
            if (1 == ChannelsCount)
            { // Synchronize everything w.r.t. the timestamp of the first channel
                ulong sample_count = GetChannelDataCount(devChannel);
                if (0 < sample_count)
                {
                    ulong initial_count = channel_sync_info[devChannel].initial_count;
                    long  initial_timestamp = channel_sync_info[devChannel].initial_timestamp; 

                    double diff = (ulong)((long)(sample_count - initial_count) + length);
                    long interval_usec = (long)(((double)(1000000) * diff) / sampling_rate);
                    long final_timestamp = initial_timestamp + interval_usec;

                    timestamp = final_timestamp;
                }
            }

            // Timestamp is in microseconds.
            // Plotter's timestamp is in milliseconds.
            double cur_end_x = (double)(timestamp / 1000);

            // May thin the block and lower sampling_rate to the thinned rate; filtering is applied
            // to the returned copy.
            _data = FilterAndDownsampleDataIfNeeded(_data, ref sampling_rate, devChannel);

            //------------------------------------
            // Add points to channel
            //------------------------------------
            double interval = GetInterval(devChannel, sampling_rate, cur_end_x, _data.Length);
            // cur_end_x comes from integer division, so 1,234,567 µs becomes 1234 ms. The first
            // point sits one block width before the end, so later blocks start at the previous
            // block's end and stop one interval short of the current end.
            double cur_x = cur_end_x - interval * _data.Length;


            // Errors while adding points are logged and swallowed, so axis normalization and the
            // sync counters still advance.
            try
            {
                PointF pt = new PointF();
                for (int i = 0; i < _data.Length; ++i)
                {
                    // X is converted from milliseconds to seconds to match the axis, whose window
                    // width is SpanX seconds.
                    pt.X = (float) (cur_x + interval*i)/1000.0f;
                    pt.Y = (float) _data[i];
                    channel.PointData.Add(pt);
                }
            }
            catch (Exception e)
            {
                log.Error(e);
            }

            // Sync info is updated after plotting, so the count read above excludes this block;
            // the raw length is counted, not the thinned one.
            NormalizeAxis(channel);
            ChannelDataAdded(devChannel, (ulong)length, timestamp);
        }

        /// <summary>
        /// Returns milliseconds between points. A channel's first block has no previous end, so the
        /// nominal 1000/rate is used, e.g. 4 ms at 250 Hz. Later blocks use the real elapsed time:
        /// previous end 2000 ms, current end 2400 ms and 200 points give 2 ms each, so uneven
        /// arrival stretches or compresses a block.
        /// </summary>
        private double GetInterval(IChannel devChannel, double sampling_rate, double cur_end_x, int count)
        {
            if (!m_timestamps.ContainsKey(devChannel))
            {
                m_timestamps[devChannel] = cur_end_x;
                return 1000 / sampling_rate;
            }
            double prevTimestamp = m_timestamps[devChannel];
            m_timestamps[devChannel] = cur_end_x;
            double interval = (cur_end_x - prevTimestamp) / count;
            return interval;
        }

        private bool TrackingEnabled
        {
            get
            {
                return m_TrackingEnabled;
            }
            set
            {
                m_TrackingEnabled = true;
            }
        }

        void SetGridXParams()
        {
            c1Chart1.ChartArea.AxisY.GridMajor.Spacing = 1.0;
        }

        /// <summary>
        /// Splits the current Y range into five major grid intervals, e.g. 10 to 400 gives a
        /// spacing of 78.
        /// </summary>
        void SetGridYParams()
        {
            double minY = c1Chart1.ChartArea.AxisY.Min;
            double maxY = c1Chart1.ChartArea.AxisY.Max;
            c1Chart1.ChartArea.AxisY.GridMajor.Spacing = (maxY - minY) / 5.0f;
        }

        /// <summary>
        /// Adjusts the axes for the channel just updated. In auto mode the Y limits only grow: the
        /// minimum moves to 0.95 × the series minimum and the maximum to 1.05 × the series maximum
        /// whenever those lie outside the current limits. Nothing here shrinks them.
        /// </summary>
        void NormalizeAxis(ChartDataSeries channel)
        {
            if (!TrackingEnabled) return;

            //--- Auto Vertical Axis Adjustment
            if (m_bAutoMinMax) 
            {
                bool resized = false;
                if (channel.MinY * 0.95 < c1Chart1.ChartArea.AxisY.Min)
                {
                    c1Chart1.ChartArea.AxisY.Min = channel.MinY * 0.95;
                    resized = true;
                }
                if (channel.MaxY * 1.05> c1Chart1.ChartArea.AxisY.Max)
                {
                    c1Chart1.ChartArea.AxisY.Max = channel.MaxY * 1.05;
                    resized = true;
                }

                if (resized)
                {
                    SetGridYParams();
                }
            }

            //--- Horizontal Axis Adjustment
            if (channel.MaxX > c1Chart1.ChartArea.AxisX.Max)
            {
                // Pages the X window forward in whole SpanX steps rather than scrolling; with a
                // 0–5 s window and series MaxX 11.2, it moves to 5–10, then 10–15.
                while (channel.MaxX > c1Chart1.ChartArea.AxisX.Max)
                {
                    c1Chart1.ChartArea.AxisX.Max += SpanX;
                    c1Chart1.ChartArea.AxisX.Min += SpanX;
                }
                // Only this channel's points left of the new window start are trimmed here; screen
                // marks are pruned afterwards.
                List<PointF> kept = new List<PointF>();
                for (int i = 0; i < channel.PointData.Length; ++i)
                {
                    PointF old_pt = (PointF)channel.PointData[i];
                    if (old_pt.X >= c1Chart1.ChartArea.AxisX.Min)
                    {
                        kept.Add(old_pt);
                    }
                }
                // PointData is rebuilt from the kept list rather than edited while it is being
                // indexed.
                channel.PointData.Clear();
                foreach (PointF kept_pt in kept)
                {
                    channel.PointData.Add(kept_pt);
                }
                ClearInvisibleScreenLabels();
            }
        }

        /// <summary>
        /// Runs in two passes: marks are collected first, then their series and list entries are
        /// removed, since removing from ScreenMarks inside its foreach would throw.
        /// </summary>
        private void ClearInvisibleScreenLabels()
        {
            List<PlotterScreenMark> to_remove = new List<PlotterScreenMark>(ScreenMarks.Count);
            foreach (PlotterScreenMark m in ScreenMarks)
            {
                if (c1Chart1.ChartArea.AxisX.Min > m.position)
                {
                    to_remove.Add(m);
                }
            }
            foreach (PlotterScreenMark m in to_remove)
            {
                c1Chart1.ChartGroups.Group0.ChartData.SeriesList.Remove(m.plot_channel);
                ScreenMarks.Remove(m);
            }
        }

        #endregion

        #region Physio Data Type Standard Vertical Span Handling
        /// <summary>
        /// A vertical range whose max initializer is overwritten by the constructor. Span is max −
        /// min, and IsEmpty is true when the two are equal.
        /// </summary>
        protected class MinMax
        {
            public MinMax(double min, double max)
            {
                this.min = min;
                this.max = max;
            }

            public double min;
            public double max = 100;

            public double Span
            {
                get
                {
                    return max - min;
                }
            }

            public bool IsEmpty
            {
                get
                {
                    return min == max;
                }
            }
        }

        /// <summary>
        /// Initializes set of standard pairs [physio data type] -> [op="Set new vertical span; min, max]
        /// </summary>
        private static void InitStdSpanTable()
        {
            // Keys are interface full names; each call overwrites the same two entries with new
            // instances.
            ChannelSpanTable[typeof (IESRChannel).FullName] = new MinMax(10, 400);
            ChannelSpanTable[typeof (ISGRChannel).FullName] = new MinMax(10, 200);
        }

        /// <summary>
        /// Returns standard vertical span (if any for a given set of parameters.
        /// </summary>
        /// <param name="PhysioDataTypeName"></param>
        /// <returns></returns>
        protected static MinMax GetStandardChannelSpan(string PhysioDataTypeName)
        {
            // The table is refilled on every call, so it is populated before the first lookup
            // without separate setup.
            InitStdSpanTable();

            // Hashtable returns null for a missing key, which selects the 0–100 default below; a
            // new default instance is returned each time.
            MinMax res = (MinMax) ChannelSpanTable[PhysioDataTypeName];
            if (null != res)
            {
                return res;
            }
            else
            {
                return new MinMax(0, 100);
            }
        }
        #endregion

        #region Screen Marks (Events)
        /// <summary>
        /// Event marks currently drawn, each owning its own chart series.
        /// </summary>
        private List<PlotterScreenMark> ScreenMarks = new List<PlotterScreenMark>(100);
        /// <summary>
        /// Per-channel sample count and timestamp; an entry appears on a channel's first non-empty
        /// block.
        /// </summary>
        private Dictionary<IChannel, sync_info> channel_sync_info = new Dictionary<IChannel, sync_info>();

        class PlotterScreenMark
        {
            /// <summary>
            /// X position in seconds, compared with AxisX.Min when pruning.
            /// </summary>
            public double position;
            public ChartDataSeries plot_channel;
            public Color color = Color.White;
        }
        #endregion

        #region Plotter's objects initialization

        /// <summary>
        /// Adds one series per device channel and registers the channel with the side controls. The
        /// tracker section is tagged with the channel, so OnChannelViewStyleChanged can find it by
        /// reference.
        /// </summary>
        private ChartDataSeries CreateChannel(IChannel devChannel)
        {
            ChartDataSeries plot_channel = c1Chart1.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();

            string channel_name = DeviceSupport.GetInstance().GetFriendlyDataTypeName(devChannel);
            Color channel_color = DeviceSupport.GetInstance().GetSignalColor(devChannel);

            plot_channel.Display = SeriesDisplayEnum.Show;
            plot_channel.SymbolStyle.Shape = SymbolShapeEnum.None;
            plot_channel.LineStyle.Pattern = LinePatternEnum.Solid;
            plot_channel.LineStyle.Color = channel_color;
            plot_channel.LineStyle.Thickness = 1;
            plot_channel.Label = channel_name;

            MinMax span = GetStandardChannelSpan(SignalNameProvider.GetPhysioDataType(devChannel));

            device_to_plotter_channel_map.Add(devChannel, plot_channel);

            channelControl.AddChannel(devChannel, channel_color);
            trackerBar.AddSection(channel_name, channel_color, devChannel);

            return plot_channel;
        }

        /// <summary>
        /// Performs plotter initialization.
        /// call in UI thread
        /// </summary>
        /// <param name="device"></param>
        private void InitializePlotter(IDevice device)
        {
            // Starts from an empty series list, so series order follows the device's channel
            // order.
            c1Chart1.ChartGroups.Group0.ChartData.SeriesList.Clear();
            IChannel[] channels = device.GetChannels();

            // Tracker visibility here follows the style held by the channel control before the
            // configured style is applied below.
            m_ViewStyle = channelControl.ChannelsViewStyle;

            if (ViewStyle.BigScreen == m_ViewStyle)
            {
                trackerBar.Visible = false;
            }

            INode conf = ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(PhysioMonitor));

            // Span defaults to 5000 and ViewStyle to false, where true means BigScreen; Dispose
            // writes both back under the same keys.
            channelControl.Span = conf.GetValue("timespan", 5000);
            channelControl.ChannelsViewStyle =
                    conf.GetValue("ViewStyle", false)
                        ? ViewStyle.BigScreen
                        : ViewStyle.SmallScreen;

            foreach (IChannel channel in channels)
            {
                ChartDataSeries channel2 = CreateChannel(channel);

                // Each channel gets a filter record, so GetFilterForChannel finds one for every
                // device channel.
                IFilter filter = DeviceSupport.GetInstance().GetStandardFilter(channel);
                m_Filters[channel] = new channel_filter_info(filter);
            }

            // The first window runs from 0 to SpanX seconds, and NormalizeAxis pages it forward.
            c1Chart1.ChartArea.AxisX.Min = 0;
            c1Chart1.ChartArea.AxisX.Max = SpanX;
        }

        #endregion

        #region EventHandlers

        // Vertical-specific
        private void OnChannelViewStyleChanged(IChannel channel, ChannelViewStyle s)
        {
            // Applies colour, visibility and filter use from the channel panel, then recolours the
            // tracker section tagged with this channel.
            GetPlotterChannel(channel).LineStyle.Color = s.chnColor;
            GetPlotterChannel(channel).Display = s.bVisible ? SeriesDisplayEnum.Show : SeriesDisplayEnum.Hide;

            GetFilterForChannel(channel).Enabled = s.bUseDigitalFilter;

            foreach (ISection section in trackerBar.Sections)
            {
                IChannel section_channel = (IChannel) section.GetTag();
                if (section_channel == channel)
                {
                    section.SetColor(s.chnColor);
                    trackerBar.Invalidate();
                }

            }
        }

        private void OnViewStyleChanged(ViewStyle style)
        {
            m_ViewStyle = style;
            trackerBar.Visible = (m_ViewStyle == ViewStyle.BigScreen) ? false : true;
        }

        private void OnSpanChanged(int iSpan)
        {
        }
        #endregion

        #region Helpers
            /// <summary>
            /// Shared by all instances and filled by InitStdSpanTable.
            /// </summary>
            static Hashtable ChannelSpanTable = new Hashtable();

        /// <summary>
        /// count and timestamp track the latest block. The initial values are fixed at the first
        /// block and are the base for the single-channel time rebuild.
        /// </summary>
        private class sync_info
        {
            public ulong count;
            public long timestamp;

            private ulong m_initial_count;
            private long m_initial_timestamp;

            public sync_info(ulong _count, long _timestamp)
            {
                count = m_initial_count = _count; timestamp = m_initial_timestamp = _timestamp;
            }

            public ulong initial_count
            {
                get
                {
                    return m_initial_count;
                }
            }

            public long initial_timestamp
            {
                get
                {
                    return m_initial_timestamp;
                }
            }

        }

        /// <summary>
        /// Matches the signature of AddData_NonThreadSafe so Invoke can marshal the call.
        /// </summary>
        private delegate void AddData_NonThreadSafe_Delegate(IChannel devChannel, int[] data, int length, long timestamp);

        /// <summary>
        /// The first block seeds both the running and the initial values with its length and
        /// timestamp; later blocks add their length and replace the timestamp.
        /// </summary>
        private void ChannelDataAdded(IChannel channel, ulong length, long timestamp)
        {
            if (!channel_sync_info.ContainsKey(channel))
            {
                channel_sync_info[channel] = new sync_info(length, timestamp);
            }
            else
            {
                channel_sync_info[channel].count += length;
                channel_sync_info[channel].timestamp = timestamp;
            }

        }
        /// <summary>
        /// Returns 0 for a channel with no blocks yet, which skips the time rebuild.
        /// </summary>
        private ulong GetChannelDataCount(IChannel channel)
        {
            if (!channel_sync_info.ContainsKey(channel))
            {
                // channel not found in sync_info list
                return 0;
            }
            else
            {
                return channel_sync_info[channel].count;
            }
        }
        #endregion


        #region Filter-related

        /// <summary>
        /// Lookup filter by IChannel
        /// </summary>
        /// <param name="channel"></param>
        /// <returns>filter</returns>
        private channel_filter_info GetFilterForChannel(IChannel channel)
        {
            // Returns null for a channel not set up in InitializePlotter.
            if (!m_Filters.ContainsKey(channel))
            {
                return null;
            }
            else
            {
                return m_Filters[channel];
            }
        }

        /// <summary>
        /// Above the display rate, every 4 × ratio input samples become four values: first,
        /// minimum, maximum and last, so peaks survive thinning. Example: 4000 Hz gives ratio 3 and
        /// a rate of 1333.3. 100 samples give pattern_count 33, rounded to 32, so eight groups of
        /// 12 inputs start at 0, 12, …, 84 and the last 4 inputs are dropped. sampling_rate becomes
        /// the thinned rate for GetInterval.
        /// </summary>
        private int[] FilterAndDownsampleDataIfNeeded(int[] _data, ref double sampling_rate, IChannel channel)
        {
            int[] local_data = null;

            if (sampling_rate > m_max_display_sampling_rate)
            {
                // Pre-calculate step shift
                try
                {
                    int ratio = (int)Math.Ceiling(sampling_rate / ((double)m_max_display_sampling_rate));
                    double thinned_rate = sampling_rate / ratio;

                    int sampling_period = 4 * ratio;
                    double base_alteration_shift = 4.0f * ratio;
                    int range = _data.Length;

                    int pattern_count = (int)((double)range / (double)ratio);
                    // Rounded down to a multiple of 4 so each group fills a whole quadruple.
                    pattern_count = pattern_count - pattern_count % 4;
                    local_data = new int[pattern_count];

                    for (int pi = 0; pi + 3 < pattern_count; pi += 4)
                    {
                        // Group start equals ratio × pi, since pi advances by 4 and each group
                        // spans 4 × ratio inputs.
                        int start = (int)(base_alteration_shift * ((double)pi / 4.0));
                        int finish = start + sampling_period;
                        if (finish > range)
                        {
                            break;
                        }
                        int min = _data[start], max = _data[start];

                        // Determine min max
                        for (int si = start + 1; si < finish && si < range; ++si)
                        {
                            int val = _data[si];
                            if (val < min)
                            {
                                min = val;
                            }
                            else if (val > max)
                            {
                                max = val;
                            }
                        }

                        // Values are stored in the fixed order first, min, max, last, wherever min
                        // and max occur inside the group.
                        local_data[pi] = _data[start];
                        local_data[pi + 1] = min;
                        local_data[pi + 2] = max;
                        local_data[pi + 3] = _data[finish - 1];
                    }

                    sampling_rate = thinned_rate;
                }
                catch (Exception e)
                {
                    log.Error(e);
                    throw;
                }

            }
            else
            {
                // Copied so the destructive filter below works on a buffer owned by this method.
                local_data = new int[_data.Length];
                _data.CopyTo(local_data, 0);
            }

            // Do filtration at the end
            channel_filter_info filter_info = GetFilterForChannel(channel);
            if (filter_info.Enabled && filter_info.filter != null)
            {

                // Filtering runs after thinning, on the reduced data.
                filter_info.filter.FilterDataDestructive(ref local_data);
            }

            return local_data;
        }
        #endregion

        #region IPlotter Implementation - Personal

        /// <summary>
        /// Returns this control so a host can place it on a form.
        /// </summary>
        public Control GetControl()
        {
            return this;
        }

        #endregion

        #region IPlotterPersonal impl.

        /// <summary>
        /// Always reports MultipleChannels; assignments are ignored.
        /// </summary>
        public MonitoringMode MonitoringMode
        {
            get
            {
                return MonitoringMode.MultipleChannels;
            }
            set
            {
                // do nothing
            }
        }

        #endregion

        #region Auto-resizing support

        /// <summary>
        /// Keeps the chart area at the top-left and sized to the left split panel's client area
        /// whenever the chart resizes.
        /// </summary>
        private void c1Chart1_SizeChanged(object sender, EventArgs e)
        {
            c1Chart1.ChartArea.Location = new Point(0,0);
            c1Chart1.ChartArea.Size = splitContainer1.Panel1.ClientSize;
        }

		#endregion

        #region IPlotter Members

        /// <summary>
        /// Sets fixed Y limits and five grid intervals; if bAutoMinMax is true, later blocks can
        /// still widen these limits in NormalizeAxis.
        /// </summary>
        public void SetChannelVerticalLimits(IChannel channel, bool bAutoMinMax, float Ymin, float Ymax)
        {

            c1Chart1.ChartArea.AxisY.SetMinMax(Ymin, Ymax);
            SetGridYParams();

            m_bAutoMinMax = bAutoMinMax;
        }
        #endregion

        #region Disposal
        
        /// <summary>
        /// Persists the time span and whether the view is BigScreen under the keys
        /// InitializePlotter reads, before the components and chart are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Configurator conf = ConfiguratorFactory.SharedConfigurator;
                INode node = conf.GetNodeForType(typeof (PhysioMonitor));
                node.SetValue("timespan", channelControl.Span);
                node.SetValue("ViewStyle", ViewStyle.BigScreen == channelControl.ChannelsViewStyle);

                if (components != null)
                {
                    components.Dispose();
                }

                c1Chart1.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

    }
}

/*
 * Connects a device to a plotter for live display. The constructor builds the plotter through
 * PlotterFactory, on the form's thread when needed, and passes it the display settings held in
 * this object's fields. Start registers this object as a data listener on every device channel,
 * and OnData forwards each block to the plotter. Stop unregisters from the same channels and
 * disposes the plotter. The settings properties store their value and pass it on only while a
 * plotter exists.
 */
using System;
using System.Windows.Forms;
using log4net;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.monitor.plotter;
using TorreNia.LanveMex.device.logical.exceptions;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.device.hardware.settings;
using TorreNia.LanveMex.common.language;
using TorreNia.LanveMex.device.file_utils;
using TorreNia.LanveMex.device.hardware.test;
using IDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// Summary description for PhysioMonitor.
    /// </summary>
    public class PhysioMonitor : IMonitor, IDataListener
    {
        /// <summary>
        /// Null when the factory returns none or after Stop; OnData and the settings setters check
        /// for this.
        /// </summary>
        private IPlotter m_plotter;
        private IDevice m_device;
        /// <summary>
        /// These defaults are what the plotter receives at creation unless a setter is called
        /// first.
        /// </summary>
        private MonitoringMode m_MonitoringMode = MonitoringMode.PagedMode;
        private DeviceSupport m_deviceSupport = DeviceSupport.GetInstance();
        private bool m_PlotterControlsVisible = true;
        private bool m_ChannelsControlsVisible = true;
        private ViewStyle m_ViewStyle = ViewStyle.Adjacent;

        /// <summary>
        /// Lets Form.Invoke call CreatePlotterInCurrentThread with the interface type as its single
        /// argument.
        /// </summary>
        private delegate IPlotter CreatePlotterDelegate(Type plotterInterfaceType);

        /// <summary>
        /// The device is required; the plotter may be null if the factory creates none, and then
        /// display settings are only kept.
        /// </summary>
        public PhysioMonitor(IDevice device, Type plotterInterfaceType, Form form)
        {
            if (device == null)
            {
                throw new ArgumentException("device is null");
            }
            m_device = device;
            // Field initializers have already run here, so CreatePlotterInCurrentThread reads the
            // default settings and the device stored just above.
            m_plotter = CreatePlotterInGuiThread(form, plotterInterfaceType);
        }

        /// <summary>
        /// Controls must be created on the form's thread, so the call is marshalled there when the
        /// caller is on another thread.
        /// </summary>
        private IPlotter CreatePlotterInGuiThread(Form form, Type plotterInterfaceType)
        {
            if (form != null && form.InvokeRequired)
            {
                // Invoke blocks until the form's thread returns, so the constructor gets the
                // created plotter synchronously.
                return (IPlotter)form.Invoke(new CreatePlotterDelegate(CreatePlotterInCurrentThread), new object[] { plotterInterfaceType });

            }
            return CreatePlotterInCurrentThread(plotterInterfaceType);
        }

        private IPlotter CreatePlotterInCurrentThread(Type plotterInterfaceType)
        {
            IPlotter plotter = PlotterFactory.CreatePlotter(plotterInterfaceType, m_device);
            if (plotter != null)
            {
                // Applies settings made before the plotter existed.
                plotter.MonitoringMode = m_MonitoringMode;
                plotter.ViewStyle = this.ViewStyle;
                plotter.ChannelsControlsVisible = this.ChannelsControlsVisible;
                // Uses the property name as the plotter interface spells it.
                plotter.PlotterControlsVisble = this.PlotterControlsVisible;
            }
            return plotter;
        }

        public MonitoringMode MonitoringMode
        { 
            get
            {
                return m_MonitoringMode;
            
            }
            // The setting is kept even with no plotter, so a plotter created later picks it up.
            set
            {
                m_MonitoringMode = value;
                if (m_plotter != null)
                {
                    m_plotter.MonitoringMode = m_MonitoringMode;
                }
            }
        }

        #region IMonitor Members

        public void Start()
        {
            IChannel[] channels = m_device.GetChannels();

            // Registration changes happen under the monitor lock, so Start and Stop do not
            // interleave their loops.
            lock (this)
            {
                foreach (IChannel channel in channels)
                {
                    // PhysioDataDispatcher registers itself on the same channels, so each block
                    // reaches both the plotter and the recorded data.
                    m_device.RegisterDataListener(this, channel);
                }
            }
        }

        /// <summary>
        /// Disposes the plotter, so GetPlotterControl and AddScreenMark must not be called after
        /// Stop until a new plotter exists.
        /// </summary>
        public void Stop()
        {
            IChannel[] channels = m_device.GetChannels();

            lock (this)
            {
                foreach (IChannel channel in channels)
                {
                    // Listeners are removed before the plotter is disposed. Blocks already in
                    // flight then find m_plotter null and are dropped.
                    m_device.UnregisterDataListener(this, channel);
                }
                if (m_plotter != null)
                {
                    m_plotter.Dispose();
                    m_plotter = null;
                }
            }
        }

        public IDevice GetDevice()
        {
            return m_device;
        }

        public Control GetPlotterControl()
        {
            return m_plotter.GetControl();
        }
        public Control[] GetDeviceControls()
        {
            // The monitor adds no controls of its own for the device.
            return new Control[0];
        }

        #endregion IMonitor Members

        #region IDataListener Members

        /// <summary>
        /// Data arriving after Stop, when the plotter is gone, is dropped.
        /// </summary>
        public void OnData(IChannel channel, int[] data, int offset, int length, long timestamp, long raw_timestamp)
        {
            if (m_plotter == null)
                return;
            string name = m_deviceSupport.GetUniqueName(channel);
            // The full array goes through with offset and length unchanged, so the plotter reads
            // only that slice.
            m_plotter.AddData(channel, data, offset, length, timestamp);
        }
        
        #endregion IDataListener Members

        public void AddScreenMark(long timestamp, ScreenMarkStyle style)
        {
            
            m_plotter.AddScreenMark(timestamp, style);
        }

        /// <summary>
        /// Each visibility and style property below keeps its value when no plotter exists, like
        /// MonitoringMode.
        /// </summary>
        public bool PlotterControlsVisible
        {
            get
            {
                return m_PlotterControlsVisible;
            }
            set
            {
                m_PlotterControlsVisible = value;
                if (m_plotter != null)
                {
                    m_plotter.PlotterControlsVisble = value;
                }
            }
        }
        public bool ChannelsControlsVisible
        {
            get
            {
                return m_ChannelsControlsVisible;
            }
            set
            {
                m_ChannelsControlsVisible = value;
                if (m_plotter != null)
                {
                    this.m_plotter.ChannelsControlsVisible = value;
                }
            }
        }
        public ViewStyle ViewStyle
        {
            get
            {
                return m_ViewStyle;
            }
            set
            {
                m_ViewStyle = value;
                if (m_plotter != null)
                {
                    m_plotter.ViewStyle = value;
                }
            }
        }
        /// <summary>
        /// May return null, for the same reasons m_plotter can be null.
        /// </summary>
        public IPlotter GetPlotter()
        {
            return m_plotter;
        }
    }
}

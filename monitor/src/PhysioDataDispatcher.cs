/*
 * Connects a logical device to a PhysioData recording and a PhysioMonitor. Start creates a fresh
 * recording with one entry per device channel and registers itself as data listener. It then
 * starts the monitor, the clock and the device in that order. OnData appends each block to the
 * channel found by the device's fully qualified channel name. AddSynchroMark places markers in the
 * current recording, and Stop merges pending samples before GetPhysioDataToSave hands the
 * recording out.
 */
using System;
using System.Windows.Forms;
using log4net;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.monitor.plotter;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.device.file_utils;
using IDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// Summary description for PhysioDataDispatcher.
    /// </summary>
    public class PhysioDataDispatcher : IPhysioDataDispatcher, IDataListener
    {
        private ILog log = LogManager.GetLogger(typeof(PhysioDataDispatcher));

        private IDevice m_device;
        private PhysioData m_data;
        private IMonitor m_monitor;


        /// <summary>
        /// A null device is rejected; the monitor is built on the same device.
        /// </summary>
        public PhysioDataDispatcher(IDevice device, Type plotterInterfaceType, Form form)
        {
            if (device == null)
            {
                throw new ArgumentException("device is null");
            }
            m_device = device;
            m_monitor = new PhysioMonitor(m_device, plotterInterfaceType, form);
        }

        /// <summary>
        /// Stops first, then closes the device. Afterwards m_device is null, so Start, Stop and
        /// OnData no longer work.
        /// </summary>
        public void Close()
        {
            Stop();
            m_device.Close();
            m_device = null;
        }

        public void Start()
        {
            IChannel[] channels = m_device.GetChannels();
            lock (this)
            {
                // Each start replaces the recording, so data from the previous run is no longer
                // held here.
                m_data = new PhysioData();
                foreach (IChannel channel in channels)
                {
                    m_device.RegisterDataListener(this, channel);
                    // Keyed by the fully qualified channel name, the same name OnData uses to find
                    // the channel.
                    m_data.AddChannelData(
                        m_device.GetFullyQualifiedChannelName(channel),
                        m_device.GetType().FullName,
                        channel.GetSamplingRate(),
                        channel.GetBitsPerSample(),
                        SignalNameProvider.GetPhysioDataType(channel));
                }
            }
            m_monitor.Start();
            // The start time is taken after the monitor starts and before the device starts, so
            // marker times count from the start of acquisition.
            m_data.ResetStartTicks();
            m_device.Start();
        }

        public void Stop()
        {
            m_monitor.Stop();
            m_device.Stop();
            if (m_data != null)
            {
                // Merges pending samples; m_data is null before the first Start.
                m_data.ReBufferReceivedData();
            }
        }

        public IMonitor GetMonitor()
        {
            return m_monitor;
        }
        public IDevice GetDevice()
        {
            return m_device;
        }

        public long AddSynchroMark()
        {
            PhysioData.Marker marker;
            long id;
            // Locking the dispatcher keeps the marker on the same recording that Start may be
            // replacing.
            lock (this)
            {
                marker = m_data.CreateMarker();
                id = marker.m_id;
            }
            return id;
        }

        public PhysioData GetPhysioDataToSave()
        {
            return m_data;
        }

        #region IDataListener Members

        public void OnData(IChannel channel, int[] data, int offset, int length, long timestamp, long raw_timestamp)
        {
            PhysioData.ChannelData physio_data = null;
            try
            {
                lock (this)
                {
                    physio_data = m_data.GetChannelData(m_device.GetFullyQualifiedChannelName(channel));
                }

                lock (physio_data)
                {
                    // A block that fills the whole array is added as is. Otherwise the slice is
                    // copied first, since AddData takes a complete array.
                    if (offset == 0 && data.Length == length)
                    {
                        physio_data.AddData(data, timestamp);
                    }
                    else
                    {
                        int[] data_copy = new int[length];
                        Array.Copy(data, offset, data_copy, 0, length);
                        physio_data.AddData(data_copy, timestamp);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as data for an unknown channel or data before Start, is logged
                // and not thrown back to the device.
                log.Error(e);
            }
        }

        #endregion IDataListener Members
    }
}

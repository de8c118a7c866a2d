/*
 * Plots sampled signals in a chart window that lives on its own GUI thread. The constructor starts
 * that thread, blocks until the form exists, and keeps it for later calls. Public setup calls made
 * from other threads are re-invoked on the GUI thread through Control.Invoke. Samples are queued
 * on Channel objects and drawn only when the form raises its update event. Each channel's samples
 * are appended to its series at fixed steps of the sampling interval, and new pages are opened
 * once the time passes the X axis maximum. Dispose asks the form to close, waits about one second,
 * and then aborts the GUI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using C1.Win.C1Chart;
using log4net;
using System.Windows.Forms;
using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.common.debug.signalmonitor
{
    public class Monitor : IDisposable
    {
        #region Data

        /// <summary>
        /// Used with Control.Invoke to re-enter the matching public method on the GUI thread.
        /// </summary>
        private delegate Channel AddChannelDelegate(double samplingRate, string title, Color color, int thickness);
        private delegate SignalMonitor CreateMonitor_ThreadUnsafe_Delegate(string Title);
        private delegate void DisposeDelegate();
        private delegate void SetTimeSpanDelegate(double seconds);
        private delegate void SetValueMinMaxDelegate(double min, double max);
        /// <summary>
        /// Pairs a channel's chart series with the X position, in seconds, that its next sample
        /// will take.
        /// </summary>
        private class ChannelInfo
        {
            public ChannelInfo(ChartDataSeries _cds)
            {
                cds = _cds;
                time = 0;
            }
            public ChartDataSeries cds;
            public double time;
        }
        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(Monitor));
        /// <summary>
        /// Initial width of the X axis in seconds; SetTimeSpan changes it together with the live
        /// axis.
        /// </summary>
        private double m_timespan = 5.0;
        private double m_Interval = 1.0;
        private uint m_DecimationRate = 1;
        private double m_ValueMin = 0;
        /// <summary>
        /// Read only when the form is created; SetValueMinMax changes the live Y axis without
        /// touching these fields.
        /// </summary>
        private double m_ValueMax = 1024;
        /// <summary>
        /// Written by AddChannel and read by ShowPendingData, both on the GUI thread.
        /// </summary>
        private Dictionary<Channel, ChannelInfo> channels = new Dictionary<Channel, ChannelInfo>(5);
        private SignalMonitor m_monitor = null;
        private NewGuiThreadHolder m_new_gui_thread_holder = null;
        /// <summary>
        /// When false, opening a new page clears every channel's points so each page shows only its
        /// own stretch of time.
        /// </summary>
        private bool m_bKeepData = false;

        #endregion Data

        #region Constructor
        /// <summary>
        /// The interval between samples is the inverse of the rate, e.g. 250 Hz gives 0.004 s
        /// between samples.
        /// </summary>
        public Monitor(double SamplingRate, string Title, uint decimation_rate)
        {
            m_DecimationRate = decimation_rate;
            m_Interval = 1.0 / SamplingRate;
            m_monitor = CreateAndInitializeMonitorInMultithreadingEnvironment(Title);
        }
        #endregion Constructor

        private SignalMonitor CreateAndInitializeMonitorInMultithreadingEnvironment(string Title)
        {
            return CreateInNewGuiThread(Title);
        }

        /// <summary>
        /// State shared between the constructing thread, which polls the flags, and the GUI thread,
        /// which sets them.
        /// </summary>
        class NewGuiThreadHolder
        {
            public Thread thread;
            public Monitor ownerMonitor;
            public string Title = string.Empty;
            public SignalMonitor newMonitor = null;
            public bool threadRunning = false;
            public log4net.ILog log = null;

            /// <summary>
            /// Runs on the new thread and keeps a message loop there until the form closes.
            /// </summary>
            public void GuiThread()
            {
                log.Debug("Entering new gui thread");

                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                // Set before the form is created so the waiting constructor can move on to its
                // second polling phase.
                threadRunning = true;

                Application.SetCompatibleTextRenderingDefault(false);
                utils.DotNetAppUtil.WorkAroundWindowsGuiBugs();
                try
                {
                    try
                    {
                        // Creation failures are logged and leave newMonitor null, which tells the
                        // waiting constructor to give up.
                        newMonitor = ownerMonitor.CreateAndInitializeMonitor_ThreadUnsafe(Title);
                        try
                        {
                            // Blocks until the form closes, and exceptions escaping the loop are
                            // discarded; the finally block then clears threadRunning.
                            Application.Run(newMonitor);
                        }
                        catch { }
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex);
                    }
                }
                finally
                {
                    threadRunning = false;
                    log.Debug("Exiting new gui thread");
                }
            }

            void  CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
            {
                log.Error(e.ExceptionObject);
            }

            void  Application_ThreadException(object sender, ThreadExceptionEventArgs e)
            {
                this.log.Error(e.Exception);
            }
        }

        /// <summary>
        /// Starts the GUI thread and polls every 50 ms, first until it is running (or already dead)
        /// and then until the form exists (or the thread has finished); it returns null if no form
        /// was made.
        /// </summary>
        private SignalMonitor CreateInNewGuiThread(string Title)
        {
            NewGuiThreadHolder holder = new NewGuiThreadHolder();
            holder.log = this.log;
            holder.Title = Title;
            holder.ownerMonitor = this;

            holder.thread = new Thread(new ThreadStart(holder.GuiThread));

            log.Debug("Thread initialized, waiting to start...");
            holder.thread.Start();
            while (holder.threadRunning == false && holder.thread.IsAlive == true)
            {
                Thread.Sleep(50);
            }

            log.Debug("Thread started, waiting for new monitor to be created...");
            while (holder.newMonitor == null && holder.threadRunning == true)
            {
                Thread.Sleep(50);
            }
            if (holder.newMonitor != null)
            {
                log.Debug("Done. Monitor created.");
            }
            else
            {
                log.Debug("Done. Monitor not created.");
            }
            m_new_gui_thread_holder = holder;
            return holder.newMonitor;
        }

        /// <summary>
        /// Called on the GUI thread itself, only the reference is dropped, since waiting for that
        /// thread's own form would block it.
        /// </summary>
        public void Dispose()
        {
            if (m_monitor != null)
            {
                if (Thread.CurrentThread != m_new_gui_thread_holder.thread)
                {
                    if (m_new_gui_thread_holder.thread.IsAlive == true)
                    {
                        m_monitor.RequestDisposal();

                        int waiterCounter = 0;
                        int maxWaiterCounter = 10;

                        // The post-increment lets the loop run at most ten times, about one second
                        // at 100 ms per turn.
                        while (m_monitor.IsDisposed == false && maxWaiterCounter > waiterCounter++)
                        {
                            log.Debug("Waiting for the monitor GUI to be disposed...");
                            Waiter.DoEventsForCurrentThread(true);
                            Thread.Sleep(100);
                        }
                        if (m_monitor.IsDisposed == false)
                        {
                            log.Debug("GUI thread failed to dispose monitor in 1 second.");
                            // The form did not close in time, so the thread is aborted and joined.
                            AbortGuiThread(true);
                        }
                        else
                        {
                            log.Debug("Monitor GUI disposed.");
                            // The form has closed, so the abort is issued without waiting for it
                            // to finish.
                            AbortGuiThread(false);
                        }
                    }
                    else
                    {
                        // The thread has already ended, so aborting and joining return almost at
                        // once.
                        AbortGuiThread(true);
                    }
                }

                m_monitor = null;
            }
        }

        /// <summary>
        /// Locks the holder so concurrent calls do not abort the same thread at once.
        /// </summary>
        private void AbortGuiThread(bool bJoin)
        {
            if (m_new_gui_thread_holder != null)
            {
                lock (m_new_gui_thread_holder)
                {
                    log.Debug("Aborting GUI thread...");
                    m_new_gui_thread_holder.thread.Abort();
                    if (bJoin == true)
                    {
                        m_new_gui_thread_holder.thread.Join();
                        log.Debug("GUI thread was aborted.");
                    }
                    else
                    {
                        log.Debug("Not going to wait for the thread to abort.");
                    }
                }
            }
            else
            {
                log.Debug("Don't know no threads to abort.");
            }
        }
        #region Public methods

        public bool KeepData
        {
            get { return this.m_bKeepData; }
            set { this.m_bKeepData = value; }
        }

        /// <summary>
        /// Runs on the GUI thread before its message loop starts; the axes take the time span and
        /// value range fields as they stand at that moment.
        /// </summary>
        private SignalMonitor CreateAndInitializeMonitor_ThreadUnsafe(string Title)
        {
            SignalMonitor SM = new SignalMonitor(Title);
            SM.UpdateEvent += new EventHandler(sigmon_UpdateEvent);
            SM.Show();
            SM.Chart.ChartArea.AxisX.Min = 0;
            SM.Chart.ChartArea.AxisX.Max = m_timespan;
            SM.Chart.ChartArea.AxisY.Min = m_ValueMin;
            SM.Chart.ChartArea.AxisY.Max = m_ValueMax;
            return SM;
        }

        /// <summary>
        /// Only events from the current form are handled; events raised before the constructor has
        /// stored m_monitor are ignored.
        /// </summary>
        void sigmon_UpdateEvent(object sender, EventArgs e)
        {
            if (sender == m_monitor)
            {
                ShowPendingData();
            }
        }

        /// <summary>
        /// Off the GUI thread the call is re-invoked there; on it, the X axis keeps its minimum and
        /// is widened to min plus the new span.
        /// </summary>
        public void SetTimeSpan(double seconds)
        {
            if (m_monitor.InvokeRequired == true)
            {
                m_monitor.Invoke(new SetTimeSpanDelegate(SetTimeSpan), seconds);
            }
            else
            {
                this.m_timespan = seconds;
                m_monitor.Chart.ChartArea.AxisX.Max = m_monitor.Chart.ChartArea.AxisX.Min + m_timespan;
            }
        }

        public void SetValueMinMax(double min, double max)
        {
            if (m_monitor.InvokeRequired == true)
            {
                m_monitor.Invoke(new SetValueMinMaxDelegate(SetValueMinMax), min, max);
                return;
            }
            m_monitor.Chart.ChartArea.AxisY.Min = min;
            m_monitor.Chart.ChartArea.AxisY.Max = max;
        }

        /// <summary>
        /// Off the GUI thread the call is re-invoked there and its result passed back. The new
        /// series holds doubles, draws a solid line without symbols, and is registered so that
        /// ShowPendingData drains this channel.
        /// </summary>
        public Channel AddChannel(double samplingRate, string title, Color color, int thickness)
        {
            if (m_monitor.InvokeRequired == true)
            {
                return (Channel)m_monitor.Invoke(new AddChannelDelegate(AddChannel), samplingRate, title, color, thickness);
            }

            Channel channel = new Channel(samplingRate, title);
            C1Chart c = m_monitor.Chart;
            ChartDataSeries cds = c.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
            cds.PointData.DataType = typeof(double);
            cds.Label = title;
            cds.TooltipText = title;
            cds.TooltipTextLegend = title;
            cds.SymbolStyle.Shape = SymbolShapeEnum.None;
            cds.LineStyle.Color = color;
            cds.LineStyle.Pattern = LinePatternEnum.Solid;
            cds.LineStyle.Thickness = thickness;
            channels.Add(channel, new ChannelInfo(cds));
            return channel;
        }

        /// <summary>
        /// Samples are only queued on the channel here; they are drawn on the next update event,
        /// when ShowPendingData takes them with GetPendingData.
        /// </summary>
        public void AddData(Channel channel, double[] data)
        {
            channel.AddData(data);
        }

        /// <summary>
        /// Draws a vertical line at the given time, spanning -1e9 to 1e9 on the Y axis, at alpha
        /// 192 and outside the legend; as it is not part of any channel, OpenNewPage does not clear
        /// it.
        /// </summary>
        public void AddMark(double time, Color color)
        {
            ChartDataSeries cds = m_monitor.Chart.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
            cds.LegendEntry = false;
            cds.LineStyle.Color = Color.FromArgb(192, color);
            cds.LineStyle.Thickness = 2;
            cds.Y.Add(-1e+9);
            cds.X.Add(time);
            cds.Y.Add(1e+9);
            cds.X.Add(time);
        }

        #endregion Public methods
        #region Private methods

        /// <summary>
        /// A single try covers the whole loop, so an exception on one channel is logged and the
        /// remaining channels wait for the next update.
        /// </summary>
        private void ShowPendingData()
        {
            try
            {
                foreach (Channel c in channels.Keys)
                {
                    ShowPendingData_ThreadUnsafe(c);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        /// <summary>
        /// Holds the monitor's lock for the whole merge.
        /// </summary>
        private void ShowPendingData_ThreadUnsafe(Channel channel)
        {
            lock (this)
            {
                if (channel == null)
                { // allow null channel, in order to display pending channel-independent markers
                    return;
                }
                // A channel that was never added throws KeyNotFoundException here, which the
                // caller logs.
                ChannelInfo channelInfo = channels[channel];
                if (channelInfo == null)
                {
                    return;
                }
                ChartDataSeries cds = channelInfo.cds;
                if (cds == null)
                {
                    return;
                }
                double time = channelInfo.time;
                // The pending samples are taken even when paused, so samples that arrive during a
                // pause are dropped rather than drawn later.
                double[] data = channel.GetPendingData();
                if (data.Length > 0)
                {
                    // new data is not drawn while the user has paused the monitor
                    if (m_monitor.Paused == false)
                    {
                        // Old and new points are joined into fresh arrays and copied back. For
                        // example, 3 existing points plus 2 samples with time 0.012 and interval
                        // 0.004 give 5 points, the new ones at X 0.012 and 0.016, and time ends at
                        // 0.020.
                        int amount = cds.Y.Length;
                        double[] oldvals = new double[amount + data.Length];
                        cds.Y.CopyTo(oldvals, 0);
                        data.CopyTo(oldvals, amount);
                        double[] oldtimes = new double[amount + data.Length];
                        cds.X.CopyTo(oldtimes, 0);
                        for (int i = 0; i < data.Length; i++)
                        {
                            oldtimes[amount + i] = time;
                            time += m_Interval;
                        }
                        cds.Y.CopyDataIn(oldvals);
                        cds.X.CopyDataIn(oldtimes);
                    }
                    // Time only moves in the branch above, so while paused it stays put. Otherwise
                    // pages are opened until the channel's time fits under the X axis maximum.
                    while (time > m_monitor.Chart.ChartArea.AxisX.Max)
                    {
                        OpenNewPage();
                    }
                    channelInfo.time = time;
                }
            }
        }

        private void OpenNewPage()
        {
            try
            {
                m_monitor.OpenNewPage();
                // Only channel series are cleared; mark series added by AddMark stay.
                if (m_bKeepData == false)
                {
                    foreach (ChannelInfo ci in this.channels.Values)
                    {
                        ci.cds.PointData.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        #endregion Private methods

        /// <summary>
        /// The form belongs to the GUI thread, so callers on other threads must go through Invoke
        /// to touch it.
        /// </summary>
        public System.Windows.Forms.Form Form
        {
            get
            {
                return this.m_monitor;
            }
        }
    }
}

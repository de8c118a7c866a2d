/*
 * A window that shows signals on a chart. A timer raises UpdateEvent on each tick so subscribers
 * can refresh the chart's data, and the X/Y buttons zoom an axis about its centre. RequestDisposal
 * only sets a flag; the next tick closes and disposes the form. Dispose is guarded by a lock and a
 * flag, so repeated calls do the work once.
 */
using System;
using System.Windows.Forms;

using C1.Win.C1Chart;

namespace TorreNia.LanveMex.common.debug.signalmonitor
{
    partial class SignalMonitor : Form
    {
        /// <summary>
        /// Lock object for Dispose, so one thread at a time checks and sets bDisposed.
        /// </summary>
        object disposal_guard = new object();

        double m_ZoomFactor = 1.1;
        double m_MinSpan = 1.0;
        double m_MaxSpan = 1E12;

        log4net.ILog log = log4net.LogManager.GetLogger(typeof(SignalMonitor));
        
        public SignalMonitor(string title)
        {
            InitializeComponent();
            this.Text = title;
            // Removes every series from both chart groups, so the chart shows only what callers
            // add.
            Chart.ChartGroups.Group0.ChartData.SeriesList.Clear();
            Chart.ChartGroups.Group1.ChartData.SeriesList.Clear();
        }

        public C1.Win.C1Chart.C1Chart Chart {
            get { return c1Chart1; }
        }
        /// <summary>
        /// Disposes when the handle goes away; the bDisposed flag turns a second call, such as the
        /// one from the tick path, into a no-op.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e) {
            Dispose();
        }
        protected override void OnClosed(EventArgs e)
        {

        }
        
        /// <summary>
        /// Moves the X window forward by its own width and keeps the width; for example, 0..10
        /// becomes 10..20.
        /// </summary>
        public void OpenNewPage() {
            double length = Chart.ChartArea.AxisX.Max - Chart.ChartArea.AxisX.Min;
            Chart.ChartArea.AxisX.Max += length;
            Chart.ChartArea.AxisX.Min += length;
        }
  
        /// <summary>
        /// Must exceed 1. The "+" buttons divide the span by it (zoom in) and the "–" buttons
        /// multiply it (zoom out).
        /// </summary>
        public double ZoomFactor
        {
            set
            {
                if( value <= 1.0 )
                    throw new ArgumentException( "value must be greater than 1" );
                m_ZoomFactor = value;
            }
            get
            {
                return m_ZoomFactor;
            }
        }

        public double MinSpan
        {
            set
            {
                if( value <= 0.0 )
                    throw new ArgumentException( "value must be greater than 0" );
                m_MinSpan = value;
            }
            get
            {
                return m_MinSpan;
            }
        }

        public double MaxSpan
        {
            set
            {
                if( value <= 0.0 )
                    throw new ArgumentException( "value must be greater than 0" );

                m_MaxSpan = value;
            }
            get
            {
                return m_MaxSpan;
            }
        }

        /// <summary>
        /// Keeps the centre and scales the span, clamped to MinSpan..MaxSpan, with MaxSpan winning
        /// if the two overlap. For example, with min 0, max 10 and factor 1/1.1, the centre is 5
        /// and the new span is 9.09, giving about 0.45..9.55.
        /// </summary>
        private void ZoomAxis( Axis axis, double factor )
        {
            double min = axis.Min;
            double max = axis.Max;
            double span = max - min;

            // Calculate the center of the axis.
            double center = 0.5 * ( max + min );

            // Multiply the span by the factor
            // ensuring that it stays between
            // the min and max values.
            double newSpan = Math.Min( Math.Max( span * factor, MinSpan ), MaxSpan );

            // Set the new min and max
            // values for the current axis.
            axis.Min = center - ( newSpan / 2.0 );
            axis.Max = center + ( newSpan / 2.0 );
        }

        private void buttonPlusY_Click(object sender, EventArgs e)
        {
            ZoomAxis( Chart.ChartArea.AxisY, 1.0 / ZoomFactor );
        }

        private void buttonMinusY_Click(object sender, EventArgs e)
        {
            ZoomAxis( Chart.ChartArea.AxisY, ZoomFactor );
        }

        private void buttonPlusX_Click(object sender, EventArgs e)
        {
            ZoomAxis( Chart.ChartArea.AxisX, 1.0 / ZoomFactor );
        }

        private void buttonMinusX_Click(object sender, EventArgs e)
        {
            ZoomAxis( Chart.ChartArea.AxisX, ZoomFactor );
        }

        private void buttonProperties_Click(object sender, EventArgs e)
        {
            Chart.ShowProperties( PropertyPageFlags.All );
        }

        private void button1_Click(object sender, EventArgs e) {
            Paused = !Paused;
        }
        public bool Paused = false;

        #region Update event
        EventHandler d;

        /// <summary>
        /// Synchronized accessors lock the instance while handlers are added or removed from the
        /// backing delegate d.
        /// </summary>
        public event EventHandler UpdateEvent {
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
            add { d += value; }
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
            remove { d -= value; }
        }
        /// <summary>
        /// Reads d once for the null test and again for the call. With no subscribers it only logs.
        /// </summary>
        private void updateTimer_Tick( object sender, EventArgs e ) {
            if( d != null )
                d( this, new EventArgs() );
            else log.Debug( "Debug monitor -- nothing to update." );

            // Closing is deferred to this point, so a disposal requested through RequestDisposal
            // takes effect on the next tick.
            if( bDisposalRequested ) {
                this.Close();
                this.Dispose();
            }
        }
        #endregion

        #region Dispose/Disposal

        bool bDisposed = false;
        bool bDisposalRequested = false;
        
        public bool IsDisposed {
            get { return bDisposed; }
        }
        internal void RequestDisposal() {
            bDisposalRequested = true;
        }
        /// <summary>
        /// The timer is disabled before base disposal so that no further ticks fire. The flag is
        /// set inside the lock, so later calls do nothing.
        /// </summary>
        public void Dispose() {
            lock (disposal_guard) {
                if (!bDisposed) {
                    this.updateTimer.Enabled = false;
                    base.Dispose();
                    bDisposed = true;
                }
            }
        }
        #endregion
    }
}

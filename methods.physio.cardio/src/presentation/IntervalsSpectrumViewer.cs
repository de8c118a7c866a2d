/*
 * A chart control (a C1Chart through ChartCtrl) that shows a spectrum plot with two pie controls
 * laid over it in a table layout. The pies sit in column 1 of a three-column table, at rows 1 and
 * 2. Callers reach the chart and the pies through the IChart and IPie interfaces and fill them
 * from outside.
 */
using C1.Win.C1Chart;
using TorreNia.LanveMex.methods.core.presentation.script.controls.chart;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.physio.cardio.presentation
{
    public partial class IntervalsSpectrumViewer : ChartCtrl
    {
        public IntervalsSpectrumViewer()
        {
            this.InitializeComponent();
        }

        public float PieChartWidthPercent
        {
            get
            {
                return tableLayoutPanel1.ColumnStyles[1].Width;
            }
            set
            {
                // The type is forced to Percent so the value is read as a percentage. Column 0
                // stays at 69.11 percent, so percent columns share the width in proportion:
                // setting 50 gives the pie column about 50/119.11, or 42 percent, of the width
                // left after the fixed 8-pixel column.
                tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Percent;
                tableLayoutPanel1.ColumnStyles[1].Width = value;
            }
        }

        /// <summary>
        /// The control itself is the chart, so callers plot the spectrum straight onto this
        /// control.
        /// </summary>
        public IChart GetChartInterface()
        {
            return this;
        }

        public IPie GetPie1()
        {
            return pieCtrl1;
        }

        public IPie GetPie2()
        {
            return pieCtrl2;
        }

        public bool Pie1Visible
        {
            get { return pieCtrl1.Visible; }
            set { pieCtrl1.Visible = value; }
        }

        public bool Pie2Visible
        {
            get { return pieCtrl2.Visible; }
            set { pieCtrl2.Visible = value; }
        }

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // Borders are removed on the control, on the C1Chart view and on the chart area before
            // base.OnLoad runs, so the hosted view draws without frames.
            BorderStyle = BorderStyle.None;
            C1Chart chart = this;
            chart.BorderStyle = BorderStyle.None;
            chart.ChartArea.Style.Border.BorderStyle = BorderStyleEnum.None;
            base.OnLoad(e);
        }
        #endregion
    }
}

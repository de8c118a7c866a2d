/*
 * Shows a running cardio interval test: labels for interval counts, heart rate, remaining time and
 * interval statistics, a progress bar, a pulse indicator and three charts (interval distribution,
 * tachogram, and a scattergram of each interval against the one before it). A test controller
 * drives it through the ITestControllerGui setters and DisplayStatistics, and listens for
 * StopButtonClicked, which the stop button raises. The charts get their series and axes on the
 * first Load, guarded by m_bDiagramsInitialized. DisplayStatistics writes into the series those
 * Init methods create, so it expects Load to have run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using log4net;

using C1.Win.C1Chart;

using TorreNia.LanveMex.methods.physio.cardio.test.control;
using TorreNia.LanveMex.math.statistics;

namespace TorreNia.LanveMex.methods.physio.cardio.test.home
{
	internal partial class HomeTestControlForm : UserControl, ITestControllerGui
	{
		/// <summary>
		/// Set by EnsureDiagramsInitialized so the Init methods, which clear every series, run only
		/// once and a later call cannot wipe plotted data.
		/// </summary>
		private bool m_bDiagramsInitialized = false;
		#region Private fields

		/// <summary>
		/// Logger object.
		/// </summary>
		ILog log = LogManager.GetLogger(typeof(HomeTestControlForm));

		#endregion

		#region Public interface

		/// <summary>
		/// Creates new instance.
		/// </summary>
		public HomeTestControlForm()
		{
			// Initialize form components.
			this.InitializeComponent();

			// Size fixing of tableRealTimeParams
			float rowCount = this.tableRealTimeParams.RowCount;
			// Gives every row of the statistics table an equal percent height; rowCount is a float
			// so the division is not truncated, e.g. 6 rows give 100 / 6 ≈ 16.67% each. Any
			// exception here is logged and the designer layout is kept.
			try
			{
				// Fix row size.
				for (int i = 0; i < this.tableRealTimeParams.RowCount; i++)
				{
					this.tableRealTimeParams.RowStyles[i].SizeType = SizeType.Percent;
					this.tableRealTimeParams.RowStyles[i].Height = 100.0f / rowCount;
				}
			}
			catch (Exception ex)
			{
				// Log exception.
				this.log.Error(ex);
			}
		}

		#region Private methods

		/// <summary>
		/// Initializes all necessary diagrams in the same way as at the beginning
		/// of the first test.
		/// </summary>
		private void InitializeDiagrams()
		{
			// Each Init method clears its chart's series list and adds fresh series, so after this
			// call the series indexes used by DisplayStatisticsInternal exist.
			this.InitScattergramm();
			this.InitTachogramm();
			this.InitDistribution();
		}

		/// <summary>
		/// Bar chart with one series whose X axis spans 500–1500, the same range as the
		/// scattergram. The Y axis is 0–100 because DisplayStatisticsInternal multiplies each
		/// channel value by 100 before plotting.
		/// </summary>
		private void InitDistribution()
		{
			// Set up diagram.
			this.c1Chart_Distribution.ChartGroups.Group0.ChartData.SeriesList.Clear();
			this.c1Chart_Distribution.ChartGroups.Group0.ChartType = Chart2DTypeEnum.Bar;
			this.c1Chart_Distribution.ChartGroups.Group0.Stacked = true;
			this.c1Chart_Distribution.ChartGroups.Group0.Bar.ClusterWidth = 80;
			this.c1Chart_Distribution.ChartGroups.Group0.Use3D = false;
			this.c1Chart_Distribution.ChartGroups.Group0.ShowOutline = false;

			// Add the series.
			ChartDataSeries cds = this.c1Chart_Distribution.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
			cds.LineStyle.Color = Color.MediumBlue;

			// Set the chart's header
			this.c1Chart_Distribution.Header.Text = HomeTestControlFormStrings.Distribution_Chart_Title;

			// Axes names
			this.c1Chart_Distribution.ChartArea.AxisX.Text = HomeTestControlFormStrings.Distribution_Axis_X_Text;
			this.c1Chart_Distribution.ChartArea.AxisY.Text = HomeTestControlFormStrings.Distribution_Axis_Y_Text;

			// Set axes parameters.
			this.c1Chart_Distribution.ChartArea.AxisX.Min = 500.0;
			this.c1Chart_Distribution.ChartArea.AxisX.Max = 1500.0;
			this.c1Chart_Distribution.ChartArea.AxisX.Thickness = 1;
			this.c1Chart_Distribution.ChartArea.AxisX.UnitMajor = 500.0;
			this.c1Chart_Distribution.ChartArea.AxisX.UnitMinor = 250.0;
			this.c1Chart_Distribution.ChartArea.AxisX.AutoMajor = true;
			this.c1Chart_Distribution.ChartArea.AxisX.AutoMinor = true;

			this.c1Chart_Distribution.ChartArea.AxisY.Min = 0.0;
			this.c1Chart_Distribution.ChartArea.AxisY.Max = 100.0;
			this.c1Chart_Distribution.ChartArea.AxisY.Thickness = 1;
			this.c1Chart_Distribution.ChartArea.AxisY.UnitMajor = 100.0;
			this.c1Chart_Distribution.ChartArea.AxisY.UnitMinor = 50.0;
			this.c1Chart_Distribution.ChartArea.AxisY.AutoMajor = true;
			this.c1Chart_Distribution.ChartArea.AxisY.AutoMinor = true;
		}

		/// <summary>
		/// Bar chart of intervals by their order number: X starts at 0–100 and
		/// DisplayStatisticsInternal widens it in steps of 20 as data grows; Y covers 0–1500.
		/// </summary>
		private void InitTachogramm()
		{
			// Set up diagram.
			this.c1Chart_Tachogramm.ChartGroups.Group0.ChartData.SeriesList.Clear();
			this.c1Chart_Tachogramm.ChartGroups.Group0.ChartType = Chart2DTypeEnum.Bar;
			this.c1Chart_Tachogramm.ChartGroups.Group0.Stacked = true;
			this.c1Chart_Tachogramm.ChartGroups.Group0.Bar.ClusterWidth = 80;
			this.c1Chart_Tachogramm.ChartGroups.Group0.Use3D = false;
			this.c1Chart_Tachogramm.ChartGroups.Group0.ShowOutline = false;

			// Add the series.
			ChartDataSeries cds = this.c1Chart_Tachogramm.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
			cds.LineStyle.Color = Color.MediumBlue;

			// Set the chart's header
			this.c1Chart_Tachogramm.Header.Text = HomeTestControlFormStrings.Tachogramm_Chart_Title;

			// Axes names
			this.c1Chart_Tachogramm.ChartArea.AxisX.Text = HomeTestControlFormStrings.Tachogramm_Axis_X_Text;
			this.c1Chart_Tachogramm.ChartArea.AxisY.Text = HomeTestControlFormStrings.Tachogramm_Axis_Y_Text;

			// Set axes parameters.
			this.c1Chart_Tachogramm.ChartArea.AxisX.Min = 0.0;
			this.c1Chart_Tachogramm.ChartArea.AxisX.Max = 100.0;
			this.c1Chart_Tachogramm.ChartArea.AxisX.Thickness = 1;
			this.c1Chart_Tachogramm.ChartArea.AxisX.UnitMajor = 10.0;
			this.c1Chart_Tachogramm.ChartArea.AxisX.UnitMinor = 5.0;
			this.c1Chart_Tachogramm.ChartArea.AxisX.AutoMajor = true;
			this.c1Chart_Tachogramm.ChartArea.AxisX.AutoMinor = true;

			this.c1Chart_Tachogramm.ChartArea.AxisY.Min = 0.0;
			this.c1Chart_Tachogramm.ChartArea.AxisY.Max = 1500.0;
			this.c1Chart_Tachogramm.ChartArea.AxisY.Thickness = 1;
			this.c1Chart_Tachogramm.ChartArea.AxisY.UnitMajor = 500.0;
			this.c1Chart_Tachogramm.ChartArea.AxisY.UnitMinor = 250.0;
			this.c1Chart_Tachogramm.ChartArea.AxisY.AutoMajor = true;
			this.c1Chart_Tachogramm.ChartArea.AxisY.AutoMinor = true;
		}

		/// <summary>
		/// Series 0 holds every (interval, previous interval) pair as small half-transparent boxes,
		/// so overlapping points stay visible; series 1 holds only the latest pair as a larger
		/// opaque box, drawn after series 0.
		/// </summary>
		private void InitScattergramm()
		{
			// Set up diagram.
			this.c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList.Clear();
			this.c1Chart_Scattergramm.ChartGroups.Group0.ChartType = Chart2DTypeEnum.XYPlot;
			this.c1Chart_Scattergramm.ChartGroups.Group0.Use3D = false;
			this.c1Chart_Scattergramm.ChartGroups.Group0.ShowOutline = false;

			// Add the series.
			ChartDataSeries cds = this.c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
			cds.LineStyle.Pattern = LinePatternEnum.None;
			cds.SymbolStyle.Shape = SymbolShapeEnum.Box;
			cds.SymbolStyle.Size = 3;
			cds.SymbolStyle.Color = Color.FromArgb(128, Color.Coral);

			// Add the series.
			ChartDataSeries cds1 = this.c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
			cds1.LineStyle.Pattern = LinePatternEnum.None;
			cds1.SymbolStyle.Shape = SymbolShapeEnum.Box;
			cds1.SymbolStyle.Size = 4;
			cds1.SymbolStyle.Color = Color.MediumBlue;

			// Set the chart's header
			this.c1Chart_Scattergramm.Header.Text = HomeTestControlFormStrings.Scatter_Chart_Title;

			// Axes names
			this.c1Chart_Scattergramm.ChartArea.AxisX.Text = HomeTestControlFormStrings.Scatter_Axis_X_Text;
			this.c1Chart_Scattergramm.ChartArea.AxisY.Text = HomeTestControlFormStrings.Scatter_Axis_Y_Text;

			// Set axes parameters.
			this.c1Chart_Scattergramm.ChartArea.AxisX.Font = this.c1Chart_Scattergramm.ChartArea.AxisY.Font;
			this.c1Chart_Scattergramm.ChartArea.AxisX.Min = 500.0;
			this.c1Chart_Scattergramm.ChartArea.AxisX.Max = 1500.0;
			this.c1Chart_Scattergramm.ChartArea.AxisX.Thickness = 1;
			this.c1Chart_Scattergramm.ChartArea.AxisX.UnitMajor = 500.0;
			this.c1Chart_Scattergramm.ChartArea.AxisX.UnitMinor = 250.0;
			this.c1Chart_Scattergramm.ChartArea.AxisX.AutoMajor = true;
			this.c1Chart_Scattergramm.ChartArea.AxisX.AutoMinor = true;

			this.c1Chart_Scattergramm.ChartArea.AxisY.Min = 500.0;
			this.c1Chart_Scattergramm.ChartArea.AxisY.Max = 1500.0;
			this.c1Chart_Scattergramm.ChartArea.AxisY.Thickness = 1;
			this.c1Chart_Scattergramm.ChartArea.AxisY.UnitMajor = 100.0;
			this.c1Chart_Scattergramm.ChartArea.AxisY.UnitMinor = 50.0;
			this.c1Chart_Scattergramm.ChartArea.AxisY.AutoMajor = true; ;
			this.c1Chart_Scattergramm.ChartArea.AxisY.AutoMinor = true;
		}

		#endregion

		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			lock (this)
			{
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Fills the three value labels and all three charts from one statistics snapshot. It
		/// expects stats.Count to be at least 1 and no larger than source_data.Count, and
		/// source_data to hold at least two values for the latest-pair series.
		/// </summary>
		private void DisplayStatisticsInternal(StatData stats, List<double> source_data)
		{
			// Average series charts
			this.labelMeanNN.Text = stats.m.ToString("0");
			this.labelSigmaNN.Text = stats.sigma.ToString("0");
			this.labelKvarNN.Text = stats.variation.ToString("0.0");

			// Scattergramma
			double[] intervals = new double[stats.Count - 1];
			double[] previousIntervals = new double[stats.Count - 1];
			for (int i = 1; i < stats.Count; i++)
			{
				intervals[i - 1] = source_data[i];
				previousIntervals[i - 1] = source_data[i - 1];
			}

			c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(intervals);
			c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(previousIntervals);

			// The latest pair goes into series 1 alone; in the example above that is X = 790, Y =
			// 820. Clearing PointData first leaves exactly one point.
			if ((this.c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList.Count > 1) &&  this.c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList[1] != null)
			{
				// Find cursore dat and display it as a separate series
				double[] lastInterval = new double[] { source_data[source_data.Count - 1] };
				double[] previousInterval = new double[] { source_data[source_data.Count - 2] };
				this.c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList[1].PointData.Clear();
				this.c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList[1].X.CopyDataIn(lastInterval);
				this.c1Chart_Scattergramm.ChartGroups.Group0.ChartData.SeriesList[1].Y.CopyDataIn(previousInterval);
			}

			// Distribution
			Distribution dist_param = stats.probability_density;
			// Each channel is placed at its centre and scaled by 100 against a Y axis fixed at
			// 0–100: with min 600 and width 50, bars sit at 625, 675, …, and a channel value of
			// 0.25 plots as a bar of 25. When probability_density is null the chart keeps its
			// previous data.
			double max_dist = 100.0;
			this.c1Chart_Distribution.ChartArea.AxisY.Max = 100.0;
			if (dist_param != null)
			{
				double[] dist_x = new double[dist_param.channel_count];
				double[] dist_y = new double[dist_param.channel_count];
				for (int i = 0; i < dist_param.channel_count; i++)
				{
					dist_x[i] = dist_param.min + dist_param.channel_width / 2.0 + dist_param.channel_width * i;
					dist_y[i] = dist_param.channels[i] * max_dist;
				}

				c1Chart_Distribution.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(dist_x);
				c1Chart_Distribution.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(dist_y);
			}

			// Build a tachogram
			double[] tachogramm_x = new double[source_data.Count];
			for (int i = 0; i < source_data.Count; i++)
			{
				tachogramm_x[i] = i + 1;
			}
			c1Chart_Tachogramm.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(tachogramm_x);
			c1Chart_Tachogramm.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(source_data.ToArray());
			// The axis grows by 20 at most once per call: with Max 100 and 101 intervals it
			// becomes 120. If the count jumps past Max + 20 in one call, the axis catches up only
			// over later calls.
			if (c1Chart_Tachogramm.ChartArea.AxisX.Max < source_data.Count)
			{
				c1Chart_Tachogramm.ChartArea.AxisX.Max += 20.0;
			}
		}

		private void buttonStop_Click(object sender, EventArgs e)
		{
			// Raised only when someone has subscribed, since invoking a null event would throw.
			if (StopButtonClicked != null)
				StopButtonClicked(this, new EventArgs());
		}

		/// <summary>
		/// Draws a straight line from the axes' (min, min) corner to their (max, max) corner,
		/// converted to pixels with DataCoordToCoord. With both axes at 500–1500 this is the line
		/// where an interval equals the one before it.
		/// </summary>
		private void c1Chart_Scattergramm_PaintPlotArea(object sender, PaintEventArgs e)
		{
			double minX, minY, maxX, maxY;
			float x1 = 0.0f, x2 = 0.0f, y1 = 0.0f, y2 = 0.0f;
			minX = this.c1Chart_Scattergramm.ChartArea.AxisX.Min;
			maxX = this.c1Chart_Scattergramm.ChartArea.AxisX.Max;
			minY = this.c1Chart_Scattergramm.ChartArea.AxisY.Min;
			maxY = this.c1Chart_Scattergramm.ChartArea.AxisY.Max;
			this.c1Chart_Scattergramm.ChartGroups.Group0.DataCoordToCoord(minX, minY, ref x1, ref y1);
			this.c1Chart_Scattergramm.ChartGroups.Group0.DataCoordToCoord(maxX, maxY, ref x2, ref y2);
			using (Pen p = new Pen(Color.Black, 1.0f))
			{
				e.Graphics.DrawLine(p, x1, y1, x2, y2);
			}
		}

		private void EnsureDiagramsInitialized()
		{
			if (!this.m_bDiagramsInitialized)
			{
				this.InitializeDiagrams();
				this.m_bDiagramsInitialized = true;
			}
		}

		private void HomeTestControlForm_Load(object sender, EventArgs e)
		{
			this.EnsureDiagramsInitialized();
		}

		#region ITestControllerGui Members

		public String PulseRate
		{
			set { this.labelHeartRate.Text = value; }
		}

		public Single Progress
		{
			set
			{
				// Treats the value as a fraction, truncates it to whole percent and caps it at the
				// bar's Maximum: 0.437 gives 43, and 1.2 gives 120, which is cut down to Maximum.
				int progress = (int)(value * 100);
			    progressBar.Value = progress < progressBar.Maximum ? progress : progressBar.Maximum;
			}
		}

		public String DetectedIntervalsCount
		{
			set { this.labelIntervalsDetected.Text = value; }
		}

		public String RemainingIntervalsCount
		{
			set { this.labelIntervalsRemaining.Text = value; }
		}

		public String LastDetectedIntervalDuration
		{
			set { this.labelLastInterval.Text = value; }
		}

		public String RemainingTime
		{
			set { this.lblTime.Text = value; }
		}

		public event EventHandler StopButtonClicked;
		public event EventHandler EnoughButtonClicked;

		/// <summary>
		/// Passes the call straight to DisplayStatisticsInternal, so all its input expectations
		/// apply here.
		/// </summary>
		public void DisplayStatistics(StatData stat, List<double> source_data)
		{
			DisplayStatisticsInternal(stat, source_data);
		}

		/// <summary>
		/// Returns this control itself, so the controller can place it in its own layout.
		/// </summary>
		public Control GuiControl
		{
			get { return this; }
		}

		public void IndicateHeartContraction()
		{
			pulseIndicator.Display();
		}
		#endregion
	}
}

/*
 * Abstract base that turns a CardioResults object into screen and report elements: the raw signal
 * chart with beat and interval marks, the statistics table, the text conclusion, the state matrix,
 * histograms, a scatterogram, spectra and a tachogram. The constructor copies the interval
 * statistics from iData.CRV_STAT into protected fields, and the fill methods read those copies or
 * iData directly. Subclasses supply the conclusion text for each state-matrix cell through
 * GetTwoDimConclusion and may replace the Bayevski add-on. Fill_HRV_Conclusion and
 * Fill_HRV_StateMatrix classify the same two values, M_NN for rows and SIGMA_NN for columns, with
 * a classifier built from the personal norm in the processing settings. Time axes use fractions of
 * a day when the chart accepts the HhMmSs annotation, and seconds otherwise.
 */
#region using
using System;
using System.Collections.Generic;
using TorreNia.LanveMex.methods.physio.cardio.processing;
using System.Drawing;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.verification;

using TorreNia.LanveMex.methods.core.presentation.screen.built_in;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.presentation;
using TorreNia.LanveMex.common.plugins;
using log4net;
using TorreNia.LanveMex.methods.physio.cardio.processing.HrvSpectrumAnalyzer;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.math.statistics;
#endregion

namespace TorreNia.LanveMex.methods.physio.cardio.presentation.common
{
    public abstract class PresentationCommons
    {
        #region members
        /// <summary>
        /// Starts from the default state-matrix midpoint. The constructor replaces it with the
        /// personal norm when the settings are ProcessingSettings. It is only shown as a row in the
        /// statistics table.
        /// </summary>
        protected int NormalHeartRateAtRest = DefaultStateMatrix.GetHeartRateMidPointForSettings();
        /// <summary>
        /// Backs DisplayJobInformation. The patient-info methods in this class take their own flag
        /// parameter and do not read this field.
        /// </summary>
        private bool m_bDisplayJobInformation;
        /// <summary>
        /// When true, Fill_HRV_Conclusion appends the text from GetBayevskiConclusion to the cell
        /// conclusion.
        /// </summary>
        private bool m_AddBayevskiConclusion = false;

        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(PresentationCommons));

        /// <summary>
        /// These doubles are copied once in the constructor, so later changes to iData.CRV_STAT do
        /// not reach them.
        /// </summary>
        protected double M_NN;
        protected double Mode_NN_Baevski;
        /// <summary>
        /// Stored as a percentage. A mode_amplitude of 0.42 becomes 42, which the table shows as
        /// "42.0".
        /// </summary>
        protected double Mode_NN_Amplitude_Baevski;
        protected double SIGMA_NN;
        protected double DX_NN;
        protected double VarFactor_NN;
        protected double VarRange_NN;
        protected double TensionIndex;
        protected double Asymmetry;
        protected double Kurtosis;
        /// <summary>
        /// Holds the same array reference as iData.CRV_INTERVALS, so both names see the same
        /// elements.
        /// </summary>
        protected cardio_interval[] Intervals;

        #endregion
        #region interface
        public bool DisplayJobInformation
        {
            get
            {
                return m_bDisplayJobInformation;
            }
            set
            {
                m_bDisplayJobInformation = value;
            }
        }

        public bool AddBayevskiConclusion
        {
            get
            {
                return m_AddBayevskiConclusion;
            }
            set
            {
                m_AddBayevskiConclusion = value;
            }
        }


        /// <summary>
        /// Must not be null, because the constructor dereferences it at once.
        /// </summary>
        public CardioResults iData = null;

        public PresentationCommons(CardioResults iData)
        {
            this.iData = iData;

            M_NN = iData.CRV_STAT.m;
            Mode_NN_Baevski = iData.CRV_STAT.distribution.mode;
            Mode_NN_Amplitude_Baevski = iData.CRV_STAT.distribution.mode_amplitude * 100;
            SIGMA_NN = iData.CRV_STAT.sigma;
            DX_NN = iData.CRV_STAT.dispersion;
            VarFactor_NN = iData.CRV_STAT.variation;
            VarRange_NN = iData.CRV_STAT.varRange;
            TensionIndex = iData.CRV_STAT.IN;
            Asymmetry = iData.CRV_STAT.asymmetry;
            Kurtosis = iData.CRV_STAT.kurtosis;
            Intervals = iData.CRV_INTERVALS;

            // The as cast yields null for any other settings type, and NormalHeartRateAtRest then
            // keeps its default. The int cast truncates, so 72.9 becomes 72.
            ProcessingSettings ps = iData.ProcessingSettings as ProcessingSettings;
            if (ps != null)
            {
                NormalHeartRateAtRest = (int)ps.PersonalNorm.NormalHeartRate;
            }
        }

        /// <summary>
        /// Adds a fixed 500-high chart titled with the node text, fills it, and then turns on
        /// interaction and automatic tick spacing.
        /// </summary>
        public void Make_Signal(IPresentationTreeNode node, ISignal signal, bool bMarkPoints)
        {
            const int CHART_HEIGHT = 500;
            IChart signalChart = node.AddChart(node.Text, CHART_HEIGHT);
            FillCardioSignalChart(signalChart, signal, bMarkPoints);
            signalChart.AllowInteraction = true;           
            signalChart.Axes.AutoMajorMinor = true;
        }

        /// <summary>
        /// Draws the samples as a red line. Over them it draws a vertical line for each rated
        /// heart-rate mark, coloured by its interval count, and a small labelled bracket above the
        /// trace for each cardio interval. An empty signal gets only its title.
        /// </summary>
        public void FillCardioSignalChart(IChart oSignalChart, ISignal signal, bool bMarkPoints)
        {
            log.Debug("Filling signal chart");

            oSignalChart.Title = signal.SignalTypeName;
            if (0 < signal.data.Length)
            {
                // The annotation type is set and then read back. If the chart does not keep
                // HhMmSs, positions stay in seconds; otherwise they are divided by 86400 to give
                // fractions of a day, so 30 s becomes 30/86400.
                oSignalChart.Axes.X.ScaleAnnoType = ScaleAnnoTypes.TimeHhMmSs;
                double POSITION_FACTOR = 60 * 60 * 24;
                if (ScaleAnnoTypes.TimeHhMmSs != oSignalChart.Axes.X.ScaleAnnoType)
                {
                    POSITION_FACTOR = 1.0;
                }

                // The axis spans the recording length. For example, 5000 samples at 500 Hz give 10
                // s, which is 10/86400 in day units.
                double X_MAX = signal.data.Length / signal.SamplingRate / POSITION_FACTOR;
                oSignalChart.Axes.Xmin = 0.0;
                oSignalChart.Axes.Xmax = X_MAX;
                oSignalChart.Axes.MajorX = System.Math.Floor(X_MAX / 10);
                oSignalChart.Axes.MinorX = System.Math.Floor(X_MAX / 10) / 2;
                double DATA_MAX = signal.max;
                double DATA_MIN = signal.min;
                double DATA_RANGE = DATA_MAX - DATA_MIN;
                double DATA_MARGIN = 0.1;
                double MAX_DURATION = 12;
                // The data range gets a 10% margin and is then rounded up to a multiple of 12,
                // centred on the data midpoint. Example: min -0.5 and max 1.5 give range 2,
                // Y_RANGE 2.2, Y_RANGE_UP 12, Y_MIN -5.5, Y_MAX 6.5, MajorY 2 and MinorY 1.
                double Y_RANGE = (1 + DATA_MARGIN) * DATA_RANGE;
                double Y_MID = 0.5 * (DATA_MAX + DATA_MIN);
                double Y_RANGE_UP = System.Math.Ceiling(Y_RANGE / MAX_DURATION) * MAX_DURATION;
                double Y_MIN = Y_MID - (Y_RANGE_UP / 2);
                double Y_MAX = Y_MID + (Y_RANGE_UP / 2);
                oSignalChart.Axes.Ymin = Y_MIN;
                oSignalChart.Axes.Ymax = Y_MAX;
                oSignalChart.Axes.MajorY = (Y_RANGE_UP / MAX_DURATION) * 2;
                oSignalChart.Axes.MinorY = (Y_RANGE_UP / MAX_DURATION);
                oSignalChart.Axes.YLabel = string.Empty;
                oSignalChart.Axes.XLabel = strings.Time;
                oSignalChart.Legends.Visible = false;
                oSignalChart.Axes.AutoMajorMinor = true;
                int stride = 1;
                // The loop fills indices 0 to Length-2, so the last sample is not part of the
                // plotted series.
                int NumberOfPoints = signal.data.Length - 1;
                double[] Xaxis = new double[NumberOfPoints];
                double[] Yaxis = new double[NumberOfPoints];
                double xvalue;
                for (int i = 0; i < NumberOfPoints; i += stride)
                {
                    xvalue = (double)i;
                    Xaxis[i] = xvalue / signal.SamplingRate / POSITION_FACTOR;
                    Yaxis[i] = signal.data[i];
                }
                IChartDataSeries series = oSignalChart.AddChart(Xaxis, Yaxis, Color.Red);
                // Point markers are optional. Without them the series is drawn as a plain line.
                if (bMarkPoints)
                {
                    series.PointShape = PointShapeEnum.psCircle;
                    series.PointColor = System.Drawing.Color.Red;
                    series.PointSize = 2;
                }
                double CURSOR_X;
                double[] x = new double[2];
                double[] y = new double[2];
                Color NORMAL_COLOR = System.Drawing.Color.Green;
                Color EMERGENCE_COLOR = System.Drawing.Color.OrangeRed;
                Color LOW_COLOR = System.Drawing.Color.Maroon;
                // All three mark colours are given alpha 127 so the trace stays visible under the
                // vertical lines.
                Color TRANSPARENT_NORMAL_COLOR = Color.FromArgb(127, NORMAL_COLOR.R, NORMAL_COLOR.G, NORMAL_COLOR.B);
                Color TRANSPARENT_EMERGENCE_COLOR = Color.FromArgb(127, EMERGENCE_COLOR.R, EMERGENCE_COLOR.G, EMERGENCE_COLOR.B);
                Color TRANSPARENT_LOW_COLOR = Color.FromArgb(127, LOW_COLOR.R, LOW_COLOR.G, LOW_COLOR.B);
                // Each mark is a two-point vertical line at its sample position. It spans the
                // unrounded Y_RANGE, so it stays inside the rounded axis limits.
                for (int i = 0; i < iData.RATED_HR_MARKS.Length; i++)
                {

                    x[0] = (iData.RATED_HR_MARKS[i].position / (double)signal.SamplingRate) / POSITION_FACTOR;
                    x[1] = (iData.RATED_HR_MARKS[i].position / (double)signal.SamplingRate) / POSITION_FACTOR;
                    y[0] = Y_MID - Y_RANGE / 2;
                    y[1] = Y_MID + Y_RANGE / 2;
                    Color colorOfPeak = TRANSPARENT_NORMAL_COLOR;
                    {
                        // The colour depends on count_of_intervals: 1 selects orange-red, 0
                        // selects maroon, and any other count keeps green.
                        if (1 == iData.RATED_HR_MARKS[i].count_of_intervals)
                        {
                            colorOfPeak = TRANSPARENT_EMERGENCE_COLOR;
                        }
                        else if (0 == iData.RATED_HR_MARKS[i].count_of_intervals)
                        {
                            colorOfPeak = TRANSPARENT_LOW_COLOR;
                        }
                    }
                    oSignalChart.AddChart(x, y, colorOfPeak);
                    // Multiplying back by POSITION_FACTOR gives the label time in seconds in both
                    // axis modes.
                    CURSOR_X = x[0] * POSITION_FACTOR;
                    // Labels are numbered from 1 and anchored at the bottom end of the mark line.
                    IChartLabel label = oSignalChart.AddLabel(x[0], y[0], (i + 1).ToString() + " (" + CURSOR_X.ToString("0.00") + " " + strings.time_seconds_abbr + ")");
                    label.TextColor = colorOfPeak;
                }
                double[] Xref = new double[4];
                double[] Yref = new double[4];
                // Moments and durations are in milliseconds. Each bracket runs from 99% to 1% of
                // the duration before the interval's moment, so brackets of adjacent intervals
                // leave a small gap. Example: moment 2000 ms and duration 800 ms give x from 1.208
                // s to 1.992 s.
                for (int i = 0; i < iData.CRV_INTERVALS.Length; i++)
                {
                    Xref[0] = iData.CRV_INTERVALS[i].moment / 1000.0 / POSITION_FACTOR - (iData.CRV_INTERVALS[i].duration / 1000.0) * (1.0 - 0.01) / POSITION_FACTOR;
                    Xref[1] = iData.CRV_INTERVALS[i].moment / 1000.0 / POSITION_FACTOR - (iData.CRV_INTERVALS[i].duration / 1000.0) * (1.0 - 0.01) / POSITION_FACTOR;
                    Xref[2] = iData.CRV_INTERVALS[i].moment / 1000.0 / POSITION_FACTOR - (iData.CRV_INTERVALS[i].duration / 1000.0) * (0.01) / POSITION_FACTOR;
                    Xref[3] = iData.CRV_INTERVALS[i].moment / 1000.0 / POSITION_FACTOR - (iData.CRV_INTERVALS[i].duration / 1000.0) * (0.01) / POSITION_FACTOR;
                    // The bracket rises from the top of the margin range by 1% of half that range.
                    // The label sits at its centre and shows the duration rounded to whole
                    // milliseconds.
                    Yref[0] = Y_MID + Y_RANGE / 2;
                    Yref[1] = Y_MID + Y_RANGE / 2 * 1.01;
                    Yref[2] = Y_MID + Y_RANGE / 2 * 1.01;
                    Yref[3] = Y_MID + Y_RANGE / 2;
                    oSignalChart.AddChart(Xref, Yref, Color.Gray);
                    IChartLabel cartLabel = oSignalChart.AddLabel((Xref[1] + Xref[2]) / 2, Yref[1], (i + 1).ToString() + ": " + iData.CRV_INTERVALS[i].duration.ToString("0") + " " + strings.time_milliseconds_abbr);
                    cartLabel.Rotation = Rotation.r0;
                    cartLabel.TextPosition = Compass.c;
                }
            }
        }



        /// <summary>
        /// Row 0 is kept for the Parameter/Value captions, and each entry increments row_counter
        /// before it writes. With bUseMultiColumns, the three groups (basic statistics, indices
        /// with time and frequency measures, average-cycle parameters) go into column pairs 0-1,
        /// 2-3 and 4-5. Otherwise they stack in columns 0-1. bAllowEmptyLines inserts blank rows
        /// between groups.
        /// </summary>
        public void Fill_HRV_Parameters_Table(ITable oTable, bool bUseMultiColumns, bool bAllowEmptyLines)
        {
            oTable.Title = strings.Statistics;
            int row_counter = 0;
            int col_counter = 0;
            // Heart rate is 60000 divided by the mean NN interval in milliseconds. For example,
            // M_NN 800 gives "75.0".
            row_counter++; oTable[row_counter, 0] = strings.AverageHeartRate; oTable[row_counter, 1] = ((float)(60.0 / M_NN * 1000.0)).ToString("####00.0");
            row_counter++; oTable[row_counter, 0] = strings.AverageCardioCycleLength; oTable[row_counter, 1] = M_NN.ToString("0");
            row_counter++; oTable[row_counter, 0] = strings.MinimumCardioIntervalMs; oTable[row_counter, 1] = iData.CRV_STAT.min.ToString("0");
            row_counter++; oTable[row_counter, 0] = strings.MaximumCardioIntervalMs; oTable[row_counter, 1] = iData.CRV_STAT.max.ToString("0");
            row_counter++; oTable[row_counter, 0] = strings.Variation; oTable[row_counter, 1] = VarRange_NN.ToString("0");
            row_counter++; oTable[row_counter, 0] = strings.Dispersion; oTable[row_counter, 1] = iData.CRV_STAT.dispersion.ToString("0");
            row_counter++; oTable[row_counter, 0] = strings.Sigma; oTable[row_counter, 1] = SIGMA_NN.ToString("0");
            row_counter++; oTable[row_counter, 0] = strings.VariationFactor; oTable[row_counter, 1] = VarFactor_NN.ToString("0.0");
            row_counter++; oTable[row_counter, 0] = strings.Mode; oTable[row_counter, 1] = Mode_NN_Baevski.ToString("0");
            row_counter++; oTable[row_counter, 0] = strings.ModeAmplitude; oTable[row_counter, 1] = Mode_NN_Amplitude_Baevski.ToString("0.0");
            row_counter++; oTable[row_counter, 0] = strings.Asymmetry; oTable[row_counter, 1] = Asymmetry.ToString("0.000");
            row_counter++; oTable[row_counter, 0] = strings.Kurtosis; oTable[row_counter, 1] = Kurtosis.ToString("0.000");
            row_counter++; oTable[row_counter, col_counter] = strings.NormalHeartRateAtRest; oTable[row_counter, col_counter + 1] = NormalHeartRateAtRest.ToString("0");
            // In multi-column mode this blank row is discarded, because row_counter is reset right
            // after it.
            row_counter += (bAllowEmptyLines ? 1 : 0);
            if (bUseMultiColumns)
            {
                row_counter = 0;
                col_counter += 2;
            }
            row_counter++; oTable[row_counter, col_counter] = strings.VegetativeBalanceIndex; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.IVR.ToString("0.00");
            row_counter++; oTable[row_counter, col_counter] = strings.VegetativeRhythmFactor; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.VPR.ToString("0.00");
            row_counter++; oTable[row_counter, col_counter] = strings.RegulationProcessesActivityFactor; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.PAPR.ToString("0.00");
            row_counter++; oTable[row_counter, col_counter] = strings.TensionIndex; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.IN.ToString("0.0");
            row_counter += (bAllowEmptyLines ? 1 : 0);
            row_counter++; oTable[row_counter, col_counter] = strings.PsychophysiologicalPrice; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.PPPA.ToString("0.0");
            row_counter += (bAllowEmptyLines ? 1 : 0);
            row_counter++; oTable[row_counter, col_counter] = strings.NumberOfCardioCycles; oTable[row_counter, col_counter + 1] = Intervals.Length.ToString();
            row_counter++; oTable[row_counter, col_counter] = strings.pNN50; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.pNN50.ToString("0.0");
            row_counter++; oTable[row_counter, col_counter] = strings.RMSSD; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.RMSSD.ToString("0.00");
            row_counter++; oTable[row_counter, col_counter] = strings.HRV_Triangular_Index; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.HRV_Triangular_Index.ToString("0.00");
            if (iData.CRV_STAT.CRV_SCATTEROGRAMM_PARAMETERS != null)
            {
                // insert FSI parameter only if it's calculation is successful
                row_counter++; oTable[row_counter, col_counter] = strings.FunctionalStateIndex; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.CRV_SCATTEROGRAMM_PARAMETERS.FSI.ToString("0.0");
            }

            // Each band's power is shown as a percentage of the four-band sum. For example, HFTP
            // 300, LFTP 500, VLFTP 200 and ULFTP 0 give 30.0, 50.0, 20.0 and 0.0. With a zero sum
            // the four rows are left out, so there is no division by zero.
            double totalPower = iData.IntervalsSpectrum.HFTP + iData.IntervalsSpectrum.LFTP + iData.IntervalsSpectrum.VLFTP + iData.IntervalsSpectrum.ULFTP;
            if (0 != totalPower)
            {
                double HF = iData.IntervalsSpectrum.HFTP / totalPower * 100d;
                double LF = iData.IntervalsSpectrum.LFTP / totalPower * 100d;
                double VLF = iData.IntervalsSpectrum.VLFTP / totalPower * 100d;
                double ULF = iData.IntervalsSpectrum.ULFTP / totalPower * 100d;
                row_counter++; oTable[row_counter, col_counter] = strings.HF; oTable[row_counter, col_counter + 1] = HF.ToString("0.0");
                row_counter++; oTable[row_counter, col_counter] = strings.LF; oTable[row_counter, col_counter + 1] = LF.ToString("0.0");
                row_counter++; oTable[row_counter, col_counter] = strings.VLF; oTable[row_counter, col_counter + 1] = VLF.ToString("0.0");
                row_counter++; oTable[row_counter, col_counter] = strings.ULF; oTable[row_counter, col_counter + 1] = ULF.ToString("0.0");
                row_counter += (bAllowEmptyLines ? 1 : 0);
            }

            if (bUseMultiColumns)
            {
                row_counter = 0;
                col_counter += 2;
            }
            
            // The group starts with a heading row that has no value, followed by five parameter
            // rows.
            if (iData.CRV_STAT.CRV_AVERAGE_CYCLE_PARAMETERS != null)
            {
                row_counter++; oTable[row_counter, col_counter] = strings.CardioCycleParameters;
                row_counter++; oTable[row_counter, col_counter] = strings.CardioCycleParameters_A0; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.CRV_AVERAGE_CYCLE_PARAMETERS.A0.ToString("##0.0");
                row_counter++; oTable[row_counter, col_counter] = strings.CardioCycleParameters_A1; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.CRV_AVERAGE_CYCLE_PARAMETERS.A1.ToString("##0.0");
                row_counter++; oTable[row_counter, col_counter] = strings.CardioCycleParameters_T; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.CRV_AVERAGE_CYCLE_PARAMETERS.T.ToString("0");
                row_counter++; oTable[row_counter, col_counter] = strings.CardioCycleParameters_T0; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.CRV_AVERAGE_CYCLE_PARAMETERS.T0.ToString("0");
                row_counter++; oTable[row_counter, col_counter] = strings.CardioCycleParameters_T1; oTable[row_counter, col_counter + 1] = iData.CRV_STAT.CRV_AVERAGE_CYCLE_PARAMETERS.T1.ToString("0");
            }
            // Header rows and columns are set to zero, and the header look is then applied cell by
            // cell below.
            oTable.HeaderRows = 0;
            oTable.HeaderCols = 0;
            // Each column pair splits its width 3:1 between the name and the value. Example: width
            // 800 with 4 columns gives DATA_COL_WIDTH 100, so the name column is 300 wide and the
            // value column 100. This assumes ColCount is even.
            int DATA_COL_WIDTH = (int)(oTable.Width / oTable.ColCount / 2);
            // Writes the captions into row 0 of every column pair. Data rows start at 1, so no
            // value is overwritten.
            for (int j = 0; j < oTable.ColCount; j += 2)
            {
                oTable[0, j] = strings.Parameter;
                oTable[0, j + 1] = strings.Value;
                oTable.GetCol(j).Width = 3 * DATA_COL_WIDTH;
                oTable.GetCol(j + 1).Width = DATA_COL_WIDTH;

            }
            // Every cell in the name columns gets header styling, while the value columns are
            // styled only in row 0.
            for (int j = 0; j < oTable.ColCount; j += 2)
            {
                for (int i = 1; i < oTable.RowCount; i++)
                {
                    oTable.GetCell(i, j).MakeHeaderStyle();
                }
                oTable.GetCell(0, j).MakeHeaderStyle();
                oTable.GetCell(0, j + 1).MakeHeaderStyle();
            }
        }

        /// <summary>
        /// Builds an untitled table for the first patient of the inspection. It throws when
        /// Inspection is null and expects Patients to hold at least one entry.
        /// </summary>
        public ITable Make_PatientInfo_ScreenPresentation(IPresentationTreeNode node, bool bDisplayJobInformation)
        {
            ITable table;

            if (iData.Inspection == null)
                throw new Exception("No input data");

            Patient Patient = iData.Inspection.Patients[0];
            table = node.AddTable("");

            PresentationUtils.Fill_SingePatientInfoTable(table, iData.Inspection.Patients[0], iData.Inspection.InspectionTime, bDisplayJobInformation);

            if (!string.IsNullOrEmpty(iData.Inspection.Comment))
            {
                // The comment goes into row index RowCount, one past the last filled row. Its
                // label is in column 0, and the text is in one cell merged across the remaining
                // columns.
                int iRow = table.RowCount;
                table.GetCell(iRow, 0).Text = strings.Comment;
                table.GetCell(iRow, 0).MakeHeaderStyle();
                ICell cellMerged = table.GetMerge(iRow, 1, iRow, table.ColCount - 1);
                cellMerged.Text = iData.Inspection.Comment;
                cellMerged.TextAlign = ContentAlignment.MiddleLeft;
            }

            table.TitleHeight = 48;
            table.AutoFitRowsData(true);

            return table;
        }

        /// <summary>
        /// Fill Patient Information For Report
        /// </summary>
        /// <param name="page">Report Page</param>
        /// <param name="YPOS">Vertical coordinate of table top</param>
        /// <param name="LEFT">Horizontal coordinate of table left</param>
        /// <param name="WIDTH">Table Width</param>
        /// <param name="bDisplayJobInformation">Display Job Information</param>
        /// <returns>Table height</returns>
        public float Make_PatientInfo_Report(IReportPage page, float YPOS, float LEFT, float WIDTH, bool bDisplayJobInformation)
        {
            // Reserves 2 rows, or 5 with job information, so the height is 0.7 or 1.75 in the
            // page's units. The returned value is this precomputed height, not the height after
            // AutoFitRowsHeight.
            const float ROW_HEIGHT = 0.35f;

            float Height = 2 * ROW_HEIGHT;
            if (bDisplayJobInformation)   
            {
                Height = 5 * ROW_HEIGHT;
            }
            ITable table = page.AddTable(LEFT, YPOS, WIDTH, Height);
            // Unlike the screen version, this table has no title row and no inspection comment.
            PresentationUtils.Fill_SingePatientInfoTable(table, iData.Inspection.Patients[0], iData.Inspection.InspectionTime, bDisplayJobInformation);
            table.TitleHeight = 0;
            table.AutoFitRowsHeight();
            return Height;
        }

        /// <summary>
        /// Picks the text for the state-matrix cell given by mean NN (row) and SDNN (column), and
        /// optionally appends the Bayevski text with no separator between them. It throws when the
        /// settings are not ProcessingSettings or when the cell has no text.
        /// </summary>
        public void Fill_HRV_Conclusion(ITextBox oConclusion, bool insertCrLfInBaevskiConclusion)
        {
            int row = 0;
            int col = 0;
            string strConclusion = string.Empty;

            IStateMatrixStateClassifier classifier = GetStateMatrixClassifier();
            // Classifier indices are shifted to 1-based before GetTwoDimConclusion is called. For
            // example, classifier row 2 and column 0 request cell (3, 1).
            row = 1 + classifier.GetStateMatrix_Row(M_NN);
            col = 1 + classifier.GetStateMatrix_Col(SIGMA_NN);

            // Load here conclusion
            strConclusion = GetTwoDimConclusion(row, col);
            if (null == strConclusion || string.Empty == strConclusion)
            {
                throw new Exception(
                    string.Format(strings.conclusion_for_state_matrix_cell_not_available_format, row, col));
            }
            
            string extraConclusion = string.Empty;
            if (AddBayevskiConclusion)
            {
                extraConclusion = GetBayevskiConclusion(insertCrLfInBaevskiConclusion);
            }

            oConclusion.Title = strings.Conclusion;

            oConclusion.Text = strConclusion + extraConclusion;
        }

        /// <summary>
        /// Returns additional conclusion about baevsky indicator
        /// </summary>
        /// <param name="bUseNewLineSeparators">i.e. for Red Stripes method false, otherwise true</param>
        /// <returns></returns>
        protected virtual string GetBayevskiConclusion(bool bUseNewLineSeparators)
        {
            // Looks up an IBayevskiConclusionConstructor implementation at run time through
            // TypeLoader. When the lookup returns null, no extra text is added.
            TypeLoader tl = new TypeLoader();
            IBayevskiConclusionConstructor conclusionConstructor  = (IBayevskiConclusionConstructor)
                        tl.ActivateFirstTypeForInterfaceFoundNextToCallingAssembly("method.cardio",  typeof(IBayevskiConclusionConstructor), true);
            if (conclusionConstructor != null)
            {
                return conclusionConstructor.GetConclusion(bUseNewLineSeparators, iData.CRV_STAT);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets up a 5x5 matrix with tension level on the columns and capabilities level on the
        /// rows. It marks the current class and state, and shows a gender icon as the indicator.
        /// </summary>
        public void Fill_HRV_StateMatrix(IStateMatrix oStateMatrix, bool bUseGradient)
        {
            Color RED = StateColor.Red;
            Color YELLOW = StateColor.Yellow;
            Color GREEN = StateColor.Green;

            // 5x5 state matrix
            Color[,] CellColor = new Color[,] {
                {   RED,    YELLOW, YELLOW, YELLOW,RED  },
                {   YELLOW, YELLOW, GREEN,  YELLOW, YELLOW    },
                {   YELLOW, GREEN,  GREEN,  GREEN,  YELLOW    },
                {   YELLOW, YELLOW, GREEN,  YELLOW, YELLOW    },
                {   RED,    YELLOW, YELLOW, YELLOW, RED  }
            };

            oStateMatrix.Title = strings.StateMatrix;
            oStateMatrix.colsSubTitle = strings.StateMatrixTensionLevel;
            oStateMatrix.rowsSubTitle = strings.StateMatrixCapabilitiesLevel;
            oStateMatrix.SetMatrixParams(5, 5, CellColor);
            oStateMatrix.StateColor = System.Drawing.Color.Black;
            oStateMatrix.StateSize = new SizeF(20, 20);
            oStateMatrix.BackColor = Color.White;

            if (bUseGradient)
            {
                oStateMatrix.Style = StateMatrixStyle.smsGradient;
                // BlendColors and BlendRate must have the same length (7 here), because each rate
                // gives the position of the matching colour in the gradient.
                oStateMatrix.BlendColors = new Color[] { Color.White, RED, RED, YELLOW,YELLOW, GREEN, GREEN};
                oStateMatrix.BlendRate = new float[] { 0.00f,0.05f,0.1f,0.2f, 0.5f, 0.75f, 1.00f };
            }
            else
            {
                oStateMatrix.Style = StateMatrixStyle.smsTwoColors;
            }

            IStateMatrixStateClassifier classifier = GetStateMatrixClassifier();
            // SetClass takes the column first and uses the classifier's 0-based indices, whereas
            // Fill_HRV_Conclusion shifts them to 1-based.
            oStateMatrix.SetClass(classifier.GetStateMatrix_Col(SIGMA_NN),
                classifier.GetStateMatrix_Row(M_NN));

            double[] colClassBoundary = classifier.GetColClassBoundary();
            double[] rowClassBoundary = classifier.GetRowClassBoundary();
            oStateMatrix.ColClassBoundary = colClassBoundary;
            oStateMatrix.RowClassBoundary = rowClassBoundary;
            // The state point is SDNN on x and mean NN on y, truncated to int, so 45.7 becomes 45.
            oStateMatrix.SetState((int)SIGMA_NN, (int)M_NN);

            StateMatrixIndicatorImage image = new StateMatrixIndicatorImage();
            // Female patients get the woman icon, and any other gender gets the man icon.
            image.Image = iData.Inspection.Patients[0].Gender==Patient.PatientGender.Female? HumanIcons.Woman_transparent:HumanIcons.Man_transparent;
            image.ScalingFactor = 0.16f;
            // The hot spot is at the horizontal centre and 90% of the height, so a 200x300 image
            // gives (100, 270).
            image.HotSpot = new Point(image.Image.Width / 2, 9 * image.Image.Height / 10);
            oStateMatrix.IndicatorImage = image;
        }

        /// <summary>
        /// Builds the classifier from the personal norm heart rate, truncated to int. Unlike the
        /// constructor, which keeps a default, it throws when the settings are not
        /// ProcessingSettings.
        /// </summary>
        private IStateMatrixStateClassifier GetStateMatrixClassifier()
        {
            ProcessingSettings ps = iData.ProcessingSettings as ProcessingSettings;
            if (ps != null)
            {
                return StateMatrixStateClassifierFactory.GetStateMatrixClassifier(
                    (int)ps.PersonalNorm.NormalHeartRate);    
            }
            else
            {
                throw new Exception(string.Format("Incorrect processing settings passed to DataPresentation {0}",
                    this.GetType()));
            }
            
        }

        /// <summary>
        /// Called with 1-based row and column. A null or empty result makes Fill_HRV_Conclusion
        /// throw.
        /// </summary>
        protected abstract string GetTwoDimConclusion(int row, int col);

        /// <summary>
        /// Draws the histogram as bars on fixed axes: 500 to 1500 ms on x, 0 to 100 on y. A null
        /// chart is ignored.
        /// </summary>
        public void Fill_HRV_Distribution(IBarChart oDistribution, Distribution distribution, string Title, string AxisYTitle, double factor)
        {
            if (null != oDistribution)
            {
                oDistribution.Title = Title;
                oDistribution.MajorGrid = true;
                oDistribution.MinorGrid = true;
                oDistribution.Axes.Xmin = 500;
                oDistribution.Axes.Xmax = 1500;
                oDistribution.Axes.MajorX = 200;
                oDistribution.Axes.MinorX = 100;
                oDistribution.Axes.Ymin = 0;
                oDistribution.Axes.Ymax = 100;
                oDistribution.Axes.MajorY = 20;
                oDistribution.Axes.MinorY = 10;
                oDistribution.Axes.YLabel = AxisYTitle;
                oDistribution.Axes.XLabel = strings.IntervalDuration;
                oDistribution.Title = Title;
                oDistribution.Legends.Visible = false;
                oDistribution.BarWidth = 90;
                // The last channel is not plotted. Bars sit at bin centres, so min 400 and width
                // 50 put the first two bars at 425 and 475. Heights are multiplied by factor.
                int NumberOfPoints = distribution.channels.Length - 1;
                double[] Xaxis = new double[NumberOfPoints];
                double[] Yaxis = new double[NumberOfPoints];
                {
                    double i;
                    for (int z = 0; z < NumberOfPoints; z++)
                    {
                        i = (double)z;
                        Xaxis[z] = distribution.min + distribution.channel_width * (i + 0.5);
                        Yaxis[z] = distribution.channels[z] * factor;
                    }
                }
                oDistribution.AddChart(Xaxis, Yaxis, Color.BlueViolet);
            }
        }


        /// <summary>
        /// Draws the histogram unscaled, then replaces the fixed 0 to 100 y range with 1.1 times
        /// mode_amplitude. For example, 0.3 gives a maximum of 0.33, a major step of 0.066 and a
        /// minor step of 0.033.
        /// </summary>
        public void Fill_HRV_ProbabilityDensity(IBarChart oDistribution, Distribution distribution, string Title, string AxisYTitle)
        {
            Fill_HRV_Distribution(oDistribution, distribution, Title, AxisYTitle, 1.0);

            const double GRIDS_NUMBER_ON_MAJOR_Y_AXIS = 10.0;
            double INTERVAL_FACTOR = 1.1;
            double Y_MAX = INTERVAL_FACTOR * distribution.mode_amplitude;
            double Y_STRIDE = (Y_MAX / GRIDS_NUMBER_ON_MAJOR_Y_AXIS);
            double Y_TRICT = System.Math.Ceiling(Y_MAX / Y_STRIDE) * Y_STRIDE;
            oDistribution.Axes.Y.Max = Y_TRICT;
            oDistribution.Axes.Y.Major = Y_TRICT / (GRIDS_NUMBER_ON_MAJOR_Y_AXIS / 2.0);
            oDistribution.Axes.Y.Minor = Y_TRICT / GRIDS_NUMBER_ON_MAJOR_Y_AXIS;
        }

        /// <summary>
        /// Plots each interval against the next one. Durations 800, 820 and 790 give the points
        /// (820, 800) and (790, 820). Math.Max keeps the arrays empty when there are no intervals.
        /// </summary>
        public void Fill_HRV_Scatterogram(IChart oScatter, int PointSize)
        {
            oScatter.Title = strings.Scattergram;
            oScatter.MajorGrid = true;
            oScatter.MinorGrid = true;
            oScatter.Axes.Xmin = 500;
            oScatter.Axes.Xmax = 1500;
            oScatter.Axes.MajorX = 200;
            oScatter.Axes.MinorX = 100;
            oScatter.Axes.Ymin = 500;
            oScatter.Axes.Ymax = 1500;
            oScatter.Axes.MajorY = 200;
            oScatter.Axes.MinorY = 100;
            oScatter.Axes.YLabel = strings.IntervalDuration;
            oScatter.Axes.XLabel = strings.IntervalDuration;
            oScatter.Legends.Visible = false;
            int NumberOfPoints = Math.Max(iData.CRV_INTERVALS.Length - 1, 0);
            double[] Xaxis = new double[NumberOfPoints];
            double[] Yaxis = new double[NumberOfPoints];
            for (int i = 0; i < NumberOfPoints; i++)
            {
                Xaxis[i] = iData.CRV_INTERVALS[i + 1].duration;
                Yaxis[i] = iData.CRV_INTERVALS[i].duration;
            }
            // The series is half-transparent red, and the solid line pattern joins the points in
            // time order.
            IChartDataSeries series = oScatter.AddChart(Xaxis, Yaxis, Color.FromArgb(128, Color.Red));
            series.LinePattern = LinePatternEnum.lpSolid;
            series.PointShape = PointShapeEnum.psStar;
            series.PointSize = PointSize;
        }

        /// <summary>
        /// Scales y from 0 to the largest bin, which needs at least one bin. It draws the signal
        /// spectrum as one dark-blue band from SpectrumLow to SpectrumHigh on a 0 to 20 Hz axis.
        /// </summary>
        public void Fill_PPG_SignalSpectrum(IChart oSignalSpectrum, string title, bool bIsChart)
        {
            oSignalSpectrum.Title = title;
            oSignalSpectrum.Axes.X.ScaleType = ScaleTypes.stLinear;
            Spectrum spectrum = iData.SignalSpectrum;            
            double max_value = spectrum.SpectrumBins[0];
            for (int i = 1; i < spectrum.SpectrumBins.Count; i++)
            {
                if (spectrum.SpectrumBins[i] > max_value) max_value = spectrum.SpectrumBins[i];
            }
            oSignalSpectrum.Axes.Y.Min = 0;
            oSignalSpectrum.Axes.Y.Max = max_value;
            oSignalSpectrum.Axes.Y.Major = max_value / 10.0d;
            oSignalSpectrum.Axes.Y.Minor = max_value / 20.0d;
            oSignalSpectrum.Axes.YLabel = strings.Power;
            oSignalSpectrum.Axes.X.Min = 0;
            oSignalSpectrum.Axes.X.Max = 20;
            oSignalSpectrum.Axes.X.Major = 5;
            oSignalSpectrum.Axes.X.Minor = 1;
            oSignalSpectrum.Axes.XLabel = strings.FrequencyHertz;
            oSignalSpectrum.Axes.AutoMajorMinor = true;
            oSignalSpectrum.Legends.Visible = false;
            Color color = Color.DarkBlue;
            AddSpectrumBand(oSignalSpectrum, color, spectrum.SpectrumBins,
                spectrum.FreqResolution, spectrum.SpectrumLow,spectrum.SpectrumHigh, bIsChart);
        }



        /// <summary>
        /// Scales the y axis from the largest bin and draws five coloured bands in turn: ULF, VLF,
        /// LF, HF, and the range above HF up to SpectrumHigh.
        /// </summary>
        public void Fill_HRV_IntervalsSpectrum(IChart oIntervalsSpectrum, HrvSpectrumResult spectrum, string Title, bool bIsChart)
        {
            // determine boundaries
            double max_value = spectrum.SpectrumBins[0];
            for (int i = 1; i < spectrum.SpectrumBins.Count; i++)
            {
                if (spectrum.SpectrumBins[i] > max_value) max_value = spectrum.SpectrumBins[i];
            }
            const double GRIDS_NUMBER_ON_MAJOR_Y_AXIS = 12.0d;
            // The maximum is rounded up to a multiple of 12, so each minor step is a whole
            // twelfth. For example, 950 becomes 960, with major 160 and minor 80.
            max_value = System.Math.Ceiling(max_value / GRIDS_NUMBER_ON_MAJOR_Y_AXIS) * GRIDS_NUMBER_ON_MAJOR_Y_AXIS;
            oIntervalsSpectrum.Title = Title;
            oIntervalsSpectrum.Axes.Y.Min = 0;
            oIntervalsSpectrum.Axes.Y.Max = max_value;
            oIntervalsSpectrum.Axes.Y.Major = max_value / GRIDS_NUMBER_ON_MAJOR_Y_AXIS * 2.0d;
            oIntervalsSpectrum.Axes.Y.Minor = max_value / GRIDS_NUMBER_ON_MAJOR_Y_AXIS;
            oIntervalsSpectrum.Axes.YLabel = strings.PowerMillisecondsSquaredPerHertz;
            oIntervalsSpectrum.Axes.X.Min = 0;
            oIntervalsSpectrum.Axes.X.Max = 0.5d;
            oIntervalsSpectrum.Axes.X.Major = 0.05d;
            oIntervalsSpectrum.Axes.X.Minor = 0.025d;
            oIntervalsSpectrum.Axes.XLabel = strings.FrequencyHertz;
            oIntervalsSpectrum.Legends.Visible = false;
            
            AddSpectrumBand( oIntervalsSpectrum, Color.FromArgb( 255, 128, 128, 128 ), 
                spectrum.SpectrumBins,
                spectrum.FreqResolution, spectrum.ULF_LowBound, spectrum.ULF_HighBound,bIsChart);
            AddSpectrumBand( oIntervalsSpectrum, Color.FromArgb( 255, 160, 160, 160 ), 
                spectrum.SpectrumBins,
                spectrum.FreqResolution, spectrum.VLF_LowBound, spectrum.VLF_HighBound, bIsChart); 
            AddSpectrumBand( oIntervalsSpectrum, Color.Green,
                spectrum.SpectrumBins,
                spectrum.FreqResolution, spectrum.LF_LowBound, spectrum.LF_HighBound, bIsChart ); 
            AddSpectrumBand( oIntervalsSpectrum, Color.Red,
                spectrum.SpectrumBins,
                spectrum.FreqResolution, spectrum.HF_LowBound, spectrum.HF_HighBound, bIsChart ); 
            AddSpectrumBand( oIntervalsSpectrum, Color.DarkBlue, 
                spectrum.SpectrumBins,
                spectrum.FreqResolution, spectrum.HF_HighBound, spectrum.SpectrumHigh, bIsChart );
        }


        /// <summary>
        /// Turns a frequency range into bin indices and adds those bins as one series. Example:
        /// resolution 0.01 and range 0.04 to 0.15 give bins 4 to 15; in chart mode the start moves
        /// to bin 3, which gives 13 points from 0.03 to 0.15 Hz.
        /// </summary>
        private void AddSpectrumBand( IChart oChart, Color color, List<double> spectrum, 
            double FreqResolution,double low_bound, double high_bound, bool bIsChart )
        {
            int start_i = (int)System.Math.Ceiling( low_bound / FreqResolution );
            int stop_i = (int)System.Math.Floor( high_bound / FreqResolution );

            if (bIsChart)
            {   // if its a chart, not report, then spectrum will be drawn as a line.
                // to let line go through the lower band bound we shall decrease 
                // start bound by 1, because start bound is unknown at processing block,
                // thus it is determined here:
                start_i = Math.Max(start_i - 1, 0);
            }
            
            int N = (stop_i - start_i) + 1;

            // If the band would reach the end of the spectrum, one point is dropped. The loop
            // condition also stops at the last bin.
            if( start_i + N >= spectrum.Count ) N--;


            double[] Xaxis = new double[N];
            double[] Yaxis = new double[N];
            for( int i = 0; i < N && start_i + i < spectrum.Count; i++ )
            {
                Xaxis[i] = ( start_i + i ) * FreqResolution;
                 Yaxis[i] = spectrum[start_i + i];
               
            }
            oChart.AddChart( Xaxis, Yaxis, color );
        }



        /// <summary>
        /// Plots each interval's duration in milliseconds at its moment, with y fixed from 0 to
        /// 1500 ms. X uses the same day-fraction rule as the signal chart.
        /// </summary>
        public void Fill_HRV_Tachogram(IChart oTachogram)
        {
            log.Debug("Filling tachogram chart");

            oTachogram.Axes.X.ScaleAnnoType = ScaleAnnoTypes.TimeHhMmSs;
            double POSITION_FACTOR = 60 * 60 * 24;
            if ( ScaleAnnoTypes.TimeHhMmSs != oTachogram.Axes.X.ScaleAnnoType)
            {
                POSITION_FACTOR = 1.0;                
            }
            // Moments are in milliseconds, so this factor converts them straight to axis units:
            // seconds, or fractions of a day.
            double TIME_FACTOR = 1000 * POSITION_FACTOR;
            double X_MIN = (0 < Intervals.Length) ? (Intervals[0].moment / 1000.0) : 0;
            // Without intervals the x range falls back to 0 to 60 s.
            double X_MAX = (0 < Intervals.Length) ? (Intervals[Intervals.Length - 1].moment / 1000.0) : 60;
            oTachogram.Title = strings.Tachogram;
            oTachogram.Axes.Xmin = X_MIN / POSITION_FACTOR;
            oTachogram.Axes.Xmax = X_MAX / POSITION_FACTOR;
            // The major x step comes from the last moment. For example, X_MAX 300 s gives
            // Round(60) = 60, then Round(12) = 12, then 60 s.
            double AxisMax = Math.Round(Math.Round(X_MAX / 5.0) / 5.0) * 5;
            oTachogram.Axes.MajorX = AxisMax / POSITION_FACTOR;
            oTachogram.Axes.MinorX = oTachogram.Axes.MajorX / 2;
            log.DebugFormat(StringsVerifier.LoggedDebugString("X_min: {0}, X_max: {1}"), oTachogram.Axes.Xmin, oTachogram.Axes.Xmax);
            log.DebugFormat(StringsVerifier.LoggedDebugString("X_major: {0}, X_minor: {1}"), oTachogram.Axes.MajorX, oTachogram.Axes.MinorX);
            oTachogram.Axes.Ymin = 0x00;
            oTachogram.Axes.Ymax = 1500;
            oTachogram.Axes.MajorY = 500;
            oTachogram.Axes.MinorY = 250;
            oTachogram.Axes.YLabel = strings.IntervalDuration;
            oTachogram.Axes.XLabel = strings.Time;
            oTachogram.Legends.Visible = false;
            int NumberOfPoints = Intervals.Length;
            double[] Xaxis = new double[NumberOfPoints];
            double[] Yaxis = new double[NumberOfPoints];
            for (int i = 0; i < NumberOfPoints; i++)
            {
                Xaxis[i] = Intervals[i].moment / TIME_FACTOR;
                Yaxis[i] = Intervals[i].duration;
            }
            oTachogram.AddChart(Xaxis, Yaxis, Color.BlueViolet);
        }

        #endregion
    }
}

/*
 * Builds the on-screen tree of HRV result views for one inspection. Main labels the root with the
 * first patient's name and the inspection time. It adds six top-level nodes and fills each with
 * the Fill_ helpers inherited from PresentationCommons. It then makes the chosen nodes visible and
 * adds detail nodes for the intervals table, the spectrum with pie charts, the signal and the
 * signal spectrum. gPresentationTreeRoot must be assigned before Main is called.
 */
using System;
using System.Drawing;
using TorreNia.LanveMex.math.statistics;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.style;
using TorreNia.LanveMex.methods.core.presentation.screen.built_in;
using TorreNia.LanveMex.methods.physio.cardio.processing;
using HrvSpectrumAnalyzer = TorreNia.LanveMex.methods.physio.cardio.processing.HrvSpectrumAnalyzer;
using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.physio.cardio.presentation.common
{
    public abstract class ScreenPresentation : PresentationCommons
    {
        /// <summary>
        /// These fields are assigned only in Main, so they are null until then; they are kept so
        /// that GetInitiallyVisibleNodes overrides can refer to them.
        /// </summary>
        protected IPresentationTreeNode nodePatientInfoStateMatrixAndConclusion;
        protected IPresentationTreeNode nodeTachogram;
        protected IPresentationTreeNode nodeDistribution;
        protected IPresentationTreeNode nodeProbabilityDensity;
        protected IPresentationTreeNode nodeStatistics;
        protected IPresentationTreeNode nodeScatter;

        /// <summary>
        /// Main dereferences this root without checking it, so it must be set before Main runs.
        /// </summary>
        public IPresentationTreeNode gPresentationTreeRoot;

        public ScreenPresentation(CardioResults iData)
            : base(iData)
        {
        }



        /// <summary>
        /// Returns true on every path that finishes; failures from the fill helpers propagate as
        /// exceptions.
        /// </summary>
        public bool Main()
        {
            string sDateTime = iData.Inspection.InspectionTime.ToShortDateString() + " " + iData.Inspection.InspectionTime.ToShortTimeString();

            // Patients[0] requires at least one patient; an empty list throws here.
            gPresentationTreeRoot.Text = String.Format("{0}, {1}", iData.Inspection.Patients[0].Name, sDateTime);

            IPresentationTreeNode nodeDetails = gPresentationTreeRoot.AddNode(strings.DetailedInformation);

            nodePatientInfoStateMatrixAndConclusion = PresentationUtils.AddNode(gPresentationTreeRoot, strings.PatientInfo_StateMatrixAndConclusion);

            nodeTachogram = PresentationUtils.AddNode(gPresentationTreeRoot, strings.Tachogram);
            nodeDistribution = PresentationUtils.AddNode(gPresentationTreeRoot, strings.IntervalsDistribution);
            nodeProbabilityDensity = PresentationUtils.AddNode(gPresentationTreeRoot, strings.ProbabilityDensity);
            nodeStatistics = PresentationUtils.AddNode(gPresentationTreeRoot, strings.Statistics);
            nodeScatter = PresentationUtils.AddNode(gPresentationTreeRoot, strings.Scattergram);


            // DisplayJobInformation comes from the base class and decides whether job details are
            // shown with the patient info.
            Make_PatientInfoAndStateMatrixAndConclusion(nodePatientInfoStateMatrixAndConclusion, DisplayJobInformation);

            Make_Tachogram(nodeTachogram);
            Make_Distribution(nodeDistribution);
            Make_ProbabilityDensity(nodeProbabilityDensity);
            Make_Statistics(nodeStatistics);
            Make_Scatterogram(nodeScatter);

            // Visibility is applied after the six top-level nodes are filled but before any detail
            // node exists, so overrides can only return nodes that already hold their views.
            IPresentationTreeNode[] initially_visible_nodes = GetInitiallyVisibleNodes();
            ShowViews(initially_visible_nodes);
            // Spectrum
            {
                Make_Intervals( PresentationUtils.AddNode(nodeDetails, strings.Intervals) );

                IPresentationTreeNode nodeSpectrum = PresentationUtils.AddNode(nodeDetails, strings.IntervalsSpectrum);
                // Unlike Make_IntervalsSpectrum, this variant puts LF/HF and VLF/LF/HF pie charts
                // next to the spectrum plot.
                Make_IntervalsSpectrum_With_PieCharts(nodeSpectrum, strings.IntervalsSpectrum, iData.IntervalsSpectrum);
            }

            // The signal type name is formatted into the localized captions of both the signal
            // node and the signal spectrum node.
            Make_Signal(PresentationUtils.AddNode(nodeDetails, String.Format(strings.Signal, iData.CRV_CARDIO_SIGNAL.SignalTypeName)), iData.CRV_CARDIO_SIGNAL, false);
            Make_SignalSpectrum(PresentationUtils.AddNode(nodeDetails, String.Format(strings.SignalSpectrum, iData.CRV_CARDIO_SIGNAL.SignalTypeName)));

            return true;
        }

        /// <summary>
        /// By default only the patient info, state matrix and conclusion node is shown at first;
        /// subclasses can override this to open other top-level nodes.
        /// </summary>
        protected virtual IPresentationTreeNode[] GetInitiallyVisibleNodes()
        {
            IPresentationTreeNode[] initially_visible_nodes = new IPresentationTreeNode[] { nodePatientInfoStateMatrixAndConclusion };
            return initially_visible_nodes;
        }

        private void ShowViews(IPresentationTreeNode[] initially_visible_nodes)
        {
            foreach (IPresentationTreeNode one in initially_visible_nodes)
                one.ViewVisible = true;
        }

        private void Make_Statistics(IPresentationTreeNode node)
        {
            ITable hrv_parameters_table = node.AddTable("");
            Fill_HRV_Parameters_Table(hrv_parameters_table, false, true);
            // The title height is set after the fill, and the same is done for the other tables
            // and text boxes in this class.
            hrv_parameters_table.TitleHeight = 24;
        }

        private void Make_PatientInfoAndStateMatrixAndConclusion(IPresentationTreeNode node, bool bDisplayJobInformation)
        {
            Make_PatientInfo_ScreenPresentation(node, bDisplayJobInformation);

            // The state matrix needs at least 400 pixels; the conclusion text box below it needs
            // 600.
            int minimal_width = 400;

            IStateMatrix state_matrix = node.AddStateMatrix(
                string.Empty,
                minimal_width);
            Fill_HRV_StateMatrix(state_matrix, true);

            minimal_width = 600;

            ITextBox HRV_conclusion = node.AddTextBox("", "", minimal_width);
            HRV_conclusion.TitleHeight = 36;

            Fill_HRV_Conclusion(HRV_conclusion, true);
        }

        private void Make_Intervals(IPresentationTreeNode node)
        {
            ITable intervals_table = node.AddTable("");

            // Only the duration of each interval goes into the table, copied into a plain double
            // array because MakeDataTable takes one.
            double[] array_of_intervals_durations = new double[this.Intervals.Length];

            for (int i = 0; i < Intervals.Length; ++i)
                    array_of_intervals_durations[i] = Intervals[i].duration;

            PresentationUtils.MakeDataTable(strings.CardioIntervalsTable, array_of_intervals_durations, 0, 10, intervals_table, true, String.Empty);
            intervals_table.TitleHeight = 48;
        }

        private void Make_Distribution(IPresentationTreeNode node)
        {
            int minimal_width = 400;

            IBarChart chart = node.AddHistogram("", minimal_width);

            Fill_HRV_Distribution(chart, iData.CRV_STAT.distribution, strings.IntervalsDistribution, strings.Probability, 100.0);
        }

        private void Make_ProbabilityDensity(IPresentationTreeNode node)
        {
            int minimal_width = 400;

            IBarChart chart = node.AddHistogram("", minimal_width);

            Fill_HRV_ProbabilityDensity(chart, iData.CRV_STAT.probability_density, strings.ProbabilityDensity, strings.ProbabilityDensity);
        }



        private void Make_Scatterogram(IPresentationTreeNode node)
        {
            int minimal_width = 400;
            IChart scatter_graph = node.AddChart("", minimal_width);
            Fill_HRV_Scatterogram(scatter_graph, 3);
        }

        private void Make_Tachogram(IPresentationTreeNode node)
        {
            int minimal_width = 400;
            IChart tachogram = node.AddHistogram("", minimal_width);
            Fill_HRV_Tachogram(tachogram);
        }

        /// <summary>
        /// A plain chart version of the spectrum view, without the pie charts.
        /// </summary>
        private void Make_IntervalsSpectrum(IPresentationTreeNode node, string Title, HrvSpectrumAnalyzer.HrvSpectrumResult spectrum)
        {
            int minimal_width = 400;
            Fill_HRV_IntervalsSpectrum(node.AddChart("", minimal_width), spectrum, Title, true);
        }

        private void Make_IntervalsSpectrum_With_PieCharts(IPresentationTreeNode node, string Title, HrvSpectrumAnalyzer.HrvSpectrumResult spectrum)
        {
            int minimal_width = 400;

            // The viewer is added to the node first and filled afterwards through its own chart
            // interface, so the spectrum is drawn on the same control that hosts the pies.
            IntervalsSpectrumViewer intervals_spectrum_viewer = new IntervalsSpectrumViewer();
            intervals_spectrum_viewer.PieChartWidthPercent = 50;
            node.AddControl(intervals_spectrum_viewer, minimal_width);

            Fill_HRV_IntervalsSpectrum(intervals_spectrum_viewer.GetChartInterface(), spectrum, Title, true);

            intervals_spectrum_viewer.Pie1Visible = true;
            intervals_spectrum_viewer.Pie2Visible = true;

            // 255 makes all sector colors fully opaque.
            int alpha = 255;

            IPie pie1 = intervals_spectrum_viewer.GetPie1();
            IPie pie2 = intervals_spectrum_viewer.GetPie2();

            pie1.TitleHeight = 0;

            pie1.Legends.Visible = false;
            pie1.Is3D = true;
            pie1.Angle3D = 30;
            // Sector sizes follow the spectral powers. For example, LFTP 600 and HFTP 400 give 60
            // and 40 percent here; adding VLFTP 1000 in pie2 gives 50, 30 and 20 percent.
            pie1.AddSector(spectrum.LFTP, "LF", Color.FromArgb(alpha, 0, 255, 0));
            pie1.AddSector(spectrum.HFTP, "HF", Color.FromArgb(alpha, 255, 0, 0));

            pie2.TitleHeight = 0;

            pie2.Legends.Visible = false;
            pie2.Is3D = true;
            pie2.Angle3D = 30;
            // LF and HF keep the same colors in both pies, so the two charts can be read side by
            // side.
            pie2.AddSector(spectrum.VLFTP, "VLF", Color.FromArgb(alpha, 160, 160, 160));
            pie2.AddSector(spectrum.LFTP, "LF", Color.FromArgb(alpha, 0, 255, 0));
            pie2.AddSector(spectrum.HFTP, "HF", Color.FromArgb(alpha, 255, 0, 0));

        }
        /// <summary>
        /// Plots the interpolated interval series as green dots and the source intervals as red
        /// pick marks on one time axis. Both time series are divided by 1000, so they share axis
        /// units. The X range ends at the last source sample time, so an empty
        /// SourceDataSampleTimes throws.
        /// </summary>
        private void Make_InterpolationPresentation(IPresentationTreeNode node, string title, HrvSpectrumAnalyzer.SourceDataForHrvSpectrum sourceData)
        {
            int minimal_width = 400;

            IChart chart = node.AddChart(node.Text, minimal_width);
            chart.Axes.AutoMajorMinor = true;
            chart.Axes.X.Min = 0;
            chart.Axes.X.Max = sourceData.SourceDataSampleTimes[sourceData.SourceDataSampleTimes.Count - 1] / 1000;
            chart.Axes.Y.Min = 0;
            chart.Axes.Y.Max = 1500;
            chart.Legends.Visible = false;
            chart.Axes.Y.Text = strings.IntervalDuration;
            chart.Axes.X.Text = strings.Time;

            // Interpolated Data
            double[] interpolatedSampleTimes = new double[sourceData.InterpolatedData.Count];
            {
                // t is advanced before it is stored, so the first point lies one step after zero.
                // For example, a period of 250 gives 0.25, 0.5, 0.75 and so on.
                double t = 0;
                double step = sourceData.InterpolatedSamplingPeriod / 1000;
                for (int i = 0; i < sourceData.InterpolatedData.Count; i++)
                {
                    t += step;
                    interpolatedSampleTimes[i] = t;
                }
            }
            IChartDataSeries interpolatedData = chart.AddChart(interpolatedSampleTimes, sourceData.InterpolatedData.ToArray(), Color.Green);

            interpolatedData.PointShape = PointShapeEnum.Dot;
            interpolatedData.PointSize = 1;
            interpolatedData.LinePattern = LinePatternEnum.None;

            // Source Intervals
            double[] sourceIntervalsDurationSampleTimes = new double[sourceData.SourceDataSampleTimes.Count];
            {
                for (int i = 0; i < sourceData.SourceDataSampleTimes.Count; i++)
                {
                    sourceIntervalsDurationSampleTimes[i] = sourceData.SourceDataSampleTimes[i] / 1000;
                }
            }
            IChartDataSeries sourceIntervals = chart.AddChart(sourceIntervalsDurationSampleTimes, sourceData.SourceDataSamples.ToArray(), Color.Red);

            sourceIntervals.PointShape = PointShapeEnum.Pick;
            sourceIntervals.LinePattern = LinePatternEnum.None;
        }

        private void Make_SignalSpectrum(IPresentationTreeNode node)
        {
            int minimal_width = 400;
            // The node's text, which already holds the signal type name, is used as the chart
            // title.
            Fill_PPG_SignalSpectrum(node.AddChart("", minimal_width), node.Text, true);
        }
    }
}

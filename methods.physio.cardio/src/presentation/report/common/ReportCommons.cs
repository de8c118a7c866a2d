/*
 * Lays out a one-page cardio report. Main asks ReportingUtils for a page with a footer, then
 * places the logo, the header text box, the patient info block, the parameter table, two charts, a
 * state matrix, a histogram and a conclusion text box. Each position is computed from the page
 * margins, the work size and the heights of the elements above it. Only after every element is
 * placed are they filled through the inherited Fill_HRV_* helpers. gReport, ReportHeader and
 * IsSignatureFieldNeeded are all read inside Main, so they must be assigned before it runs.
 * Subclasses supply the method alias printed in the footer.
 */
using System;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.math.statistics;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.presentation.report.built_in;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.physio.cardio.presentation.common;
using TorreNia.LanveMex.methods.physio.cardio.processing;
using log4net;

namespace TorreNia.LanveMex.methods.physio.cardio.presentation.report.common
{
    /// <summary>
    /// Base class for Report presentation script of Cardio methods
    /// </summary>
    public abstract class ReportCommons : PresentationCommons
    {
        /// <summary>
        /// Logger used only for the page geometry debug lines in Main.
        /// </summary>
        private ILog log = LogManager.GetLogger(typeof(ReportCommons));

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="results">Method processing result.</param>
        public ReportCommons(CardioResults results)
          : base(results)
        {
        }

        /// <summary>
        /// Report header
        /// </summary>
        private string m_ReportHeader = String.Empty;
        /// <summary>
        /// The header of the report.
        /// </summary>
        public string ReportHeader
        {
            get { return m_ReportHeader; }
            set { m_ReportHeader = value; }
        }

        /// <summary>
        /// Operator signature field state.
        /// Print signature field of not?
        /// </summary>
        private bool m_IsSignatureFieldNeeded = true;
        /// <summary>
        /// Is the Signature field needed in the report?
        /// </summary>
        public bool IsSignatureFieldNeeded
        {
            get { return m_IsSignatureFieldNeeded; }
            set { m_IsSignatureFieldNeeded = value; }
        }

        /// <summary>
        /// Name of method for need Logo and Footer.
        /// </summary>
        /// <returns></returns>
        protected abstract String GetAppropriateMethodAliasForPageFooter();

        /// <summary>
        /// Target report; Main dereferences it without a null check, so it must be assigned before
        /// Main is called.
        /// </summary>
        public IReport gReport;

        /// <summary>Pretty printing of results.</summary>
        public void Main()
        {
            // Create new page (it is first page) in report with footer.
            IReportPage PreparedReportPage = ReportingUtils.GetPageWithFooter(
              gReport, // Report.
              gReport.PageCount, // Page number.
              1, // Number of pages in report.
              IsSignatureFieldNeeded, // Is needed signature field.
              this.iData.Inspection.Patients[0].Name, // Patient name.
              this.iData.Inspection.InspectionTime,  // Start test.
              GetAppropriateMethodAliasForPageFooter()); // Method name.

          // Margins and WorkSize are logged because every coordinate below is derived from them.
          log.DebugFormat(StringsVerifier.LoggedDebugString("Page.Margins (left, top, right, bottom) = {0}"), PreparedReportPage.Margins);
          log.DebugFormat(StringsVerifier.LoggedDebugString("Page.WorkSize (width, height) = {0}"), PreparedReportPage.WorkSize);

            // Define some constants.
            float left_margins = PreparedReportPage.Margins.Left;
            // The parameter table, the conclusion box and the two chart columns share this full
            // work width.
            float workspace_width = PreparedReportPage.WorkSize.Width;
            // Despite its name, this is only the gap added above the parameter table.
            float header_height = 0.1f;
            float logo_width = 4.5f;
            // The conclusion box is pinned to the bottom of the work area, with conclusion_top =
            // Margins.Top + WorkSize.Height - 4.5; for Top 1 and Height 27 it starts at 23.5.
            float conclusion_height = 4.5f;

            // Get the position of conclusion textbox.
            float conclusion_top = PreparedReportPage.Margins.Top + PreparedReportPage.WorkSize.Height - conclusion_height;

            // Add corporate logo to report.
            float logo_and_header_top = PreparedReportPage.Margins.Top;
            // The logo occupies a 4.5-wide strip at the top left, and the header and patient info
            // are shifted right by that width.
            ReportingUtils.AddTorreNiaLogo(PreparedReportPage, left_margins, logo_and_header_top, logo_width);

            // Add ReportHeader.
            float header_top = PreparedReportPage.Margins.Top;
            float header_height2 = 1.6f;
            // x is left_margins + logo_width and the width is workspace_width - logo_width, so the
            // header fills the rest of the top row; the "- 0.0f" terms change nothing.
            ITextBox HeaderTextBox = PreparedReportPage.AddTextBox(left_margins + (logo_width - 0.0f), header_top,
                (workspace_width - (logo_width - 0.0f)),
                header_height2);
            HeaderTextBox.Text = ReportHeader;
            HeaderTextBox.TextFont = new System.Drawing.Font("Arial", 18);
            HeaderTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // An 18 pt header that is too long is shrunk to fit rather than cut off.
            HeaderTextBox.ReduceFontSizeIfTextDoesNotFit = true;
            // A zero title height keeps the whole box for the header text.
            HeaderTextBox.TitleHeight = 0.0f;

            // Add PatientInfo report.
            float PatientInfoReportHeight = 2.4f;
            // Requested height is 2.4, and the method returns the height actually used; the block
            // starts 0.4 to the right of the logo strip.
            float PatientInfoReportReal_Height = Make_PatientInfo_Report(PreparedReportPage, PatientInfoReportHeight,
              left_margins + logo_width + 0.4f, workspace_width - logo_width - 0.4f, DisplayJobInformation);

            // Add table with parameters.
            float param_table_top = PatientInfoReportHeight + PatientInfoReportReal_Height + header_height;
            // The table top is the requested plus the returned patient-info height plus 0.1; a
            // returned height of 2.0 gives 4.5.
            float param_table_height = 5.25f;
            ITable param_table = PreparedReportPage.AddTable(left_margins, param_table_top,
                workspace_width, param_table_height);
            // TitleHeight must be set after filling because it divides by RowCount; with 7 rows
            // the title gets 5.25 / 7 = 0.75, the same as one row.
            Fill_HRV_Parameters_Table(param_table, true, false);
            param_table.TitleHeight = param_table_height / param_table.RowCount;
            // Row heights are refitted only after the title height is known.
            param_table.AutoFitRowsHeight();

            // curr_top tracks the next free vertical position, starting just below the table.
            float curr_top = param_table_top + param_table_height;

            // Add two charts with Tachogram and Scatterogram.
            {
                // The left column is half the width minus 1.2, and the right column takes the
                // rest; for a width of 19 that is 8.3 and 10.7.
                float chart_width = PreparedReportPage.WorkSize.Width / 2 - 1.2f;
                float chart_left1 = left_margins;
                float right_chart_width = PreparedReportPage.WorkSize.Width - chart_width;
                float chart_left3 = left_margins + chart_width;

                // The space between the table bottom and the conclusion box is split into two
                // equal rows; 23.5 minus 9.75 gives rows of 6.875.
                float chart_height = (conclusion_top - (param_table_top + param_table_height)) / 2;

                // Chart 1.
                IChart char_scatterogram = PreparedReportPage.AddChart(chart_left1,
                  curr_top + 0.05f, chart_width, chart_height - 0.05f);
                // Both charts get the same thickened axis lines.
                char_scatterogram.Axes.XMajorThickness = 2;
                char_scatterogram.Axes.YMajorThickness = 2;
                char_scatterogram.Axes.XMinorThickness = 2;
                char_scatterogram.Axes.YMinorThickness = 2;

                // Chart 2.
                IChart char_tachogram = PreparedReportPage.AddChart(chart_left3,
                    curr_top + 0.05f, right_chart_width, chart_height - 0.05f);
                char_tachogram.Axes.XMajorThickness = 2;
                char_tachogram.Axes.YMajorThickness = 2;
                char_tachogram.Axes.XMinorThickness = 2;
                char_tachogram.Axes.YMinorThickness = 2;

                // Moves curr_top down to the second row, which holds the state matrix and the
                // histogram.
                curr_top += chart_height;

                // Add state matrix report.
                IStateMatrix report_statematrix = PreparedReportPage.AddStateMatrix(chart_left1, curr_top,
                  chart_width, chart_height);
                // Fonts are rebuilt from the existing families, so only the size, and the bold
                // style of the title, change.
                report_statematrix.SubTitleFont = new System.Drawing.Font(report_statematrix.SubTitleFont.FontFamily, 7.5f);





                report_statematrix.TitleFont = new System.Drawing.Font(report_statematrix.TitleFont.FontFamily,
                            12, System.Drawing.FontStyle.Bold);

                // Add histogram.
                IBarChart ProbabilityDensityChart = PreparedReportPage.AddHistogram(chart_left3, curr_top,
                    right_chart_width, chart_height);

                // Add textbox with report conclusion.
                ITextBox textbox_ReportConclusion = PreparedReportPage.AddTextBox(left_margins, conclusion_top,
                  workspace_width, conclusion_height);
                // Long conclusion text shrinks to fit the fixed 4.5 height, and 0.5 of that height
                // is reserved for the title.
                textbox_ReportConclusion.ReduceFontSizeIfTextDoesNotFit = true;
                textbox_ReportConclusion.TitleHeight = 0.5f;

                //
                // Fill Charts with data.
                //
                Fill_HRV_ProbabilityDensity(ProbabilityDensityChart, this.iData.CRV_STAT.probability_density,
                  strings.ProbabilityDensity, strings.ProbabilityDensity);

                // Data is filled in only after all elements are positioned.
                Fill_HRV_Scatterogram(char_scatterogram, 10);
                Fill_HRV_Tachogram(char_tachogram);
                Fill_HRV_StateMatrix(report_statematrix, false);
                Fill_HRV_Conclusion(textbox_ReportConclusion, false);
            }
        }
    }
}

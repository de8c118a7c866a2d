/*
 * Builds the home edition's printed cardio report. PromoReport passes the cardio method id to
 * BasicReport; PrepareMethodSpecificReport hands the processed CardioResults and the report
 * wrapper to Report, a ReportCommons subclass that supplies the page footer alias and the generic
 * state-matrix conclusions, then runs Main.
 */
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.presentation.report;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;
using TorreNia.LanveMex.methods.physio.cardio.presentation.report.common;
using TorreNia.LanveMex.methods.physio.cardio.presentation.screen.home;
using TorreNia.LanveMex.methods.physio.cardio.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.presentation.report.home
{
	/// <summary>
	/// The printed report of the home edition: one page laid out by ReportCommons with the home
	/// conclusion texts.
	/// </summary>
	public class PromoReport : BasicReport
	{
		public PromoReport()
			: base(MethodID.CardioMethodID)
		{
		}

		protected override string GetReportDocumentName()
		{
			return Method_Utils.GetMethodInfo().Alias;
		}

		public override void PrepareMethodSpecificReport()
		{
			Report report = new Report(m_inputData as CardioResults);
			report.gReport = m_ReportWrapper;
			report.ReportHeader = strings.ReportHeader;
			// The home report leaves out the Bayevski conclusion; every other setting is made
			// before Main runs.
			report.AddBayevskiConclusion = false;
			report.Main();
		}
	}

	internal class Report : ReportCommons
	{
		internal Report(CardioResults results)
			: base(results)
		{
		}

		protected override string GetAppropriateMethodAliasForPageFooter()
		{
			return Method_Utils.GetMethodInfo().Alias;
		}

		protected override string GetTwoDimConclusion(int row, int col)
		{
			// Row and column are passed on unchanged.
			return Presentation.GetTwoDimConclusionGeneric(row, col);
		}
	}
}

/*
 * Rendering site that shows no progress or errors, rethrows any exception handed to it, and sets
 * an auto-reset wait handle when rendering completes, so a caller can block on
 * RenderingCompleteEvent until a report finishes.
 */
using System;
using System.Threading;

using PerpetuumSoft.Reporting.Export.Html;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Reporting.Export.Rtf;
using PerpetuumSoft.Reporting;

namespace TorreNia.LanveMex.methods.core.presentation.report.built_in
{
	public class Report_UTest_DummyRenderingSite : TorreNia.LanveMex.methods.core.IReportRenderingSite
	{
		public Report_UTest_DummyRenderingSite()
		{
		}
		public event EventHandler CancelRender;

		public void HandleException(Exception e)
		{
			// Rethrowing makes a rendering failure reach the caller instead of being silently
			// dropped like ShowError.
			throw e;
		}

		public void ProgressEnd()
		{
		}

		public void ProgressStart()
		{
		}

		public void ShowError(Exception e)
		{
		}

		public void ShowProgress(string message)
		{
		}

		public void RenderingComplete()
		{
			wh.Set();
		}

		/// <summary>
		/// An AutoResetEvent releases one waiter per Set and then resets, so each RenderingComplete
		/// wakes a single wait.
		/// </summary>
		private AutoResetEvent wh = new AutoResetEvent(false);
		public WaitHandle RenderingCompleteEvent
		{
			get
			{
				return wh;
			}
		}
	}
}

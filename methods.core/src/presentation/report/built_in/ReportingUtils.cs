using System;
using System.Drawing;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.report.built_in
{
	/// <summary>
	/// Parts every method report has: the page footer (patient, inspection time, method, operator's signature
	/// field and page number, in the bottom margin) and the company logo. Sizes are in page units (cm).
	/// </summary>
	public static class ReportingUtils
	{
		private const float FOOTER_HEIGHT = 0.6f;

		public static IReportPage GetPageWithFooter( IReport report, int pageNumber, int pageCount, bool signatureField,
			string patientName, DateTime inspectionTime, string methodAlias )
		{
			IReportPage page = report.GetPage( pageNumber );
			float left = page.Margins.Left;
			float width = page.WorkSize.Width;
			float top = page.Margins.Top + page.WorkSize.Height;
			float height = Math.Min( FOOTER_HEIGHT, Math.Max( page.Margins.Bottom, 0.1f ) );
			Font font = new Font( "Arial", 8 );

			AddFooterText( page, left, top, width * 0.5f, height, font, ContentAlignment.MiddleLeft,
				string.Format( ReportingUtilsStrings.ReportFooterTemplate, patientName, inspectionTime, methodAlias ) );
			if ( signatureField )
			{
				AddFooterText( page, left + width * 0.5f, top, width * 0.3f, height, font, ContentAlignment.MiddleCenter, "______________________" );
			}
			AddFooterText( page, left + width * 0.8f, top, width * 0.2f, height, font, ContentAlignment.MiddleRight,
				ReportingUtilsStrings.ReportFooterPageNumber.Replace( "[Page#]", ( pageNumber + 1 ).ToString() ).Replace( "[TotalPages#]", pageCount.ToString() ) );
			return page;
		}

		private static void AddFooterText( IReportPage page, float x, float y, float width, float height, Font font, ContentAlignment align, string text )
		{
			ITextBox box = page.AddTextBox( x, y, width, height );
			box.TitleHeight = 0;
			box.TextFont = font;
			box.TextAlign = align;
			box.ReduceFontSizeIfTextDoesNotFit = true;
			box.Text = text;
		}

		/// <summary>
		/// The logo keeps its proportions: its height follows from the width.
		/// </summary>
		public static void AddTorreNiaLogo( IReportPage page, float left, float top, float width )
		{
			Bitmap image = logo.logo_for_report;
			IPicture picture = page.AddPicture( left, top, width, width * image.Height / image.Width );
			picture.SizeMode = PictureSizeMode.Stretch;
			picture.Image = image;
		}
	}
}

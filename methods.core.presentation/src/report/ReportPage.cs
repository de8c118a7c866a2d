/*
 * Adapts a reporting-library Page to the script-facing IReportPage interface. Geometry properties
 * read the page's size, margins and location in the library's internal unit and convert them to
 * the document's metric unit, falling back to m_MetricsUnit when there is no document; setters
 * convert back. The Add* factory methods each build a library control, or a
 * ReportControlComponentWrapper hosting a drawing control. They wrap it with the given bounds and
 * the current document, then queue it through AddElement. AfterPrepare puts the queued controls
 * onto a prepared page and rebinds the wrapper to that page.
 */
using System;
using System.Text;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.controls;
using PerpetuumSoft.Reporting.DOM;
using TorreNia.LanveMex.methods.core.presentation.script.controls.chart;
using Unit = PerpetuumSoft.Framework.Drawing.Unit;
using PageOrientation = TorreNia.LanveMex.methods.core.presentation.script.interfaces.PageOrientation;
using System.Collections;
using TorreNia.LanveMex.methods.core.presentation.script.report.elements;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.report
{
	public class ReportPage : IReportPage
	{
		protected PerpetuumSoft.Reporting.DOM.Page m_RealPage;
		/// <summary>
		/// Created on first use by AddReportControl; holds the underlying ReportControl objects, in
		/// insertion order, that AfterPrepare adds to a page.
		/// </summary>
		protected ArrayList m_CustomElements;
		/// <summary>
		/// Unit used by the conversion helpers whenever m_RealPage has no Document.
		/// </summary>
		protected Unit m_MetricsUnit = Unit.Centimeter;

		public ReportPage(Page real_page)
		{
			m_RealPage = real_page;
		}

		#region IReportPage Members

		public int Index
		{
			get
			{
				return m_RealPage.Document.Pages.IndexOf(m_RealPage);
			}
		}

		public System.Drawing.SizeF Size
		{
			get
			{
				PerpetuumSoft.Framework.Drawing.Vector size = m_RealPage.Size;
				return new System.Drawing.SizeF(convertToCustomUnits((float)size.Width),
												convertToCustomUnits((float)size.Height));
			}
		}
		

		/// <summary>
		/// Printable area: the page size minus left plus right and top plus bottom margins,
		/// converted after subtracting. For example, width 21 with margins 2 and 2 gives 17,
		/// whichever unit applies.
		/// </summary>
		public System.Drawing.SizeF WorkSize
		{
			get
			{
				PerpetuumSoft.Framework.Drawing.Vector size = m_RealPage.Size;
				PerpetuumSoft.Framework.Drawing.Margins margins = m_RealPage.Margins;
				return new System.Drawing.SizeF( convertToCustomUnits( (float)(size.Width - (margins.Left+margins.Right)) ), 
												 convertToCustomUnits( (float)(size.Height - (margins.Top+margins.Bottom)) ) );
			}
		}

		/// <summary>
		/// The getter builds the script Margins in Top, Bottom, Left, Right order from converted
		/// values. The setter converts each side back to internal units and replaces the page's
		/// margins object as a whole.
		/// </summary>
		public Margins Margins
		{
			get
			{
				PerpetuumSoft.Framework.Drawing.Margins margins = m_RealPage.Margins;
				return new Margins(convertToCustomUnits( (float)margins.Top),
								   convertToCustomUnits( (float)margins.Bottom),
								   convertToCustomUnits( (float)margins.Left),
								   convertToCustomUnits( (float)margins.Right)
								   );
			}
			set
			{
				m_RealPage.Margins = new PerpetuumSoft.Framework.Drawing.Margins(
						convertToInternalUnits( value.Top),
						convertToInternalUnits( value.Bottom),
						convertToInternalUnits( value.Left),
						convertToInternalUnits( value.Right)
					);
			}
		}

		/// <summary>
		/// Top-left corner of the work area rather than of the sheet: the page location shifted by
		/// the left and top margins, then converted.
		/// </summary>
		public System.Drawing.PointF Location
		{
			get
			{
				PerpetuumSoft.Framework.Drawing.Vector loc = m_RealPage.Location;
				PerpetuumSoft.Framework.Drawing.Margins m = m_RealPage.Margins;
				return new System.Drawing.PointF( convertToCustomUnits((float)(loc.X + m.Left)), convertToCustomUnits((float)(loc.Y + m.Top)) );
			}
		}

		/// <summary>
		/// Any library orientation other than Landscape reads as Portrait. On writing, any value
		/// other than Portrait becomes Landscape.
		/// </summary>
		public PageOrientation Orientation
		{
			get
			{
				PerpetuumSoft.Reporting.DOM.PageOrientation orient = m_RealPage.Orientation;
				if (orient == PerpetuumSoft.Reporting.DOM.PageOrientation.Landscape)
					return PageOrientation.Landscape;
				else
					return PageOrientation.Portrait;
			}
			set
			{
				if (value == PageOrientation.Portrait)
					m_RealPage.Orientation = PerpetuumSoft.Reporting.DOM.PageOrientation.Portrait;
				else
					m_RealPage.Orientation = PerpetuumSoft.Reporting.DOM.PageOrientation.Landscape;
			}
		}
		

		/// <summary>
		/// Elements that do not implement IReportControl are ignored, because the cast yields null
		/// and AddReportControl returns at once.
		/// </summary>
		public void AddElement(IVisualElement element)
		{
			AddReportControl( element as IReportControl);
		}

		protected void AddReportControl(IReportControl element)
		{
			if (element == null)
				return;
			// The library control is stored rather than the wrapper, so AfterPrepare can add it
			// directly to a page's Controls.
			ReportControl control = element.GetControl();
			if (m_CustomElements == null)
				m_CustomElements = new ArrayList();
			m_CustomElements.Add(control);
		}

		/// <summary>
		/// Accepts either a wrapper whose GetControl returns a Box, or a Box itself; anything else
		/// is ignored. Width 0 removes the border, and any other width sets a solid border of that
		/// colour and width.
		/// </summary>
		public void SetBorder(IVisualElement element, Color color, float width)
		{
			Box control = null;
			IReportControl ctrl = element as IReportControl;
			if (ctrl != null)
				control = ctrl.GetControl() as Box;
			else
				control = element as Box;
			if (control == null)
				return;
			if (0 != width)
			{
				PerpetuumSoft.Framework.Drawing.BorderLine line = new PerpetuumSoft.Framework.Drawing.BorderLine(PerpetuumSoft.Framework.Drawing.LineStyle.Solid,
					color, width);
				control.Border = new PerpetuumSoft.Framework.Drawing.Border(line);
			}
			else
				control.Border = null;
		}

		/// <summary>
		/// Adds every queued control to the given page, then makes that page the wrapped one. Later
		/// property reads and Add* calls therefore use that page and its document. A null page
		/// leaves everything unchanged.
		/// </summary>
		public void AfterPrepare(Page page)
		{
			if (page == null)
				return;
			if (m_CustomElements != null)
			{
				foreach (ReportControl ctrl in m_CustomElements)
					page.Controls.Add(ctrl);
			}
			m_RealPage = page;
		}

		/// <summary>
		/// Header and footer wrappers receive the library band object directly, not a
		/// ReportControlComponentWrapper. Like the other factories, they pass on the bounds and the
		/// current document.
		/// </summary>
		public IPageHeader AddPageHeader(float x, float y, float width, float height)
		{
			PageHeader header = new PageHeader();
			IPageHeader result = new PageHeaderWrapper(header, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		

		public IPageFooter AddPageFooter(float x, float y, float width, float height)
		{
			PageFooter footer = new PageFooter();
			IPageFooter result = new PageFooterWrapper(footer, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		

		/// <summary>
		/// Pattern shared by the control factories: the drawing control is assigned to DrawControl
		/// before the typed wrapper is built, and the wrapper then gets it with the bounds and
		/// document. The order matters because wrappers such as TextBoxWrapper read DrawControl in
		/// their constructor.
		/// </summary>
		public ITextBox AddTextBox(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			TextCtrl txt = new TextCtrl();
			control.DrawControl = txt;			
			TextBoxWrapper tx = new TextBoxWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(tx);
			return tx;
		}

		public ITable AddTable(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();			
			// The table control comes from a factory method instead of a plain constructor.
			control.DrawControl = TableCtrl.CreateTableControlForReport();
			TableWrapper tablew = new TableWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(tablew);
			return tablew;
		}

		public IPie AddPie(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			PieCtrl pie = new PieCtrl();
			control.DrawControl = pie;			
			PieWrapper result = new PieWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}


		public IChart AddChart(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			ChartCtrl chart = new ChartCtrl();
			// Charts added here start out as XY plots; other chart kinds have their own factory
			// methods.
			chart.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
			control.DrawControl = chart;			
			ChartWrapper result = new ChartWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		public IBarChart AddHistogram(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			BarChartCtrl chart = new BarChartCtrl();
			control.DrawControl = chart;
			BarChartWrapper result = new BarChartWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		public IClouds AddClouds(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			CloudsCtrl cloud = new CloudsCtrl();
			control.DrawControl = cloud;
			CloudsWrapper result = new CloudsWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		

		public IStateMatrix AddStateMatrix(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			StateMatrixControl mcontrol = new StateMatrixControl();
			control.DrawControl = mcontrol;
			StateMatrixWrapper result = new StateMatrixWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		

		public IRadar AddRadar(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			RadarCtrl rctrl = new RadarCtrl();
			control.DrawControl = rctrl;
			RadarWrapper result = new RadarWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		public IWorkLevel AddWorkLevel(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			WorkLevelCtrl workLevelCtrl = new WorkLevelCtrl();
			control.DrawControl = workLevelCtrl;
			WorkLevelWrapper result = new WorkLevelWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}


		public IPicture AddPicture(float x, float y, float width, float height)
		{
			// Pictures wrap a library Picture directly, with no hosted drawing control.
			IPicture result = new PictureWrapper(new PerpetuumSoft.Reporting.DOM.Picture(), x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		/// <summary>
		/// className becomes the control's type name. Name is only assigned when a non-empty name
		/// is given; otherwise the control keeps its default name.
		/// </summary>
		public IReportWinFormsControl AddWinFormsControl(float x, float y, float width, float height, string className, string name)
		{
			WinFormsControl wcontrol = new WinFormsControl();
			wcontrol.ControlTypeName = className;
			if (name != null && name.Length > 0)
				wcontrol.Name = name;
			IReportWinFormsControl result = new WinFormsControlWrapper(wcontrol, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		/// <summary>
		/// Each ShapeStyle maps to a new library shape object. An unrecognised value returns null
		/// before anything is created or queued.
		/// </summary>
		public IShape AddShape(float x, float y, float width, float height, ShapeStyle style)
		{
			PerpetuumSoft.Framework.Drawing.ShapeBase shapeStyle = null;

			switch( style )
			{
				case ShapeStyle.ArrowShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.ArrowShape();
					break;
				case ShapeStyle.DiamondShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.DiamondShape();
					break;
				case ShapeStyle.EllipseShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.EllipseShape();
					break;
				case ShapeStyle.LineShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.LineShape();
					break;
				case ShapeStyle.ParallelogramShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.ParallelogramShape();
					break;
				case ShapeStyle.RectangleShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.RectangleShape();
					break;
				case ShapeStyle.RectTriangleShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.RectTriangleShape();
					break;
				case ShapeStyle.RoundRectangleShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.RoundRectangleShape();
					break;
				case ShapeStyle.StarShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.StarShape();
					break;
				case ShapeStyle.TriangleShape:
					shapeStyle = new PerpetuumSoft.Framework.Drawing.TriangleShape();
					break;
				default:
					return null;
			}


			PerpetuumSoft.Reporting.DOM.Shape shape = new PerpetuumSoft.Reporting.DOM.Shape();
			shape.ShapeStyle = shapeStyle;
			ShapeWrapper result = new ShapeWrapper(shape, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		public IPersonProfile AddPersonProfile(float x, float y, float width, float height)
		{
			ReportControlComponentWrapper control = new ReportControlComponentWrapper();
			ProfileGraphHoldUserCtrl profileGraph = new ProfileGraphHoldUserCtrl();
			control.DrawControl = profileGraph;
			PersonProfileWrapper result = new PersonProfileWrapper(control, x, y, width, height, m_RealPage.Document);
			AddElement(result);
			return result;
		}

		public ITestChoicesInfo AddTestChoicesInfo(float x, float y, float width, float height)
		{
			throw new NotImplementedException("Метод 'AddTestChoicesInfo' не реализован.");
		}
		#endregion

		/// <summary>
		/// Converts from the library's internal unit to the document's metric unit, or to
		/// m_MetricsUnit when there is no document. The unit is looked up on every call, so it
		/// follows whichever page AfterPrepare last bound.
		/// </summary>
		protected float convertToCustomUnits(float val)
		{
			Unit customUnits;
			if (m_RealPage.Document != null)
				customUnits = m_RealPage.Document.MetricUnit;
			else
				customUnits = m_MetricsUnit;

			return (float)Unit.Convert(val, Unit.InternalUnit,
				customUnits);
		}

		/// <summary>
		/// Inverse of convertToCustomUnits, used when writing values back to the page. It picks the
		/// unit the same way, so a round trip returns the input up to float rounding.
		/// </summary>
		protected float convertToInternalUnits(float val)
		{
			Unit customUnits;
			if (m_RealPage.Document != null)
				customUnits = m_RealPage.Document.MetricUnit;
			else
				customUnits = m_MetricsUnit;

			return (float)Unit.Convert(val,
				customUnits,
				Unit.InternalUnit);
		}
		
	}
}

using PerpetuumSoft.Reporting.DOM;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	/// <summary>
	/// Report element whose content is a WinForms presentation control painted into the report;
	/// the title members go to that control.
	/// </summary>
	public class DrawControlWrapper : ReportElementWrapper
	{
		public DrawControlWrapper(ReportControlComponentWrapper control)
			: base(control)
		{
		}

		public DrawControlWrapper(ReportControlComponentWrapper control, float x, float y, float width, float height, Document doc)
			: base(control, x, y, width, height, doc)
		{
		}

		protected IVisualElement DrawElement
		{
			get { return ((ReportControlComponentWrapper)m_Control).DrawControl as IVisualElement; }
		}

		public override string Title
		{
			get { return DrawElement.Title; }
			set { DrawElement.Title = value; }
		}

		public override System.Drawing.Font TitleFont
		{
			get { return DrawElement.TitleFont; }
			set { DrawElement.TitleFont = value; }
		}

		/// <summary>
		/// The drawn control takes the size of the box's content, the rectangle it is painted in
		/// (internal units), so that what it lays out from its own size (rows, title) fits the box.
		/// </summary>
		public override float Width
		{
			get { return base.Width; }
			set { base.Width = value; DrawElement.Width = (float)((Box)m_Control).ContentRectangle.Width; }
		}

		public override float Height
		{
			get { return base.Height; }
			set { base.Height = value; DrawElement.Height = (float)((Box)m_Control).ContentRectangle.Height; }
		}

		public override float TitleHeight
		{
			get { return back_convert(DrawElement.TitleHeight); }
			set { DrawElement.TitleHeight = convert(value); }
		}
	}
}

/*
 * Wraps a report Picture element behind IPicture. Both constructors go through init, which sets
 * normal size mode and top-left alignment, overwriting any earlier settings on the element.
 * SizeMode translates between the report library's size modes and the program's own enum.
 * AddBorder maps a GDI+ dash style to the report line style and then sets a single-line border.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using PerpetuumSoft.Framework.Drawing;
using PerpetuumSoft.Reporting.DOM;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	/// <summary>
	/// Picture.
	/// </summary>
	public class PictureWrapper : ReportElementWrapper, IPicture
	{
		protected PerpetuumSoft.Reporting.DOM.Picture m_PictureControl;
		
		public PictureWrapper(PerpetuumSoft.Reporting.DOM.Picture control) : base(control)
		{
			init(control);
		}
		
		public PictureWrapper(PerpetuumSoft.Reporting.DOM.Picture control,
		                       float x, float y, float width, float height,
		                       PerpetuumSoft.Reporting.DOM.Document doc)
			: base(control, x, y, width, height, doc)
		{
			init(control);
		}
		
		/// <summary>
		/// Runs after the base constructor, so these defaults replace whatever the element held
		/// before.
		/// </summary>
		private void init(PerpetuumSoft.Reporting.DOM.Picture control)
		{
			m_PictureControl = control;
			m_PictureControl.SizeMode = PerpetuumSoft.Reporting.DOM.PictureSizeMode.Normal;
			m_PictureControl.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
		}
		
		#region IPicture interface
		
		public Image Image 
		{
			get { return m_PictureControl.Image; }
			set { m_PictureControl.Image = value; }
		}
		
		public ContentAlignment ImageAlign
		{
		    get { return m_PictureControl.ImageAlign; }
		    set { m_PictureControl.ImageAlign = value; }
		}
		
		public TorreNia.LanveMex.methods.core.presentation.script.interfaces.PictureSizeMode SizeMode
		{
			get 
			{
				// Every report mode other than Stretch reads back as Normal.
				PerpetuumSoft.Reporting.DOM.PictureSizeMode size_mode = m_PictureControl.SizeMode;
				if(size_mode==PerpetuumSoft.Reporting.DOM.PictureSizeMode.Stretch)
				{
					return TorreNia.LanveMex.methods.core.presentation.script.interfaces.PictureSizeMode.Stretch;
				}
				return TorreNia.LanveMex.methods.core.presentation.script.interfaces.PictureSizeMode.Normal;
			}
			set 
			{
				// Values other than Stretch and Normal leave the mode as it was.
				switch(value)
				{
					case TorreNia.LanveMex.methods.core.presentation.script.interfaces.PictureSizeMode.Stretch:
						m_PictureControl.SizeMode = PerpetuumSoft.Reporting.DOM.PictureSizeMode.Stretch;
						break;
					case TorreNia.LanveMex.methods.core.presentation.script.interfaces.PictureSizeMode.Normal:
						m_PictureControl.SizeMode = PerpetuumSoft.Reporting.DOM.PictureSizeMode.Normal;
						break;
				}
			}
		}
		
		#endregion
	
		/// <summary>
		/// Shortcut for a solid border.
		/// </summary>
		public void AddBorder (Color color, float width)
		{
			this.AddBorder (DashStyle.Solid, color, width);
		}
		
		public void AddBorder (DashStyle style, Color color, float width)
		{
			LineStyle lstyle;
			// Dash styles with no report counterpart, such as Custom, become LineStyle.NotSet.
			switch (style)
			{
				case DashStyle.Solid:
					lstyle = LineStyle.Solid;
					break;
				case DashStyle.Dash:
					lstyle = LineStyle.Dash;
					break;
				case DashStyle.DashDot:
					lstyle = LineStyle.DashDot;
					break;
				case DashStyle.DashDotDot:
					lstyle = LineStyle.DashDotDot;
					break;
				case DashStyle.Dot:
					lstyle = LineStyle.Dot;
					break;
				default:
					lstyle = LineStyle.NotSet;
					break;
			}
			// Replaces any existing border rather than adding to it. The width is passed through
			// unchanged.
			this.m_PictureControl.Border = new Border(new BorderLine(lstyle, color, width));
		}
	}
}

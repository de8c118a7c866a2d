using System.Drawing;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.verification;

using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using TorreNia.LanveMex.methods.core.presentation.script.controls;
using PerpetuumSoft.Reporting.DOM;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	/// <summary>
	/// Description of PersonProfileWrapper.
	/// </summary>
	public class PersonProfileWrapper : DrawControlWrapper, interfaces.IPersonProfile
	{
		
		#region Атрибуты
		/// <summary>
		/// интерфейс к DrawControl`лу - строим по нему 
		/// </summary>
		protected interfaces.IPersonProfile ipp;
		#endregion
		
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="control">Контрол, который оборачивается</param>
		/// <param name="x">Позиция левой верхней точки x</param>
		/// <param name="y">Позиция левой верхней точки y</param>
		/// <param name="width">Ширина в юнитах, как для принтера</param>
		/// <param name="height">Высота в юнитах, как для принтера</param>
		/// <param name="doc">Документ отчёта</param>
		public PersonProfileWrapper(ReportControlComponentWrapper control, float x, float y, float width, float height, Document doc)
			: base (control, x, y, width, height, doc)
		{
			// The "as" cast yields null when the wrapped control does not implement
			// IPersonProfile. In that case every property below throws NullReferenceException.
			ipp = ((control.DrawControl) as interfaces.IPersonProfile);
		}
		
		#region Свойства
		/// <summary>
		/// Профиль человека
		/// </summary>
		public ProfileGraph Graph
		{
			// Graph, text, visibility, font and colour are passed straight through to the control
			// with no unit conversion.
			set { ipp.Graph = value; }
			get { return ipp.Graph;  }
		}
		
		/// <summary>
		/// Текст на левой панели
		/// </summary>
		public string LeftText
		{
			set { ipp.LeftText = value; }
			get { return ipp.LeftText; }
		}
		
		/// <summary>
		/// Показывать ли левую панель
		/// </summary>
		public bool LeftVisible
		{
			set { ipp.LeftVisible = value; }
			get { return ipp.LeftVisible; }
		}
		
		/// <summary>
		/// Шрифт левой панели
		/// </summary>
		public Font LeftFont
		{
			set { ipp.LeftFont = value; }
			get { return ipp.LeftFont; }
		}
		
		/// <summary>
		/// Ширина левой панели
		/// </summary>
		public float LeftWidth
		{
			// Widths and heights are converted between the report's printer-like units and the
			// control's units. Setting a value and then reading it goes through convert and then
			// back_convert.
			set { ipp.LeftWidth = convert(value); }
			get { return back_convert( ipp.LeftWidth); }
		}
		
		/// <summary>
		/// Цвет текста левой панели 
		/// </summary>
		public Color LeftForeColor
		{
			set { ipp.LeftForeColor = value; }
			get { return ipp.LeftForeColor; }
		}
		
		/// <summary>
		/// Текст правой панели
		/// </summary>
		public string RightText
		{
			get { return ipp.RightText; }
			set { ipp.RightText = value; }
		}
		
		/// <summary>
		/// Показывать ли правую панель
		/// </summary>
		public bool RightVisible
		{
			get { return ipp.RightVisible; }
			set { ipp.RightVisible = value; }
		}
		
		/// <summary>
		/// Шрифт правой панели
		/// </summary>
		public Font RightFont
		{
			get { return ipp.RightFont; }
			set { ipp.RightFont = value; }
		}
		
		/// <summary>
		/// Ширина правой панели
		/// </summary>
		public float RightWidth
		{
			get { return back_convert( ipp.RightWidth ); }
			// The same conversion is used as for LeftWidth, so the right and left panels stay in
			// the same units.
			set { ipp.RightWidth = convert( value ); }
		}
		
		/// <summary>
		/// Цвет текста правой панели
		/// </summary>
		public Color RightForeColor
		{
			get { return ipp.RightForeColor; }
			set { ipp.RightForeColor = value; }
		}
		
		/// <summary>
		/// Текст на нижней панели
		/// </summary>
		public string BottomText
		{
			get { return ipp.BottomText; }
			set { ipp.BottomText = value; }
		}
		
		/// <summary>
		/// Показывать ли нижнюю панель
		/// </summary>
		public bool BottomVisible
		{
			get { return ipp.BottomVisible; }
			set { ipp.BottomVisible = value; }
		}
		
		/// <summary>
		/// Шрифт нижней панели
		/// </summary>
		public Font BottomFont
		{
			get { return ipp.BottomFont; }
			set { ipp.BottomFont = value; }
		}
		
		/// <summary>
		/// Высота нижней панели
		/// </summary>
		public float BottomHeight
		{
			get { return back_convert( ipp.BottomHeight ); }
			// The bottom panel converts its height the same way the side panels convert their
			// widths.
			set { ipp.BottomHeight = convert( value) ; }
		}
		
		/// <summary>
		/// Цвет текста нижней панели
		/// </summary>
		public Color BottomForeColor
		{
			set { ipp.BottomForeColor = value; }
			get { return ipp.BottomForeColor; }
		}
		#endregion
		
	}
}

/*
 * Stores the settings of a marked line: a caption, a lower and upper value range with a marked
 * value, a text flag, an orientation flag, and a pen and text brush built from one colour. Drawing
 * code reads Pen and BrushText, and Color, ColorPen, WidthPen and ColorBrushText each replace
 * those objects rather than change them in place.
 */
using System.ComponentModel;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	[DefaultPropertyAttribute( "IsHorizontal" )]
	public class MarkerLine
	{
		private string text;
		private double valueUpper = 10;
		private double valueMarked = 5;
		private bool isTextShowed = true;
		private bool isHorizontal = true;
		private Color color = Color.FromArgb( 255, 49, 49 );
		private Pen pen = new Pen( Color.FromArgb( 255, 49, 49 ), 2 );
		private SolidBrush brushText = new SolidBrush( Color.FromArgb( 255, 49, 49 ) );
		private double valueLower;

		public string Text
		{
			get { return text; }
			set { text = value; }
		}
		public double ValueLower
		{
			get { return valueLower; }
			set { valueLower = value; }
		}
		public double ValueUpper
		{
			get { return valueUpper; }
			set { valueUpper = value; }
		}
		public double ValueMarked
		{
			get { return valueMarked; }
			set { valueMarked = value; }
		}
		public bool IsTextShowed
		{
			get { return isTextShowed; }
			set { isTextShowed = value; }
		}
		public bool IsHorizontal
		{
			get { return isHorizontal; }
			set { isHorizontal = value; }
		}

		/// <summary>
		/// Color replaces both the pen and the text brush, and the new pen gets the default width
		/// of 1 instead of the initial 2, so set WidthPen, ColorPen or ColorBrushText after Color.
		/// </summary>
		[Category("Color Schema")]
		public Color Color
		{
			get { return color; }
			set
			{
				if( color != value )
				{
					color = value;
					pen = new Pen( color );
					brushText = new SolidBrush( color );
				}
			}
		}
		[Category("Color Schema")]
		public Color ColorPen
		{
			get{ return pen.Color; }
			set{ if( pen.Color != value ) pen = new Pen( value, pen.Width ); }
		}
		[Category("Color Schema")]
		public float WidthPen
		{
			get{ return pen.Width; }
			set{ if( pen.Width != value ) pen = new Pen( pen.Color, value ); }
		}
		[Browsable(false)]
		public Pen Pen
		{
			get{ return pen; }
		}
		[Category("Color Schema")]
		public Color ColorBrushText
		{
			get { return brushText.Color; }
			set { if( brushText.Color != value ) brushText = new SolidBrush( value ); }
		}
		[Browsable( false )]
		public Brush BrushText
		{
			get { return brushText; }
		}
	}
}

/*
 * Stores a legend entry's text, marker and colour, and keeps a GDI+ brush built from that colour
 * for drawing code; the Category and Browsable attributes decide how these properties appear in a
 * property grid.
 */
using System.ComponentModel;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{	
	public class Legenda
	{
		// Поля строкового и цветового выражения
		private string text = " - description";
		
		// Поля примитива графопостроения
		private Marker marker = Marker.Line;
		private Color color = Color.FromArgb( 255, 49, 49 );
		private SolidBrush brush = new SolidBrush( Color.FromArgb( 180, 255, 49, 49 ) );
		
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		// Параметры draw примитива
		public Marker Marker
		{
			get { return marker; }
			set { marker = value; }
		}
		/// <summary>
		/// Changing the colour rebuilds the brush with the same RGB at alpha 180, overwriting any
		/// ColorBrush set before; e.g. colour 255,49,49 gives a brush of 180,255,49,49.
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
					brush = new SolidBrush( Color.FromArgb( 180, color ) );
				}
			}
		}
		[Category("Color Schema")]
		public Color ColorBrush
		{
			get { return brush.Color; }
			set{ if( brush.Color != value ) brush = new SolidBrush( value ); }
		}
		[Browsable(false)]
		public Brush Brush
		{
			get { return brush; }
		}
	}
}

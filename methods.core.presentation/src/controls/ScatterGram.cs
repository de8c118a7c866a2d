/*
 * Holds a scatter series: float values, a marker, a lower and upper value range, a flag for
 * joining points with lines, and a pen and brush derived from one colour for drawing code. Count
 * resizes the value array. The colour properties replace the pen and brush rather than change
 * them.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{	
	public class ScatterGram
	{
		private float[] data = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 9.5f, 8.5f, 7.5f };
		private Marker marker = Marker.Round;
		private double valueUpper = 10;
		private bool isLinesShowed = true;
		private Color color = Color.FromArgb( 255, 49, 49 );
		private Pen pen = new Pen( Color.FromArgb( 255, 49, 49 ), 2 );
		private SolidBrush brush = new SolidBrush( Color.FromArgb( 180, 255, 49, 49 ) );
		private double valueLower;

		public float[] Data
		{
			get { return data; }
			set { data = value; }
		}
		public int Count
		{
			get{ return data.Length; }
			set
			{
				// Non-positive sizes are ignored; growing pads with zeros and shrinking keeps the
				// first values. E.g. the 13 default values resized to 15 end with two 0 entries.
				if( value <= 0 ) return;
				float[] newData = new float[ value ];
				for( int i=0, e=Math.Min( data.Length, newData.Length ); i<e; i++ ) newData[ i ] = data[ i ];
				data = newData;
			}
		}
		public Marker Marker
		{
			get { return marker; }
			set { marker = value; }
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
		public bool IsLinesShowed
		{
			get { return isLinesShowed; }
			set { isLinesShowed = value; }
		}

		/// <summary>
		/// Color sets a pen at alpha 200 with the default width of 1 and a brush at alpha 180, so a
		/// width set through WidthPen before this is lost; e.g. 255,49,49 gives a pen colour of
		/// 200,255,49,49.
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
					pen = new Pen( Color.FromArgb( 200, color ) );
					brush = new SolidBrush( Color.FromArgb( 180, color ) );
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
		public Color ColorBrush
		{
			get { return brush.Color; }
			set{ if( brush.Color != value ) brush = new SolidBrush( value ); }
		}
		[Browsable( false )]
		public Brush Brush
		{
			get { return brush; }
		}
	}
}

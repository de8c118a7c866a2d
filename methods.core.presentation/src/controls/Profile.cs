/*
 * Describes one data series shown either as a histogram or as a line, chosen by IsHistogram, with
 * its float values, a lower, middle and upper value range, a display format and a set of GDI+ pens
 * and brushes derived from one colour. DataFormatted turns one value into text according to
 * ValueFormat, Count resizes the value array, and CompareTo orders profiles so histograms come
 * before lines. ProfileCollection.Prepare relies on that order and then fills TotalBars and
 * CurrentBar for histogram profiles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{	
	[DefaultPropertyAttribute( "IsHistogram" )]
	public class Profile : IComparable
	{
		private float[] data = { 1, 2, 3 };
		private string name = "Базовый профиль";
		private double valueUpper = 10;
		private double valueMiddle = 5;
		private bool isValueShowed = true;
		private string valueFormat = "f1";
		private Color color = Color.FromArgb( 255, 49, 49 );
		private Pen penHist = new Pen( Color.FromArgb( 255, 49, 49 ) );
		private SolidBrush brushFill = new SolidBrush( Color.FromArgb( 180, 255, 49, 49 ) );
		private SolidBrush brushHistText = new SolidBrush( Color.FromArgb( 255, 49, 49 ) );
		private int totalBars = 1;
		private int startFrom;
		private Pen penLine = new Pen( Color.FromArgb( 255, 49, 49 ), 2 );
		private SolidBrush brushLineText = new SolidBrush( Color.FromArgb( 255, 49, 49 ) );
		private SolidBrush brushLineMarker = new SolidBrush( Color.FromArgb( 235, 255, 49, 49 ) );
		private double valueLower;
		private bool isHistogram;
		private bool isMiddleBased;
		private int currentBar;		
		private Marker marker;
		public float[] Data
		{
			get { return data; }
			set { data = value; }
		}
		/// <summary>
		/// The recognised formats are f0 to f3 as fixed point, "mm:ss" as whole minutes and seconds
		/// with unit suffixes, "ss" as whole seconds, and "f1%" with a percent sign; any other
		/// format falls back to the default float text. An index outside the data array throws
		/// IndexOutOfRangeException.
		/// </summary>
		public string DataFormatted( int index )
		{
			if( valueFormat == "f0" || valueFormat == "f1" || valueFormat == "f2" || valueFormat == "f3" ) 
				return data[ index ].ToString( valueFormat );
			if( valueFormat == "mm:ss" )
			{
				// Adding 0.5 before the int cast rounds non-negative values to the nearest second;
				// e.g. 64.6 becomes 65 seconds and is written "1м05с", while 42.4 becomes 42 and
				// is written "42с". Seconds are padded with a zero only when a minutes part
				// exists.
				TimeSpan time = new TimeSpan( 0, 0, ( int )( data[ index ] + 0.5f ) );
				StringBuilder sb = new StringBuilder();
				if( ( int )time.TotalMinutes > 0 ){ sb.Append( ( ( int )time.TotalMinutes ).ToString() ); sb.Append( "м" ); if( time.Seconds < 10 ) sb.Append( "0" ); }
				sb.Append( time.Seconds.ToString() ); sb.Append( "с" );
				return sb.ToString();
			}
			if( valueFormat == "ss" ) 
				return data[ index ].ToString( "f0" ) + "c";
			if( valueFormat == "f1%" ) 
				return data[ index ].ToString( "f1" ) + "%";
			return data[ index ].ToString();
		}
		public int Count
		{
			get{ return data.Length; }
			set
			{
				// Non-positive sizes are ignored. Otherwise a new array is allocated and the
				// common prefix is copied, so {1,2,3} resized to 5 becomes {1,2,3,0,0} and resized
				// to 2 becomes {1,2}. Any array obtained earlier from Data is no longer the
				// profile's array.
				if( value <= 0 ) return;
				float[] newData = new float[ value ];
				for( int i=0, e=Math.Min( data.Length, newData.Length ); i<e; i++ ) newData[ i ] = data[ i ];
				data = newData;
			}
		}
		public string Name
		{
			get{ return name; }
			set{ name = value; }
		}
		public int StartFrom
		{
			get { return startFrom; }
			set { startFrom = value; }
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
		public double ValueMiddle
		{
			get { return valueMiddle; }
			set { valueMiddle = value; }
		}
		public bool IsValueShowed
		{
			get { return isValueShowed; }
			set { isValueShowed = value; }
		}
		public bool IsHistogram
		{
			get { return isHistogram; }
			set { isHistogram = value; }
		}
		public string ValueFormat
		{
			get { return valueFormat; }
			set { valueFormat = value; }
		}

		/// <summary>
		/// Color rebuilds all six pens and brushes: the fill at alpha 180 and the line marker at
		/// alpha 235. The line pen keeps its width and the histogram pen gets the default width.
		/// Colours set through the other properties before this call are overwritten.
		/// </summary>
		[Category("Color Common Schema")]
		public Color Color
		{
			get { return color; }
			set
			{
				if( color != value )
				{
					color = value;
					penHist = new Pen( color );
					penLine = new Pen( color, penLine.Width );
					brushFill  = new SolidBrush( Color.FromArgb( 180, color ) );
					brushHistText = new SolidBrush( color );
					brushLineText = new SolidBrush( color );
					brushLineMarker = new SolidBrush( Color.FromArgb( 235, color ) );
				}
			}
		}
		[Category("Histogram")]
		public Color ColorPen
		{
			get{ return penHist.Color; }
			set{ if( penHist.Color != value ) penHist = new Pen( value ); }
		}
		[Browsable(false)]
		public Pen PenHist
		{
			get{ return penHist; }
		}
		[Category("Histogram")]
		public Color ColorBrushHistFill
		{
			get { return brushFill.Color; }
			set{ if( brushFill.Color != value ) brushFill = new SolidBrush( value ); }
		}
		[Browsable( false )]
		public Brush BrushFill
		{
			get { return brushFill; }
		}

		[Category("Histogram")]
		public Color ColorBrushHistText
		{
			get { return brushHistText.Color; }
			set { if( brushHistText.Color != value ) brushHistText = new SolidBrush( value ); }
		}
		[Browsable( false )]
		public Brush BrushHistText
		{
			get { return brushHistText; }
		}
		[Category("Histogram")]
		public bool IsMiddleBased
		{
			get { return isMiddleBased; }
			set { isMiddleBased = value; }
		}
		[Category("Histogram")]
		public int TotalBars
		{
			get { return totalBars; }
			set { totalBars = value; }
		}
		[Category("Histogram")]
		public int CurrentBar
		{
			get { return currentBar; }
			set { currentBar = value; }
		}

		[Category("Line")]
		public Marker Marker
		{
			get { return marker; }
			set { marker = value; }
		}
		[Category("Line")]
		public Color ColorPenLine
		{
			get{ return penLine.Color; }
			set{ if( penLine.Color != value ) penLine = new Pen( value, penLine.Width ); }
		}
		[Category("Line")]
		public float WidthPenLine
		{
			get{ return penLine.Width; }
			set{ if( penLine.Width != value ) penLine = new Pen( penLine.Color, value ); }
		}
		[Browsable(false)]
		public Pen PenLine
		{
			get{ return penLine; }
		}
		[Category("Line")]
		public Color ColorBrushLineText
		{
			get { return brushLineText.Color; }
			set { if( brushLineText.Color != value ) brushLineText = new SolidBrush( value ); }
		}
		[Browsable( false )]
		public Brush BrushLineText
		{
			get { return brushLineText; }
		}
		
		[Category("Line")]
		public Color ColorBrushLineMarker
		{
			get { return brushLineMarker.Color; }
			set { if( brushLineMarker.Color != value ) brushLineMarker = new SolidBrush( value ); }
		}
		[Browsable( false )]
		public Brush BrushLineMarker
		{
			get { return brushLineMarker; }
		}

		#region IComparable Members

		/// <summary>
		/// Two profiles of the same kind, both histograms or both lines, compare by name; otherwise
		/// the histogram sorts first. E.g. histogram "B" against line "A" gives -1. An object that
		/// is not a Profile, including null, also gives -1.
		/// </summary>
		public int CompareTo( object obj )
		{
			Profile prof = obj as Profile;
			if( prof == null ) return -1;
			if( !( isHistogram ^ prof.IsHistogram ) ) return name.CompareTo( prof.Name );
			if( isHistogram ) return -1;
			else return 1;
		}

		#endregion
	}
}

/*
 * Stores per-cell text, mark flags and background colours for a set of cells, plus horizontal and
 * vertical value ranges with marked values, resolutions, a font and a pen. NumberTotalCells sizes
 * the three per-cell arrays together. The array properties return the arrays themselves, so
 * callers fill cells by writing into them.
 */
using System.ComponentModel;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{	
	public class TextCellsSquare
	{
		// Поля строкового и цветового выражения
		private string[] cellsText = new string[ 1 ];
		// ! Содержит dimension элементов, как минимум
		private double valueUpperHorz = 10;

		private double valueLowerHorz;
		private double valueMarkedHorz = 5;
		private double valueUpperVert = 10;
		private double valueLowerVert;
		private double valueMarkedVert = 5;
		private bool[] isCellsMarked = new bool[]{ false };
		// ! Содержит dimension элементов, как минимум
		private Color[] cellsBackColor = new Color[]{ Color.Aquamarine };
		private int numberTotalCells = 1;
		private int resolutionHorz = 1;
		private int resolutionVert = 1;
		private bool isFontHeightAuto;
		private Font font = new Font( "Microsoft Sans Serif", 9.5f );
		private bool isTextShowed = true;
		private bool isForeColorBlack;

		// Поля примитива графопостроения
		private Color color = Color.OrangeRed;
		private Pen pen = new Pen( Color.SteelBlue, 2 );

		// Строковое, цветовое и числовые выражения ячеек
		public string[] CellsText
		{
			get { return cellsText; }
		}
		public double ValueLowerHorz
		{
			get { return valueLowerHorz; }
			set { valueLowerHorz = value; }
		}
		public double ValueUpperHorz
		{
			get { return valueUpperHorz; }
			set { valueUpperHorz = value; }
		}
		public double ValueMarkedHorz
		{
			get { return valueMarkedHorz; }
			set { valueMarkedHorz = value; }
		}
		public double ValueLowerVert
		{
			get { return valueLowerVert; }
			set { valueLowerVert = value; }
		}
		public double ValueUpperVert
		{
			get { return valueUpperVert; }
			set { valueUpperVert = value; }
		}
		public double ValueMarkedVert
		{
			get { return valueMarkedVert; }
			set { valueMarkedVert = value; }
		}
		public bool[] IsCellsMarked
		{
			get { return isCellsMarked; }
		}
		public Color[] CellsBackColor
		{
			get { return cellsBackColor; }
		}
		/// <summary>
		/// The getter reads only cell 0, so it matches every cell only after this setter has run;
		/// with zero cells it throws IndexOutOfRangeException.
		/// </summary>
		public Color AllCellsBackColor
		{
			get { return cellsBackColor[ 0 ]; }
			set
			{
				int e = cellsBackColor.Length;
				for( int i=0; i<e; i++ )	cellsBackColor[ i ] = value;
			}
		}
		public int NumberTotalCells
		{
			get { return numberTotalCells; }
			// Any change reallocates all three arrays and loses the existing texts, marks and
			// colours. E.g. after setting 4 cells, every text is null, every mark is false and
			// every colour is Color.Empty, so set AllCellsBackColor afterwards. A negative count
			// makes the allocation throw, and setting the current count keeps the contents.
			set
			{
				if( value == numberTotalCells ) return;
				numberTotalCells = value;
				isCellsMarked = new bool[ numberTotalCells ];
				cellsBackColor = new Color[ numberTotalCells ];
				cellsText = new string[ numberTotalCells ];
			}
		}
		public int ResolutionHorz
		{
			get { return resolutionHorz; }
			set { resolutionHorz = value; }
		}
		public int ResolutionVert
		{
			get { return resolutionVert; }
			set { resolutionVert = value; }
		}
		public bool IsFontHeightAuto
		{
			get { return isFontHeightAuto; }
			set { isFontHeightAuto = value; }
		}
		public int FontHeight
		{
			get{ return font.Height; }
			// The value becomes the new font's em size in points, while the getter returns
			// Font.Height, the line spacing in pixels, so the number read back usually differs
			// from the one set.
			set{ if( font.Height == value ) return; font = new Font( "Microsoft Sans Serif", value ); }
		}
		public Font Font
		{
			get { return font; }
		}		
		public bool IsTextShowed
		{
			get { return isTextShowed; }
			set { isTextShowed = value; }
		}
		public bool IsForeColorBlack
		{
			get { return isForeColorBlack; }
			set { isForeColorBlack = value; }
		}

		// Параметры draw примитива
		[Category("Color Schema")]
		public Color Color
		{
			get { return color; }
			// Color replaces the pen with one of the default width 1, which drops the initial
			// width of 2 or any width set through WidthPen before.
			set
			{
				if( color != value )
				{
					color = value;
					pen = new Pen( color );
				}
			}
		}
		[Category("Color Schema")]
		public Color ColorPen
		{
			get { return pen.Color; }
			set { if( pen.Color != value ) pen = new Pen( value, pen.Width ); }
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
	}
}

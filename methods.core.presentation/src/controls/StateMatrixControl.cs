/*
 * Draws a grid of coloured cells as flat colours, as a clipped radial gradient, or as a gradient
 * ellipse with the cells fitted inside it. Around the grid it draws a title, axis subtitles, class
 * boundary lines with their values and names, a cross on the selected cell and a state mark.
 * OnPaint and PaintContent both go to PaintContext, which squares the area, lays out the text
 * strips, sizes the grid and dispatches on m_style. SetState stores a raw state point, and
 * UpdateClassesFromStateValues maps it through the row and column boundary arrays to a cell stored
 * as SelectedCell; DrawStateMark repeats that mapping to place the mark inside the cell. Cell
 * colours are read column by column, and among the appearance properties only BlackAndWhite,
 * SelectedCell and ColorsArray (also reached by SetColorMatrix) call OnPropertyChanged to repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using TorreNia.LanveMex.common.collections;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using log4net;

#pragma warning disable 1591
namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{

	public class StateMatrixControl : Control, IStateMatrix, IVisualElement, IPaintContent
	{
		#region IStateMatrix Members

		/// <summary>
		/// Selects the drawing branch in PaintContext; a value other than the three handled styles
		/// makes painting throw NotSupportedException. Setting it does not repaint.
		/// </summary>
		public StateMatrixStyle Style 
		{ 
			get 
			{ 
				return m_style; 
			} 
			set 
			{ 
				m_style = value; 
			} 
		}

		/// <summary>
		/// Stored as a copy, so later changes to the caller's array do not reach the brush.
		/// FillGradient paints the area outside the ellipse with the first entry and hands the
		/// whole array to ColorBlend with BlendRate; GDI+ rejects a blend whose colour and position
		/// counts differ.
		/// </summary>
		public Color[] BlendColors
		{
			set
			{ 
				m_colors = new Color[ value.Length ]; 
				value.CopyTo( m_colors, 0 );
			} 
		}

		/// <summary>
		/// Positions for the BlendColors entries, running from 0.0 to 1.0. For a path gradient 0.0
		/// is the ellipse edge and 1.0 its centre, so the default pair gives black at the rim
		/// fading to white in the middle.
		/// </summary>
		public float[] BlendRate
		{
			set
			{ 
				m_BlendRate = new float[ value.Length ]; 
				value.CopyTo( m_BlendRate, 0 );
			} 
		}

		#endregion IStateMatrix Members

		#region Font sizing
		// calculates fonts size to fit specified screen size
		private float GetFontSize ( Graphics g, double [] str, Font m_font, float max_size )
		{
			// Finds the widest text among the entries, measuring each index from the lower bound
			// up to but not including the upper bound. It then shrinks a copy of the font in
			// 0.1-point steps until that text fits max_size, and returns the starting size
			// unchanged if it already fits. Example: widest 62 px at 10 pt with max_size 50 steps
			// down until the measured width is at most 50, roughly 8 pt.
			Font f = (Font) m_font.Clone();
			float maxWidth = 0;
			string maxString = string.Empty;
			for (int i = str.GetLowerBound(0); i < str.GetUpperBound(0); i++)
			{
				SizeF stringSize = g.MeasureString(str[i].ToString(),f);
				if(stringSize.Width > maxWidth)
				{
					maxWidth = stringSize.Width;
					maxString = str[i].ToString();
				}
			}
			// Only the string that was widest at the starting size is re-measured on each step.
			while(maxWidth > max_size)
			{
				f = new Font(f.FontFamily, (float)(f.Size - 0.1));
				maxWidth = g.MeasureString(maxString,f).Width;
			}
			return f.Size;
		}
		// calculates fonts size to fit specified screen size
		private float GetFontSize ( Graphics g, string [] str, Font m_font, float max_size )
		{
			// Same search and shrink as the numeric overload, but measures the strings directly;
			// DrawClassBoundariesValuesAndNames uses it to fit class names into one column or row.
			Font f = (Font) m_font.Clone();
			float maxWidth = 0;
			string maxString = string.Empty;
			for (int i = str.GetLowerBound(0); i < str.GetUpperBound(0); i++)
			{
				SizeF stringSize = g.MeasureString(str[i],f);
				if(stringSize.Width > maxWidth)
				{
					maxWidth = stringSize.Width;
					maxString = str[i].ToString();
				}
			}
			while(maxWidth > max_size)
			{
				f = new Font(f.FontFamily, (float)(f.Size - 0.1));
				maxWidth = g.MeasureString(maxString,f).Width;
			}
			return f.Size;
		}

		#endregion Font sizing

		#region StateMarkDrawingInfo
		/// <summary>
		/// Result of mapping the state point onto the class boundaries: the outermost boundary
		/// values of each axis, the limits of the class that holds the state (both set to the same
		/// outer boundary when the state lies at or beyond it), and that class's row and column
		/// indices.
		/// </summary>
		private struct StateMarkDrawingInfo
		{
			public double row_class_lower_value;
			public double row_class_upper_value;
			public double col_class_lower_value;
			public double col_class_upper_value;

			public double row_limit_min;
			public double row_limit_max;
			public double col_limit_min;
			public double col_limit_max;

			public int row_index;
			public int col_index;
		}
		#endregion StateMarkDrawingInfo

		/// <summary>
		/// Set by SetState; PaintContext draws the state mark only once this is true.
		/// </summary>
		bool bStateDefined = false;
		/// <summary>
		/// Raw state in the units of the class boundary arrays, not pixels. Y is matched against
		/// the row boundaries and X against the column boundaries.
		/// </summary>
		Point state = new Point( -1, -1 );

		/// <summary>
		/// When this is null or holds no image, DrawStateMark draws a filled circle in m_StateColor
		/// instead.
		/// </summary>
		private StateMatrixIndicatorImage m_IndicatorImage = null;

		Font ClassCaptionFont = new Font("Arial", 10);
		Font ClassBoundaryFont = new Font("Arial", 10);
		/// <summary>
		/// Both flags make PaintContext reserve space around the grid and
		/// DrawClassBoundariesValuesAndNames draw the text. Values go above and to the left of the
		/// lines, names below and to the right of the cells.
		/// </summary>
		bool m_DrawClassNames = false;
		bool m_DrawClassValue = false;
		/// <summary>
		/// Strictly increasing boundaries set through RowClassBoundary and ColClassBoundary.
		/// Drawing the values reads one entry per grid line, so an axis with k cells needs k + 1
		/// entries. UpdateClassesFromStateValues also needs the row and column arrays to be equal
		/// in length.
		/// </summary>
		double[] m_RowClassBoundary = null;
		double[] m_ColClassBoundary = null;
		/// <summary>
		/// One caption per column or row, drawn centred between two boundary lines when
		/// m_DrawClassNames is set.
		/// </summary>
		string[] m_ColClassNames = null;
		string[] m_RowClassNames = null;

		//---------------------------------------------------------------------
		private StateMatrixStyle m_style = StateMatrixStyle.ColorCells;

		/// <summary>
		/// Default gradient: the first colour at position 0 (ellipse edge) and the second at
		/// position 1 (centre).
		/// </summary>
		private Color[] m_colors = new Color[]{ Color.Black, Color.White };
		private float[] m_BlendRate = new float[]{ 0.0f, 1.0f };

		//---------------------------------------------------------------------
		private Color m_StateColor = Color.WhiteSmoke;
		private SizeF m_StateSize = new SizeF( 3, 3 );

		private Font m_SubTitleFont = new Font("Arial", 10);

		private string m_colsSubTitle = String.Empty;
		private string m_rowsSubTitle = String.Empty;


		//---------------------------------------------------------------------
		private string m_Title = String.Empty;
		private Font m_TitleFont = new Font("Arial", 14.0f);

		private float m_TitleHeight = 30.0f;
		private ILog m_Log = LogManager.GetLogger( typeof( StateMatrixControl ) );

		//---------------------------------------------------------------------
		public StateMatrixControl()
		{
		}

		private void InitializeComponent()
		{
		}
		
		//---------------------------------------------------------------------
		public StateMatrixControl( int x, int y, int width, int height, string title )
		{
			// Neither this constructor nor the parameterless one calls SetStyle. User painting and
			// double buffering are switched on only through OnSizeChanged, which setting Size
			// raises when the new size differs from the current one.
			Location = new Point( x, y );
			Size = new Size( width, height );
			Title = title;
		}

		//---------------------------------------------------------------------
		public StateMatrixControl( ColorsMatrix matrix )
		{
			// Takes counts and colours from the matrix, then turns on user painting and double
			// buffering so OnPaint alone draws the control.
			SetColorMatrix( matrix );

			SetStyle(ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);
			UpdateStyles();
		}

		//---------------------------------------------------------------------
		public void SetColorMatrix( ColorsMatrix matrix )
		{
			// A null matrix is ignored, and the previous colours and counts remain. ColorsArray
			// goes through its property, which queues a repaint; the message loop handles that
			// repaint later, by which time the counts are set too.
			if ( matrix != null )
			{
				ColorsArray = matrix.m_ColorsArray;
				m_RowsCount = matrix.m_RowsCount;
				m_ColumnsCount = matrix.m_ColumnsCount;
			}
		}

		//---------------------------------------------------------------------
		private bool m_BlackAndWhite = false;

		/// <summary>
		/// When true, DrawSimpleMatrix replaces each distinct colour with a black-on-white hatch
		/// pattern. Only the ColorCells style reads it.
		/// </summary>
		[Category("Appearance"), DefaultValue(false)]
		public bool BlackAndWhite
		{
			get
			{
				return m_BlackAndWhite;
			}
			set
			{
				m_BlackAndWhite = value;

				OnPropertyChanged();
			}
		}

		//---------------------------------------------------------------------
		private Point m_SelectedCell = new Point(-1, -1);

		/// <summary>
		/// X is the column and Y the row. PaintContext crosses this cell only in ColorCells and
		/// GradientCells styles and only when both coordinates fall inside the grid. SetState and
		/// DrawStateMark overwrite it with the cell that holds the state.
		/// </summary>
		[Category("Appearance")]
		public Point SelectedCell
		{
			get
			{
				return m_SelectedCell;
			}
			set
			{
				m_SelectedCell = value;

				OnPropertyChanged();
			}
		}
		//---------------------------------------------------------------------

		protected Color[] m_ColorsArray = null;

		/// <summary>
		/// One colour per cell in column-major order. PaintContext refuses to draw when it holds
		/// fewer than rows × columns entries.
		/// </summary>
		[Category("Appearance")]
		public Color[] ColorsArray
		{
			get
			{
				return m_ColorsArray; 
			}
			set 
			{
				m_ColorsArray = value;

				OnPropertyChanged();
			}
		}

		//---------------------------------------------------------------------
		protected int m_RowsCount = 0;

		/// <summary>
		/// Both counts are set only through SetColorMatrix; zero in either one stops PaintContext
		/// with a logged error.
		/// </summary>
		protected int m_ColumnsCount = 0;

		/// <summary>
		/// Re-applies the painting styles and invalidates, since the squared layout and every
		/// measured strip depend on the client size.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			SetStyle(ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);
			UpdateStyles();
			Invalidate();
		}

		//---------------------------------------------------------------------
		protected virtual void OnPropertyChanged()
		{
			// Only queues a repaint; derived classes can override it to react to the three
			// properties that call it.
			Invalidate();
		}

		//---------------------------------------------------------------------
		protected override void OnPaint( PaintEventArgs pe )
		{
			PaintContext(pe.Graphics, ClientRectangle);
		}

		//---------------------------------------------------------------------
		public virtual void PaintContext( Graphics g, RectangleF bounds )
		{
			// The background covers the full bounds, while the rest of the layout works in a
			// centred square. Example: 400 × 300 gives half_delta 50, so the square starts 50 px
			// in and is 300 px wide, while the title still spans all 400 px.
			g.FillRectangle( new SolidBrush( BackColor ), bounds );

			RectangleF full_bounds = new RectangleF(bounds.Location, bounds.Size);
			float half_delta = (Math.Abs(bounds.Width - bounds.Height))/2;
			
			if (bounds.Width > bounds.Height)
			{
				bounds.X += half_delta;
				bounds.Width -= 2 * half_delta;
			}
			else
			{
				bounds.Y += half_delta;
				bounds.Height -= 2 * half_delta;
			}


			// Each of the next four checks logs and returns after only the background has been
			// painted.
			int colors_array_size = m_ColorsArray != null ? m_ColorsArray.Length : 0;
			if ( colors_array_size == 0 )
			{
				m_Log.Error( "ColorsArray is empty!" );
				return;
			}

			int n = m_ColumnsCount;
			if ( n == 0 )
			{
				m_Log.Error( "ColumnCount is 0!" );
				return;
			}
			
			int m = m_RowsCount;
			if ( m == 0 )
			{
				m_Log.Error( "RowCount is 0!" );
				return;
			}
			
			// Every cell needs its own colour entry. Extra entries are not painted: DrawSimpleMatrix
			// stops at n·m.
			if ( n * m > colors_array_size )
			{
				m_Log.Error( "Number of cells is greater than the number of colors specified!" );
				return;
			}

			RectangleF rect_title;
			RectangleF rect_top;
			RectangleF rect_left;

			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;
			format.Trimming = StringTrimming.None;
			// The title height comes from wrapping the title to the full width, but the title sits
			// at the top of the square rather than the top of the whole bounds.
			SizeF t_size_top = g.MeasureString( m_Title, m_TitleFont, (int)full_bounds.Width );
			// title
			rect_title = new RectangleF(
				full_bounds.Location.X,
				bounds.Location.Y,
				full_bounds.Width,
				t_size_top.Height );

			SizeF rows_sub_size = g.MeasureString( m_rowsSubTitle, m_SubTitleFont );
			SizeF cols_sub_size = g.MeasureString( m_colsSubTitle, m_SubTitleFont );
			// The column subtitle strip sits under the title, wrapped to the square's width.
			SizeF t_size_left = g.MeasureString( m_colsSubTitle, m_SubTitleFont, (int)bounds.Width );
			// top
			rect_top = new RectangleF(
				bounds.Location.X,
				bounds.Location.Y + t_size_top.Height,
				bounds.Width,
				t_size_left.Height ); 
			// The row subtitle is re-measured, wrapped to the height left after the title and
			// column strip. From here on t_size_left holds the row subtitle's size, which sets the
			// thickness of the left strip.
			t_size_left = g.MeasureString( m_rowsSubTitle, m_SubTitleFont, (int) (bounds.Height - t_size_top.Height - t_size_left.Height ) );
			// left
			rect_left = new RectangleF(
				0,
				0,
				bounds.Width - t_size_top.Height - t_size_left.Height,
				t_size_left.Height );

			// top
			g.DrawString( m_Title, m_TitleFont, new SolidBrush( Color.Black ), rect_title, format );
			g.DrawString( m_colsSubTitle, m_SubTitleFont, new SolidBrush( Color.Black ), rect_top, format );

			// left
			GraphicsState transState = g.Save();
			// After translating to the square's bottom-left corner and turning -90°, local x
			// points up and local y points right. rect_left therefore runs upward from the bottom,
			// and its height becomes the strip's width at the left edge. The saved state undoes
			// both transforms.
			g.TranslateTransform( bounds.X, bounds.Bottom );
			g.RotateTransform( -90 );
			g.DrawString( m_rowsSubTitle, m_SubTitleFont, new SolidBrush( Color.Black ), rect_left, format );
			g.Restore(transState);

			float xL = 0, yL = 0;
			float widL = 0, heiL = 0;
			// Grid origin: right of the row subtitle strip and below the title and column strip.
			// 10 px are kept free on the right and bottom.
			xL = bounds.X + rect_left.Height;
			yL = bounds.Y + rect_top.Height + rect_title.Height;
			widL = bounds.Width - rect_left.Height - 10;
			heiL = bounds.Height - rect_top.Height - rect_title.Height - 10;

			// get the empty space for the class boundary values and class names (if any).
			float tw;
			tw = 0;
			if(m_DrawClassValue)
			{
				// One line of boundary text height moves the grid right and down, making room for
				// values above the vertical lines and to the left of the horizontal ones.
				tw = g.MeasureString( "0", ClassBoundaryFont ).Height;
				xL = xL + tw;
				yL = yL + tw;
				widL -= tw;
				heiL -= tw;
			}
			// reserve the empty space for the class captions, if any.
			if(m_DrawClassNames)
			{
				// Names go below and to the right of the grid, so only width and height shrink and
				// the origin stays.
				tw = g.MeasureString( "T", ClassCaptionFont ).Height;
				widL -= tw;
				heiL -= tw;
			}
            // Below 11 px in either direction, only the background, title and subtitles end up
            // drawn.
            if ((widL < 11) || (heiL < 11))
            {
                m_Log.Error( "No space left to draw!" );
                return;
            }
			
			RectangleF rect = new RectangleF(xL, yL, widL, heiL);
			Pen borderPen = new Pen( Color.Black );
			Pen black = new Pen( Color.FromArgb( 128, Color.Black ) );
			float xLmin = rect.Left;
			float xLmax = rect.Right;
			float yLmin = rect.Top;
			float yLmax = rect.Bottom;

			RectangleF rect2 = new RectangleF(rect.Location, rect.Size);

			// Grid pitch used for lines and text. Example: a rect 240 px wide with 4 columns gives
			// deltaX 60.
			float deltaX = (xLmax - xLmin) / n;
			float deltaY = (yLmax - yLmin) / m;
			RectangleF [,] cell_boundaries = GetCellBoundaries( rect2, m_style, m, n );
			RectangleF state_cell = RectangleF.Empty;
			// Leaves state_cell empty when the selection lies outside the grid, as with the
			// initial (-1, -1).
			if ( SelectedCell.Y >= 0 && SelectedCell.Y < m && SelectedCell.X >= 0 && SelectedCell.X < n )
			{
				state_cell = cell_boundaries[ SelectedCell.Y, SelectedCell.X ];
			}

			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "StateMatrixStyle is {0}." ), m_style );
			// The circular style draws its state mark inside its own branch, because the block
			// below, which handles the other two styles, is skipped for it.
			if ( m_style == StateMatrixStyle.ColorCells )
			{
				DrawSimpleMatrix( g, cell_boundaries );
			}
			else if ( m_style == StateMatrixStyle.GradientCells )
			{
				DrawGradientMatrixInRectangle( g, rect );
			}
			else if ( m_style == StateMatrixStyle.CircularGradientNoGridNoBoundingBox )
			{
				DrawGradientMatrixWithNoBounds( g, rect, cell_boundaries );
				if ( bStateDefined )
				{
					DrawStateMark( g, state_cell, rect );
				}
			}
			else
			{
				throw new System.NotSupportedException( 
					string.Format( StringsVerifier.ExceptionComment( " Style {0} not supported" ), m_style ) );
			}


			// Draw class boundaries and class titles and values,
			// but not for black and white matrix (this is done just to remain backward compitable with the RSVP),
			if ( m_style == StateMatrixStyle.ColorCells ||
				 m_style == StateMatrixStyle.GradientCells )
			{
                // Grid lines and text are drawn after the cell fills so they stay on top of the
                // colours.
                DrawClassBoundariesValuesAndNames(
                    g,
                    n, m,
                    transState,
                    black,
                    deltaX, deltaY,
                    xLmin, xLmax, yLmin, yLmax );

				// Mark the state cell with a cross.
				// ONLY FOR SIMPLE AND GRADIENT COLOR MATRIXES!
				MarkStateCellWithX( g, state_cell, black );

				// draw bounding box
				g.DrawRectangle(borderPen, xL,yL,widL,heiL);

				// The state mark comes last so it is painted over the grid, the cross and the box.
				if ( bStateDefined )
				{
					DrawStateMark( g, state_cell, rect );
				}
			}
			borderPen.Dispose();
		}

		/// <summary>
		/// Splits r into an equal rows × cols grid indexed [row, col], with row 0 at the top.
		/// Example: r 100 × 60 with 3 rows and 4 columns gives 25 × 20 cells, and [1, 2] starts at
		/// (Left + 50, Top + 20).
		/// </summary>
		private RectangleF[,] GetDefaultCellBoundaries(RectangleF r, int rows, int cols)
		{
			RectangleF[,] cell_boundaries = new RectangleF[ rows, cols ];
			float cellWidth = r.Width / cols;
			float cellHeight = r.Height / rows;

			for ( int row = 0; row < rows; row++ )
			{
				for ( int col = 0; col < cols; col++ )
				{
					cell_boundaries[ row, col ] = new RectangleF(
						r.Left + col * cellWidth,
						r.Top + row * cellHeight,
						cellWidth,
						cellHeight
						);
				}
			}
			return cell_boundaries;
		}

		/// <summary>
		/// The circular style shrinks the grid to a centred rectangle whose corners lie on the
		/// ellipse inscribed in r; the other styles use r unchanged.
		/// </summary>
		private RectangleF[,] GetCellBoundaries(RectangleF r, StateMatrixStyle stateMatrixStyle, int rows, int cols)
		{
			switch(stateMatrixStyle)
			{
				case StateMatrixStyle.CircularGradientNoGridNoBoundingBox:
					{
						float a = r.Width/2;
						float b = r.Height/2;
						
						// fit the cells into the rectangle inscribed in the ellipse

						float a_ = (float)(a * Math.Cos( Math.Atan(b/a) )); // max A
						
						// With t = atan(b/a), a_ = a²/√(a²+b²) and b_ = b²/√(a²+b²), so (a_/a)² +
						// (b_/b)² = 1 and the corner sits on the ellipse. A circle of radius 100
						// gives a_ = b_ ≈ 70.7, a square about 141 px wide.
						float b_ = (float)(b * Math.Sin( Math.Atan	(b/a) )); // max B 
	
						m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "A={0}, B={1}" ), a, b );
						m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "A'={0}, B'={1}" ), a_, b_ );

						float r_center_x = (r.Left + r.Right)/2;
						float r_center_y = (r.Top + r.Bottom)/2;
						RectangleF r_ = new RectangleF( 
							r_center_x - a_, 
							r_center_y - b_,
							2 * a_, 
							2 * b_
							);
						m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "r location = [{0}, {1}]" ), r.Location.X, r.Location.Y );
						m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "r center = [{0}, {1}]" ), r_center_x, r_center_y );
						m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "r size = [{0}, {1}]" ), r.Size.Width, r.Size.Height );

						m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "r_ location = [{0}, {1}]" ), r_.Location.X, r_.Location.Y );
						m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "r_ center = [{0}, {1}]" ), r_center_x, r_center_y );
						m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "r_ size = [{0}, {1}]" ), r_.Size.Width, r_.Size.Height );

						RectangleF [,] cell_boundaries = GetDefaultCellBoundaries(r_, rows, cols);
						return cell_boundaries;
					}
				default:
					return GetDefaultCellBoundaries(r, rows, cols);
			}
		}


		/// <summary>
		/// Draws col_count + 1 vertical and row_count + 1 horizontal lines spaced by deltaX and
		/// deltaY, with optional boundary values at every line and names between lines. Any
		/// exception, such as a boundary or name array shorter than the grid needs, is logged and
		/// ends drawing of the remaining lines and text.
		/// </summary>
		private void DrawClassBoundariesValuesAndNames(
			Graphics g, int col_count, int row_count,
			GraphicsState gs,
			Pen pen, float deltaX, float deltaY, 
			float xLmin, float xLmax, float yLmin, float yLmax )
		{
			try
			{
				float xL = 0, yL = 0;
	
				Brush brush_black = new SolidBrush(Color.Black);
				for(int i = 0; i <= col_count; i++)
				{
					xL = xLmin + deltaX * i;
					g.DrawLine(pen, xL, yLmin, xL, yLmax);
					if(m_DrawClassValue)
					{
						// The font is refitted for every line so the widest boundary value fits
						// one column width. The value is centred on its line just above the grid.
						float fontSize = GetFontSize( g, m_ColClassBoundary, ClassBoundaryFont, deltaX );
						Font valueFont = new Font( ClassBoundaryFont.FontFamily, fontSize,  ClassBoundaryFont.Style );
						SizeF str = g.MeasureString( m_ColClassBoundary[i].ToString(), valueFont );
						PointF TextLocation = new PointF( xL - str.Width / 2, yLmin - str.Height - 2 );
						RectangleF t = new RectangleF( TextLocation , str );
						g.DrawString( m_ColClassBoundary[i].ToString(), valueFont, brush_black, t );
					}	// class values
					// One fewer name than lines: each name is centred under its column, 2 px below
					// the grid.
					if(m_DrawClassNames && (i != col_count)) 
					{
						float fontSize = GetFontSize ( g, m_ColClassNames, ClassCaptionFont, deltaX );
						Font captionFont = new Font(ClassCaptionFont.FontFamily, fontSize, ClassCaptionFont.Style);
						SizeF str = g.MeasureString( m_ColClassNames[i], captionFont );
						PointF TextLocation = new PointF( xL + deltaX / 2 - str.Width / 2, yLmax + 2 );	// upper left corner of the text
						RectangleF t = new RectangleF( TextLocation , str );
						g.DrawString( m_ColClassNames[i].ToString(), captionFont, brush_black, t );
					}	// class names	
				}
				for(int i = 0; i <= row_count; i++)
				{
					yL =  yLmin + deltaY * i;
					g.DrawLine(pen, xLmin, yL, xLmax, yL);
					if(m_DrawClassValue)
					{
						float fontSize = GetFontSize ( g, m_RowClassBoundary, ClassBoundaryFont, deltaY );
						Font valueFont = new Font(ClassBoundaryFont.FontFamily, fontSize, ClassBoundaryFont.Style);
						SizeF str = g.MeasureString( m_RowClassBoundary[i].ToString(), valueFont );
						// With the -90° turn, text runs upward from the origin, so starting half
						// its width below the line centres it on the line. Its height lies between
						// xLmin - height - 2 and xLmin - 2.
						PointF TextLocation = new PointF( xLmin - str.Height - 2, yL + str.Width/2 );
						gs = g.Save();
						g.TranslateTransform( TextLocation.X, TextLocation.Y );
						g.RotateTransform( -90 );
						g.DrawString( m_RowClassBoundary[i].ToString(),  valueFont, brush_black, 0, 0 );
						g.Restore(gs);
					} // class values
					if(m_DrawClassNames && (i != row_count)) 
					{
						float fontSize = GetFontSize ( g, m_RowClassNames, ClassCaptionFont, deltaY );
						Font captionFont = new Font(ClassCaptionFont.FontFamily, fontSize, ClassCaptionFont.Style);
						SizeF str = g.MeasureString( m_RowClassNames[i], captionFont );
						// Turning +90° makes text run downward and its height extend to the left
						// of the origin. Starting at xLmax + height therefore puts the name just
						// right of the grid, centred on its row.
						PointF TextLocation = new PointF(xLmax + str.Height, yL + deltaY / 2 - str.Width / 2);
						gs = g.Save();
						g.TranslateTransform( TextLocation.X, TextLocation.Y );
						g.RotateTransform( 90 );
						g.DrawString( m_RowClassNames[i].ToString(), captionFont, brush_black, 0, 0 );
						g.Restore(gs);
					} // class names
				}
			}
			catch(Exception e)
			{
				m_Log.Error( e ); 
			}
		}

		//---------------------------------------------------------------------
		private void MarkStateCellWithX(Graphics g, RectangleF state_cell, Pen black)
		{
			// Draws both diagonals of the cell.
			g.DrawLine( black, state_cell.X, state_cell.Y, state_cell.X + state_cell.Width, state_cell.Y + state_cell.Height );
			g.DrawLine( black, state_cell.X, state_cell.Y + state_cell.Height, state_cell.X + state_cell.Width, state_cell.Y );
		}

		//---------------------------------------------------------------------
		private void DrawGradientMatrixWithNoBounds(Graphics g, RectangleF rect, RectangleF [,] cell_boundaries)
		{
			// No inflation, so the gradient ellipse touches the edges of rect and the circular
			// style's cells fit inside it.
			FillGradient( g, rect, 0.0f );
		}

		//---------------------------------------------------------------------
		private void DrawGradientMatrixInRectangle(Graphics g, RectangleF rect)
		{
			// Inflating by 8% of each dimension on every side keeps the rectangle's corners
			// outside the ellipse; for a 100 × 100 rect the ellipse is 116 × 116.
			FillGradient( g, rect, 0.08f );
		}

		//---------------------------------------------------------------------
		private void FillGradient(Graphics g, RectangleF rect, float factor)
		{
			// This base fill in the first blend colour stays visible wherever the clipped ellipse
			// does not reach, such as the corners.
			g.FillRectangle( new SolidBrush( m_colors[0] ), rect );

			var rect_out = new RectangleF( rect.Location, rect.Size );
			rect_out.Inflate( rect.Width * factor, rect.Height * factor );

			var path = new GraphicsPath();
			path.AddEllipse( rect_out );

			var gradientBrush = new PathGradientBrush( path );
			// The gradient centre is the centre of rect, which is also the centre of the inflated
			// ellipse.
			gradientBrush.CenterPoint = new PointF( 
				rect.X + rect.Size.Width /2,
				rect.Y + rect.Size.Height/2
				);

			ColorBlend cb = new ColorBlend();
			cb.Colors = m_colors;
			cb.Positions = m_BlendRate;
			gradientBrush.InterpolationColors = cb;

			// The clip is narrowed to rect so the inflated ellipse does not paint outside the
			// grid, then the previous clip is put back.
			Region r = g.Clip;
			g.Clip = new Region(rect);
			g.FillRectangle( gradientBrush, rect_out );
			g.Clip = r;

			gradientBrush.Dispose();
			path.Dispose();
		}

		//---------------------------------------------------------------------
		private void DrawSimpleMatrix( 
			Graphics g, 
			RectangleF [,] cells )
		{
			// Fills cells in column-major order; with 3 rows, entry 4 goes to row 1, column 1.
			// Entries past rows × columns are not painted.
			Brush brush;
			Color color;
			int row, col;
			int n = Math.Min( m_ColorsArray.Length, m_RowsCount * m_ColumnsCount );
			for ( int i = 0; i < n; i++ )
			{
				color = m_ColorsArray[i];
				if ( BlackAndWhite )
				{
					brush = GetDistinctiveBlackAndWhiteBrushForColor( color );
				}
				else
				{
					brush = new SolidBrush( color );
				}
				row = i % m_RowsCount;
				col = i / m_RowsCount;
				RectangleF rect_cell = cells[row, col];
				g.FillRectangle( brush, rect_cell );
			}
		}

		//---------------------------------------------------------------------
		private Dictionary<Color, Brush> BWBrushCache = new Dictionary<Color, Brush>(5);
 
		/// <summary>
		/// Returns one hatch brush per distinct colour, cached for the control's lifetime so a
		/// colour keeps its pattern across repaints. Patterns are handed out in first-seen order
		/// from the list below. From the fifth distinct colour on, every new colour gets Cross, so
		/// those colours are no longer told apart.
		/// </summary>
		private Brush GetDistinctiveBlackAndWhiteBrushForColor(Color color)
		{
			if ( BWBrushCache.ContainsKey( color ) )
			{
				return BWBrushCache[color];
			}

			HatchStyle[] hatchStyles = 
				new HatchStyle[]{
									HatchStyle.Horizontal,
									HatchStyle.Vertical,
									HatchStyle.DiagonalCross,
									HatchStyle.Trellis,
									HatchStyle.Cross,
								};

			// The current cache size picks the next pattern, capped at the last index.
			int cachedBrushesCount = Math.Min( hatchStyles.Length-1, BWBrushCache.Count );
			HatchStyle cachedBrushesHatchStyle = hatchStyles[cachedBrushesCount];

			Brush newBrush = new HatchBrush(
				cachedBrushesHatchStyle,
				Color.Black,
				Color.White
				);

			BWBrushCache[color] = newBrush;

			return newBrush;
		}

		//---------------------------------------------------------------------
		public Font SubTitleFont
		{
			get
			{ 
				return m_SubTitleFont; 
			}
			set
			{ 
				m_SubTitleFont = value; 
			}
		}

		public string colsSubTitle
		{
			get
			{ 
				return m_colsSubTitle; 
			}
			set
			{ 
				m_colsSubTitle = value; 
			}
		}

		public string rowsSubTitle
		{
			get
			{ 
				return m_rowsSubTitle; 
			}
			set
			{ 
				m_rowsSubTitle = value; 
			}
		}

		#region Indicator Calculation
		/// <summary>
		/// Maps state to a row and column class and stores it as SelectedCell. At or below the
		/// first boundary it gives class 0, and at or above the last it gives the last class, with
		/// both limits equal to that boundary; otherwise a linear search finds i with b[i] ≤ v &lt;
		/// b[i+1]. Example: rows {0, 10, 20, 30} with Y = 15 give row 1, limits 10..20; Y = 35
		/// gives row 2, limits 30..30.
		/// </summary>
		private StateMarkDrawingInfo UpdateClassesFromStateValues( )
		{
			// Both arrays must be present and equal in length, or the method throws before
			// anything changes.
			if ( m_RowClassBoundary == null ||
				m_ColClassBoundary == null ||
				m_RowClassBoundary.Length != m_ColClassBoundary.Length )
			{
				throw new System.Exception( "StateMatrixControl.DrawStateMark: Invalid parameters" );
			}

			#region values
			StateMarkDrawingInfo info = new StateMarkDrawingInfo();
			info.col_index = 0;
			info.row_index = 0;
			int row_class_min_index = m_RowClassBoundary.GetLowerBound(0);
			info.row_class_lower_value = m_RowClassBoundary[row_class_min_index];
			int row_class_max_index = m_RowClassBoundary.GetUpperBound(0);
			info.row_class_upper_value = m_RowClassBoundary[row_class_max_index];
			int col_class_min_index = m_ColClassBoundary.GetLowerBound(0);
			info.col_class_lower_value = m_ColClassBoundary[col_class_min_index];
			int col_class_max_index = m_ColClassBoundary.GetUpperBound(0);
			info.col_class_upper_value = m_ColClassBoundary[col_class_max_index];
			#endregion values

			int i;
			#region row
			if ( state.Y <= info.row_class_lower_value )
			{
				info.row_index = row_class_min_index;
				info.row_limit_min = info.row_limit_max = info.row_class_lower_value;
			}
			else if ( state.Y >= info.row_class_upper_value )
			{
				info.row_index = row_class_max_index-1;
				info.row_limit_min = info.row_limit_max = info.row_class_upper_value;
			}
			else
			{
				for ( i = 0; i < m_RowClassBoundary.GetUpperBound(0); i++ )
				{
					if ( m_RowClassBoundary[i] <= state.Y && state.Y < m_RowClassBoundary[i + 1] )
					{
						info.row_index = i;
						info.row_limit_min = m_RowClassBoundary[i];
						info.row_limit_max = m_RowClassBoundary[i + 1];
						break;
					}
				}
			}
			#endregion row

			#region column
			if ( state.X <= info.col_class_lower_value )
			{
				info.col_index = col_class_min_index;
				info.col_limit_min = info.col_limit_max = info.col_class_lower_value;
			}
			else if ( state.X >= info.col_class_upper_value )
			{
				info.col_index = col_class_max_index-1;
				info.col_limit_min = info.col_limit_max = info.col_class_upper_value;
			}
			else
			{
				for ( i = col_class_min_index; i < col_class_max_index; i++ )
				{
					if ( m_ColClassBoundary[i] <= state.X && state.X < m_ColClassBoundary[i + 1] )
					{
						info.col_index = i;
						info.col_limit_min = m_ColClassBoundary[i];
						info.col_limit_max = m_ColClassBoundary[i + 1];
						break;
					}
				}
			}
			#endregion column

			// SetClass writes the selection without requesting a repaint.
			SetClass( info.col_index, info.row_index );

			return info;
		}
		#endregion

		#region DrawStateMark
		/// <summary>
		/// Places the mark inside current_screen_cell at the state's proportional position within
		/// its class limits, then draws a dot or the indicator image clamped to drawing_bounds. It
		/// re-runs UpdateClassesFromStateValues, so it throws under the same conditions.
		/// </summary>
		private void DrawStateMark( Graphics g, RectangleF current_screen_cell, RectangleF drawing_bounds )
		{
			m_Log.Debug( StringsVerifier.LoggedDebugString( "DrawStateMark: entered" ) );
			m_Log.DebugFormat(
				StringsVerifier.LoggedDebugString( "DrawStateMark: screen_cell (l, t, r, b) == ({0}, {1}, {2}, {3})." ),
				current_screen_cell.Left, current_screen_cell.Top,
				current_screen_cell.Right, current_screen_cell.Bottom );
			m_Log.DebugFormat(
				StringsVerifier.LoggedDebugString( "DrawStateMark: drawing_bounds (l, t, r, b) == ({0}, {1}, {2}, {3})." ),
				drawing_bounds.Left, drawing_bounds.Top,
				drawing_bounds.Right, drawing_bounds.Bottom );

			var info = UpdateClassesFromStateValues();

			m_Log.DebugFormat( StringsVerifier.LoggedDebugString("State is (x, y): ({0}, {1})"), state.X, state.Y );

			SizeF cell_size = current_screen_cell.Size;
			PointF cell_location = current_screen_cell.Location;
			float col_class_diapason = (float)(info.col_limit_max - info.col_limit_min);
			float row_class_diapason = (float)(info.row_limit_max - info.row_limit_min);

			float x = 0, y = 0;
			// When the state was clamped, its limits coincide. Class index 0 then pins the mark to
			// the cell's left edge, and any other index pins it to the right edge.
			if ( col_class_diapason == 0 )
			{
				if ( info.col_index == 0 )
				{
					x = 0;
				}
				else
				{
					x = cell_size.Width;
				}
			}
			else
			{
				// Linear position within the cell. Example: a cell 40 px wide with column limits
				// 10..20 and X = 15 gives x = 20, the cell's middle.
				x = (float)(cell_size.Width / col_class_diapason * ( state.X - info.col_limit_min ));
			}
			// Same rule vertically: a clamped row with index 0 goes to the cell's top edge, any
			// other to its bottom edge.
			if ( row_class_diapason == 0 )
			{
				if ( info.row_index == 0 )
				{
					y = 0;
				}
				else
				{
					y = cell_size.Height;
				}
			}
			else
			{
				y = (float)(cell_size.Height / row_class_diapason * ( state.Y - info.row_limit_min ));
			}
			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "DrawStateMark: col index is: {0}" ), info.col_index );
			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "DrawStateMark: row index is: {0}" ), info.row_index );

			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "DrawStateMark: cell location (x, y): ({0}, {1})" ), cell_location.X, cell_location.Y );
			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "DrawStateMark: cell size is (w, h): ({0}, {1})" ), cell_size.Width, cell_size.Height );
			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "DrawStateMark: row limits are (min, max): ({0}, {1})" ), info.row_limit_min, info.row_limit_max );
			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "DrawStateMark: col limits are (min, max): ({0}, {1})" ), info.col_limit_min, info.col_limit_max );
			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "DrawStateMark: point location in the cell is (x, y): ({0}, {1})" ), x, y );

			float absolute_x = cell_location.X + x;
			float absolute_y = cell_location.Y + y;
			m_Log.DebugFormat( StringsVerifier.LoggedDebugString( "DrawStateMark: absolute point location is (x, y): ({0}, {1})" ), absolute_x, absolute_y );

			if ( m_IndicatorImage == null || m_IndicatorImage.Image == null )
			{
				SolidBrush indicatorBrush = new SolidBrush( m_StateColor );
				
				Pen pen = new Pen( indicatorBrush, 2 );

				// The dot diameter is 2% of the mean side of drawing_bounds, at least 5 px. A 300
				// × 300 area gives 6 px; a 200 × 200 area gives 4 px, raised to 5.
				float mean_side = ( drawing_bounds.Width + drawing_bounds.Height)/2;
				float pen_diameter = 2 * mean_side / 100;
				if ( pen_diameter < 5 )
				{
					pen_diameter = 5;
				}
				// The centre is clamped so the whole dot stays inside drawing_bounds.
				absolute_x = Math.Max( drawing_bounds.Left + pen_diameter / 2, Math.Min( absolute_x, drawing_bounds.Right - pen_diameter / 2 ) );
				absolute_y = Math.Max( drawing_bounds.Top + pen_diameter / 2, Math.Min( absolute_y, drawing_bounds.Bottom - pen_diameter / 2 ) );
				g.FillEllipse(
					indicatorBrush,
					absolute_x - pen_diameter / 2,
					absolute_y - pen_diameter / 2,
					pen_diameter,
					pen_diameter
					);
			}
			else
			{
				Image image = m_IndicatorImage.Image;

				// compute required scale
				float sx = image.Width / drawing_bounds.Width;
				// The larger of the two image-to-area ratios sets the scale, so the image's larger
				// relative side becomes ScalingFactor of the area. Example: a 64 × 32 image in 320
				// × 320 with factor 0.25 gives ratios 0.2 and 0.1, scale 1.25 and a drawn size of
				// 80 × 40.
				float sy = image.Height / drawing_bounds.Height;
				float oneScale = Math.Max( sx, sy );
				float scale = m_IndicatorImage.ScalingFactor / oneScale;

				// scale image
				float width = image.Width * scale;
				float height = image.Height * scale;

				// translate origin to "hot spot" position
				absolute_x -= m_IndicatorImage.HotSpot.X * scale;
				// Shifts the top-left corner so the scaled hot spot, not the corner, lands on the
				// state point.
				absolute_y -= m_IndicatorImage.HotSpot.Y * scale;

				// keep indicator in bounds
				absolute_x = Math.Max( drawing_bounds.Left, Math.Min( absolute_x, drawing_bounds.Right - width ) );
				// Clamps the whole image inside drawing_bounds; an image larger than the area is
				// pinned at its left or top edge.
				absolute_y = Math.Max( drawing_bounds.Top, Math.Min( absolute_y, drawing_bounds.Bottom - height ) );

				g.CompositingQuality = CompositingQuality.HighQuality;
				g.InterpolationMode = InterpolationMode.Bicubic;
				// The image is resampled to the target size first, then drawn at that size.
				Image temp = new Bitmap( image, ( int )( width ), ( int )( height ) );
				g.DrawImage( temp, absolute_x, absolute_y, ( int )width, ( int )height );
				temp.Dispose();
			}
			m_Log.Debug( "DrawStateMark: exited" + Environment.NewLine );
		}
		#endregion DrawStateMark

        #region IVisualElement Members

        /// <summary>
        /// Paints into a caller-supplied Graphics and rectangle; the integer rectangle converts to
        /// RectangleF.
        /// </summary>
        public void PaintContent(Graphics g, Rectangle rect)
        {
            PaintContext(g, rect);
        }

        /// <summary>
        /// Flattens colors column by column, treating the first dimension as the row index: for
        /// colors[2, 3], entry 3 is colors[1, 1]. This matches DrawSimpleMatrix's order when the
        /// first dimension equals the row count.
        /// </summary>
        public void SetMatrixParams(int cols, int rows, System.Drawing.Color[,] colors)
        {
            Color[] v = new Color[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                v[i] = colors[i % colors.GetLength(0), i / colors.GetLength(0)];
            }
            SetColorMatrix(new ColorsMatrix(v, cols, rows));
        }

        /// <summary>
        /// Every cell gets BackColor, so the cells blend into the background until real colours are
        /// supplied.
        /// </summary>
        public void SetMatrixParams(int cols, int rows)
        {
            Color[] v = new Color[cols * rows];
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = BackColor;
            }
            SetColorMatrix(new ColorsMatrix(v, cols, rows));
        }

        /// <summary>
        /// Writes the selection field directly, bypassing the SelectedCell setter, so no repaint is
        /// requested.
        /// </summary>
        public void SetClass(int col, int row)
        {
            m_SelectedCell.Y = row;
            m_SelectedCell.X = col;
        }

        /// <summary>
        /// Stores the state and maps it to a cell through the boundary arrays at once. If those
        /// arrays are missing or differ in length, the mapping throws after the flag and point are
        /// stored, and later paints that draw the mark throw the same way.
        /// </summary>
        public void SetState(int x, int y)
        {
            // This is ok to set this flag before the actual change.
            // we do not forbid writing, we simply want to avoid reading 
            // uninitialized values when drawing
            bStateDefined = true;
            state = new Point( x, y );
            UpdateClassesFromStateValues();
        }

        /// <summary>
        /// The setter rejects an image-less value, a ScalingFactor outside (0, 0.5] and a hot spot
        /// outside the image, with the image edges counted as inside. It does not repaint.
        /// </summary>
        public StateMatrixIndicatorImage IndicatorImage
        {
            get
            {
                return m_IndicatorImage;
            }
            set
            {
                if ( value.Image == null )
                {
                    throw new System.ArgumentException( "value.Image is null" );
                }

                if ( 0.0f >= value.ScalingFactor || 0.5 < value.ScalingFactor )
                {
                    throw new System.ArgumentException( "value.ScalingFactor does not fall into (0; 0.5]" );
                }

                if ( value.HotSpot.X > value.Image.Width || value.HotSpot.X < 0 ||
                    value.HotSpot.Y > value.Image.Height || value.HotSpot.Y < 0 )
                {
                    throw new System.ArgumentException( "value.HotSpot is outside image" );
                }

                m_IndicatorImage = value;
            }
        }



        /// <summary>
        /// Set-only flag read on the next paint. Once set, PaintContext expects one name per column
        /// and per row.
        /// </summary>
        public bool DrawClassNames
        {
            set
            {
                m_DrawClassNames = value;
            }
        }

        /// <summary>
        /// Set-only flag read on the next paint. Once set, PaintContext expects one boundary value
        /// per grid line on each axis.
        /// </summary>
        public bool DrawClassValue
        {
            set
            {
                m_DrawClassValue = value;
            }
        } 

        /// <summary>
        /// Rejects non-increasing input, then stores a copy. Example: {0, 10, 20} is accepted and
        /// {0, 10, 10} throws.
        /// </summary>
        public double[] RowClassBoundary
        {
            set
            {
                ValidateClassBoundaries( value );
                m_RowClassBoundary = new double[value.Length];
                value.CopyTo(m_RowClassBoundary, 0);
            }
        }

        public double[] ColClassBoundary
        {
            set
            {
                ValidateClassBoundaries( value );
                m_ColClassBoundary = new double[value.Length];
                value.CopyTo(m_ColClassBoundary, 0);
            }
        }

        /// <summary>
        /// Requires each element to be strictly greater than the one before; arrays of length 0 or
        /// 1 always pass.
        /// </summary>
        private void ValidateClassBoundaries( double[] value )
        {
            if ( value.Length > 0 )
            {
                double current = value[0];
                for ( int i = 1; i < value.Length; ++i )
                {
                    if ( value[i] <= current )
                    {
                        throw new System.ArgumentException( "values in the array must increase" );
                    }
                    current = value[i];
                }
            }
        }

        /// <summary>
        /// Stored as a copy; class names are indexed by column from 0.
        /// </summary>
        public string[] ColClassNames
        {
            set
            {
                m_ColClassNames = new string[value.Length];
                value.CopyTo(m_ColClassNames, 0);
            }
        }

        public string[] RowClassNames
        {
            set
            {
                m_RowClassNames = new string[value.Length];
                value.CopyTo(m_RowClassNames, 0);
            }
        }
          
        /// <summary>
        /// Fill colour of the dot mark; it is not used while an indicator image is set.
        /// </summary>
        public Color StateColor
        {
            get
            {
                return m_StateColor;
            }
            set
            {
                m_StateColor = value;
            }
        }

		public SizeF StateSize
		{
			get
			{
				return m_StateSize;
			}
			set
			{
				m_StateSize = new SizeF( value );
			}
		}

		/// <summary>
		/// PaintContext wraps the title to the full width of the painted area and centres it;
		/// setting it does not repaint.
		/// </summary>
		public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
            }
        }

        public Font TitleFont
        {
            get
            {
                return m_TitleFont;
            }
            set
            {
                m_TitleFont = value;
            }
        }

        public float TitleHeight
        {
            get
            {
                return m_TitleHeight;
            }
            set
            {
                m_TitleHeight = value;
            }
        }
        #endregion
        #region IPaintContent Members

        /// <summary>
        /// Float view of the location; the setter truncates toward zero, so 12.7 becomes 12.
        /// </summary>
        public float X
        {
            get
            {
                return Location.X;
            }
            set
            {
                Location = new Point((int)value, Location.Y);
            }
        }

        public float Y
        {
            get
            {
                return Location.Y;
            }
            set
            {
                Location = new Point(Location.X, (int)value);
            }
        }

        /// <summary>
        /// Width and Height go through the base control, so setting them raises the size change
        /// that re-applies styles and repaints.
        /// </summary>
        public float Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = (int)value;
            }
        }

        public float Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = (int)value;
            }
        }

		string m_Name = string.Empty;

        /// <summary>
        /// Hides Control.Name. Access through this class's type reads and writes m_Name, while
        /// access through a Control reference still reaches the base property.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        #endregion
	}
}
#pragma warning restore 1591

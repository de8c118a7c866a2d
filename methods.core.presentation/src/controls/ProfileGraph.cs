using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using log4net;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	#region ProfileGraph

	/// <summary>
	/// Compouding control for draw graphs of profiles of histograms
	/// </summary>
	[TypeConverter(typeof(ProfileGraph.ProfileHistogramFilter))]
	public class ProfileGraph : System.Windows.Forms.Control, ISupportInitialize
	{
		#region Fields

		#region private

		/// <summary>
		/// Receives an error entry for each bar that throws while the shifted-axis histogram branch
		/// of DrawVertProfiles is drawing; that loop then moves on to the next bar.
		/// </summary>
		private	ILog	log = log4net.LogManager.GetLogger(typeof(ProfileGraph));

		private Container components = null;

		/// <summary>
		/// Scale for pixel-sized details such as tick length, marker radius, label offsets and bar
		/// width limits. Draw sets it to 1 when the page unit is Display and to 3 when it is
		/// Document; any other unit keeps the value from the previous paint.
		/// </summary>
		private int K = 1;//Factor commets resolution

		#region values of property: Colors

		/// <summary>
		/// Points at one of the two static five-brush arrays; IsZebraLight swaps it, and DrawZebra
		/// cycles through its first ZebraNumberVert or ZebraNumberHorz entries.
		/// </summary>
		private Brush[] zebraBrushes = zebraBrushesDark;

		private Pen penGrid = new Pen(Color.FromArgb(209, 210, 211));

		private Color	colorLeftAxis = Color.FromArgb(255, 49, 49); 
		private Brush	brushLeftAxis = new SolidBrush(Color.FromArgb(255, 49, 49));
		private Pen		penLeftAxis = new Pen(Color.FromArgb(255, 49, 49));

		private Color	colorRightAxis = Color.Blue;
		private Brush	brushRightAxis = new SolidBrush(Color.Blue);
		private Pen		penRightAxis = new Pen(Color.Blue);

		#endregion

		#region values of Axises Vertical Drown

		private bool	isAxisLeftDrawn = true;
		private bool	isAxisRightDrawn = true;
		/// <summary>
		/// When true, the vertical axis has numberVert slots of height Height/numberVert with ticks
		/// at slot centers; when false, numberVert ticks are spaced Height/(numberVert-1) apart
		/// with the first and last on the frame edges. For numberVert 4 and Height 300 the logical
		/// ticks are 37.5, 112.5, 187.5, 262.5 shifted and 0, 100, 200, 300 unshifted.
		/// </summary>
		private bool	isShiftedAxisVert = true;
		/// <summary>
		/// Stays 0 until NumberVert is set; the grid, zebra and axis guards return early while it
		/// is below 1 (shifted) or 2 (unshifted).
		/// </summary>
		private int		numberVert;
		/// <summary>
		/// Read at indexes 0..numberVert-1 by the left and right axis loops, index 0 at the bottom,
		/// so each array needs at least numberVert entries; they stay null until NumberVert is set.
		/// </summary>
		private string[] namesAxisLeftMajor;
		private string[] namesAxisLeftMinor;
		private string[] namesAxisRightMajor;
		private string[] namesAxisRightMinor;

		#endregion

		#region values of property: Colors

		private Color	colorBottomAxis = Color.Lime; 
		private Brush	brushBottomAxis = new SolidBrush(Color.Lime);
		private Pen		penBottomAxis = new Pen(Color.Lime);

		#endregion

		#region values of property: AxisBottomDrawn and StringDirection

		private bool	isAxisBottomDrawn = true;
		private bool	isStringDirectionVertical = true;
		/// <summary>
		/// Same meaning as isShiftedAxisVert for the horizontal axis and numberHorz, but it starts
		/// out false.
		/// </summary>
		private bool	isShiftedAxisHorz;
		private int		numberHorz;
		private string[] namesAxisTopMajor;
		private string[] namesAxisTopMinor;
		private string[] namesAxisBottomMajor;
		private string[] namesAxisBottomMinor;

		#endregion


		/// <summary>
		/// Pixel gaps between the control edge and the work area frame; the bottom gap also holds
		/// the bottom axis labels and the top gap holds the legends.
		/// </summary>
		private int marginBottom = 80, marginLeft = 24, marginTop = 24, marginRight = 24;

		#region grid type

		private bool isGridDrawnHorz = true;
		private bool	isGridDrawnVert = true;

		private int zebraNumberVert = 2;
		private bool	isZebraDrawnVert = false;

		private int zebraNumberHorz = 2;
		private bool	isZebraDrawnHorz = false;

		private bool   isZebraLight;
		private bool   isGridLight;

		#endregion

		private ProfileCollection		profiles = new ProfileCollection();
		private MarkerLineCollection	markerLines = new MarkerLineCollection();
		private ScatterGramCollection	scatterGrams = new ScatterGramCollection();
		private TextCellsSquareCollection textCellsSquares = new TextCellsSquareCollection();
		private LegendaCollection		legends = new LegendaCollection();
		/// <summary>
		/// True routes DrawProfiles to DrawVertProfiles (bars rise along y, one slot per horizontal
		/// tick), false to DrawHorzProfiles (bars run along x, one slot per vertical tick).
		/// </summary>
		private bool	isVerticalDirection;//Direction of profiles: vertical or horizontal

		/// <summary>
		/// Set by BeginInit and cleared by EndInit; while true, Draw and the grid, zebra and axis
		/// methods return without drawing.
		/// </summary>
		private bool	isUnderInit = false;

		private Color	color1 = Color.Crimson;
		private Color	color2 = Color.Lime;
		private Gradient gradient;

		#endregion
	
		#region Properties

		#region Colors


		[Category("Axises Vertical")]
		public System.Drawing.Color ColorLeftAxis
		{
			get
			{
				return colorLeftAxis;
			}
			// Rebuilds the brush and pen exposed by BrushLeftAxis and PenLeftAxis only when the
			// color really changes; it does not call Invalidate.
			set
			{
				if (colorLeftAxis == value) return;
				colorLeftAxis = value;
				brushLeftAxis = new SolidBrush(colorLeftAxis);
				penLeftAxis = new Pen(colorLeftAxis);
			}
		}
		[Browsable(false)]
		public Brush BrushLeftAxis
		{
			get { return brushLeftAxis; }
		}
		[Browsable(false)]
		public Pen PenLeftAxis
		{
			get { return penLeftAxis; }
		}

		[Category("Axises Vertical")]
		public System.Drawing.Color ColorRightAxis
		{
			get
			{
				return colorRightAxis;
			}
			set
			{
				// Same pattern as ColorLeftAxis, rebuilding the right axis brush and pen.
				if (colorRightAxis == value) return;
				colorRightAxis = value;
				brushRightAxis = new SolidBrush(colorRightAxis);
				penRightAxis = new Pen(colorRightAxis);
			}
		}
		[Browsable(false)]
		public Brush BrushRightAxis
		{
			get { return brushRightAxis; }
		}
		[Browsable(false)]
		public Pen PenRightAxis
		{
			get { return penRightAxis; }
		}


		#endregion
			


		#region Axises Vertical

		[Category("Axises Vertical")]
		public bool IsAxisLeftDrawn
		{
			set
			{
				if (isAxisLeftDrawn == value) return;
				isAxisLeftDrawn = value;
				Invalidate();
			}
			get
			{
				return isAxisLeftDrawn;
			}
		}
		[Category("Axises Vertical")]
		public bool IsAxisRightDrawn
		{
			set
			{
				if (isAxisRightDrawn == value) return;
				isAxisRightDrawn = value;
				Invalidate();
			}
			get
			{
				return isAxisRightDrawn;
			}
		}
		[Category("Axises Vertical")]
		public bool IsShiftedAxisVert
		{
			set
			{
				if (isShiftedAxisVert == value) return;
				isShiftedAxisVert = value;
				Invalidate();
			}
			get
			{
				return isShiftedAxisVert;
			}
		}
		[Category("Axises Vertical")]
		public int NumberVert
		{
			set
			{
				// Ignores zero, negative and unchanged values. An accepted value allocates four
				// fresh arrays of numberVert null names, discarding any names assigned earlier, so
				// assign the NamesAxisLeft and NamesAxisRight arrays after this property. It does
				// not call Invalidate.
				if (value <= 0 || numberVert == value) return;
				numberVert = value;
				namesAxisLeftMajor = new string[numberVert];
				namesAxisLeftMinor = new string[numberVert];
				namesAxisRightMajor = new string[numberVert];
				namesAxisRightMinor = new string[numberVert];
			}
			get
			{
				return numberVert;
			}
		}
		[Category("Axises Vertical")]
		public string[] NamesAxisLeftMajor
		{
			get { return namesAxisLeftMajor; }
			set { namesAxisLeftMajor = value; }
		}
		[Category("Axises Vertical")]
		public string[] NamesAxisLeftMinor
		{
			get { return namesAxisLeftMinor; }
			set { namesAxisLeftMinor = value; }
		}
		[Category("Axises Vertical")]
		public string[] NamesAxisRightMajor
		{
			get { return namesAxisRightMajor; }
			set { namesAxisRightMajor = value; }
		}
		[Category("Axises Vertical")]
		public string[] NamesAxisRightMinor
		{
			get { return namesAxisRightMinor; }
			set { namesAxisRightMinor = value; }
		}

		#endregion
	
		#region Axises Horizontal

		[Category("Axises Horizontal")]
		public System.Drawing.Color ColorBottomAxis
		{
			get
			{
				return colorBottomAxis;
			}
			set
			{
				if (colorBottomAxis == value) return;
				colorBottomAxis = value;
				brushBottomAxis = new SolidBrush(colorBottomAxis);
				penBottomAxis = new Pen(colorBottomAxis);
			}
		}
		[Browsable(false)]
		public Brush BrushBottomAxis
		{
			get { return brushBottomAxis; }
		}
		[Browsable(false)]
		public Pen PenBottomAxis
		{
			get { return penBottomAxis; }
		}

		[Category("Axises Horizontal")]
		public bool IsAxisBottomDrawn
		{
			set
			{
				if (isAxisBottomDrawn == value) return;
				isAxisBottomDrawn = value;
				Invalidate();
			}
			get
			{
				return isAxisBottomDrawn;
			}
		}
		[Category("Axises Horizontal")]
		public bool IsStringDirectionVertical
		{
			set
			{
				if (isStringDirectionVertical == value) return;
				isStringDirectionVertical = value;
				Invalidate();
			}
			get
			{
				return isStringDirectionVertical;
			}
		}
		[Category("Axises Horizontal")]
		public bool IsShiftedAxisHorz
		{
			set
			{
				if (isShiftedAxisHorz == value) return;
				isShiftedAxisHorz = value;
				Invalidate();
			}
			get
			{
				return isShiftedAxisHorz;
			}
		}
		[Category("Axises Horizontal")]
		public int NumberHorz
		{
			set
			{
				// Same rules as NumberVert: zero, negative and repeated values are ignored, and
				// the four top and bottom name arrays are replaced by empty arrays of numberHorz
				// entries.
				if (value <= 0 || numberHorz == value) return;
				numberHorz = value;
				namesAxisTopMajor = new string[numberHorz];
				namesAxisTopMinor = new string[numberHorz];
				namesAxisBottomMajor = new string[numberHorz];
				namesAxisBottomMinor = new string[numberHorz];
			}
			get
			{
				return numberHorz;
			}
		}
		[Category("Axises Horizontal")]
		[Browsable(false)]
		[ReadOnly(true)]
		public string[] NamesAxisTopMajor
		{
			get { return namesAxisTopMajor; }
			set { namesAxisTopMajor = value; }
		}
		[Category("Axises Horizontal")]
		[Browsable(false)]
		[ReadOnly(true)]
		public string[] NamesAxisTopMinor
		{
			get { return namesAxisTopMinor; }
			set { namesAxisTopMinor = value; }
		}
		[Category("Axises Horizontal")]
		public string[] NamesAxisBottomMajor
		{
			get { return namesAxisBottomMajor; }
			set { namesAxisBottomMajor = value; }
		}
		[Category("Axises Horizontal")]
		public string[] NamesAxisBottomMinor
		{
			get { return namesAxisBottomMinor; }
			set { namesAxisBottomMinor = value; }
		}

		#endregion

		#region Margins

		[Category("Margin")]
		public int MarginBottom
		{
			set
			{
				// Unlike most setters here, the margin setters repaint even when the value is
				// unchanged. X and Y read the margins on every call, so a change moves every
				// element.
				marginBottom = value;
				Invalidate();
			}
			get
			{
				return marginBottom;
			}
		}
		[Category("Margin")]
		public int MarginLeft
		{
			set
			{
				marginLeft = value;
				Invalidate();
			}
			get
			{
				return marginLeft;
			}
		}
		[Category("Margin")]
		public int MarginTop
		{
			set
			{
				marginTop = value;
				Invalidate();
			}
			get
			{
				return marginTop;
			}
		}
		[Category("Margin")]
		public int MarginRight
		{
			set
			{
				marginRight = value;
				Invalidate();
			}
			get
			{
				return marginRight;
			}
		}

		#endregion


		#region Grid style

		[Category("Grid style")]
		public bool IsGridDrawnHorz
		{
			set
			{
				if (isGridDrawnHorz == value) return;
				isGridDrawnHorz = value;
				Invalidate();
			}
			get
			{
				return isGridDrawnHorz;
			}
		}
		[Category("Grid style")]
		public bool IsGridDrawnVert
		{
			set
			{
				if (isGridDrawnVert == value) return;
				isGridDrawnVert = value;
				Invalidate();
			}
			get
			{
				return isGridDrawnVert;
			}
		}

		[Category("Grid style")]
		public int ZebraNumberVert
		{
			set
			{
				// Accepts 2..5, the length of the light array, which the dark array matches, so
				// the modulo index in DrawZebra stays inside either array; other values are
				// ignored without notice.
				if (value < 2 || value > zebraBrushesLight.Length) return;
				zebraNumberVert = value;
				Invalidate();
			}
			get
			{
				return zebraNumberVert;
			}
		}
		[Category("Grid style")]
		public bool IsZebraDrawnVert
		{
			set
			{
				isZebraDrawnVert = value;
				Invalidate();
			}
			get
			{
				return isZebraDrawnVert;
			}
		}
		[Category("Grid style")]
		public int ZebraNumberHorz
		{
			set
			{
				if (value < 2 || value > zebraBrushesLight.Length) return;
				zebraNumberHorz = value;
				Invalidate();
			}
			get
			{
				return zebraNumberHorz;
			}
		}
		[Category("Grid style")]
		public bool IsZebraDrawnHorz
		{
			set
			{
				isZebraDrawnHorz = value;
				Invalidate();
			}
			get
			{
				return isZebraDrawnHorz;
			}
		}

		[Category("Grid style")]
		public bool IsZebraLight
		{
			set
			{
				if (isZebraLight == value) return;
				isZebraLight = value;
				// Switches between brushes with alpha 127 (light) and alpha 210 (dark) over
				// similar gray tones; both arrays are static and shared by every instance.
				if (isZebraLight)
					zebraBrushes = zebraBrushesLight;
				else
					zebraBrushes = zebraBrushesDark;

				Invalidate();
			}
			get
			{
				return isZebraLight;
			}
		}
		[Category("Grid style")]
		public bool IsGridLight
		{
			set
			{
				if (isGridLight == value) return;
				isGridLight = value;
				// Builds a new grid pen only when the flag changes: true selects RGB 209,210,211
				// and false selects RGB 193,194,195.
				if (isGridLight)
					penGrid = new Pen(Color.FromArgb(209, 210, 211));
				else
					penGrid = new Pen(Color.FromArgb(193, 194, 195));

				Invalidate();
			}
			get
			{
				return isGridLight;
			}
		}

		#endregion



		#region Profiles

		[Category("Profiles")]
		public ProfileCollection Profiles
		{
			// Replacing a collection does not call Invalidate; each paint iterates whatever
			// collection the field holds at that moment.
			get { return profiles; }
			set { profiles = value; }
		}
		[Category("Profiles")]
		public MarkerLineCollection MarkerLines
		{
			get { return markerLines; }
			set { markerLines = value; }
		}
		[Category("Profiles")]
		public ScatterGramCollection ScatterGrams
		{
			get { return scatterGrams; }
			set { scatterGrams = value; }
		}
		[Category("Profiles")]
		public TextCellsSquareCollection TextCellsSquares
		{
			get { return textCellsSquares; }
			set { textCellsSquares = value; }
		}
		[Category("Profiles")]
		public LegendaCollection Legends
		{
			get { return legends; }
			set { legends = value; }
		}

		public bool IsVerticalDirection
		{
			set
			{
				// Repaints only on a real change, since the two directions use different slot
				// counts and bar geometry.
				if (value == isVerticalDirection) return;
				isVerticalDirection = value;
				Invalidate();
			}
			get
			{
				return isVerticalDirection;
			}
		}

		#endregion

		#region Gradient

		[Category("Градиент")]
		public System.Drawing.Color Color1
		{
			set
			{
				if (value == color1) return;
				color1 = value;
				Invalidate();
			}
			get
			{
				return color1;
			}
		}
		[Category("Градиент")]
		public System.Drawing.Color Color2
		{
			set
			{
				if (value == color2) return;
				color2 = value;
				Invalidate();
			}
			get
			{
				return color2;
			}
		}
		[Category("Градиент")]
		public Gradient Gradient
		{
			set
			{
				if (value == gradient) return;
				gradient = value;
				Invalidate();
			}
			get
			{
				return gradient;
			}
		}


		#endregion

		#endregion

		#region method OnPaint

		/// <summary>
		/// Creates the designer container and turns on owner painting with double buffering;
		/// ResizeRedraw is needed because every slot, bar and label position is recomputed from
		/// Width and Height.
		/// </summary>
		public ProfileGraph()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			// NOTE: Don't forget to call SetStyle. Custom controls will not
			// draw correctly if you omit this step.
			SetStyle(ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.AllPaintingInWmPaint//WM_PAINT message will take place for erasing background and painting at the same time. This helps to avoid flickering
				| ControlStyles.DoubleBuffer, true);
			UpdateStyles();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Paints the whole chart onto pe.Graphics from back to front, so bands and grid lie under
		/// marker lines and axes, and profiles and the frame lie on top. Because it is public it
		/// can be handed a Graphics that uses Document units, in which case K becomes 3 and
		/// pixel-sized details scale up. base.OnPaint runs last, so Paint event handlers draw over
		/// the finished chart.
		/// </summary>
		public void Draw(PaintEventArgs pe)
		{
			if (isUnderInit) return;
			Graphics grfx = pe.Graphics;
			if (grfx.PageUnit == GraphicsUnit.Display) 
				K = 1;
			else if (grfx.PageUnit == GraphicsUnit.Document) 
				K = 3;
			// Covers the whole client rectangle, margins included, so nothing from the previous
			// paint remains.
			grfx.FillRectangle(new SolidBrush(Color.White), ClientRectangle);
			DrawZebra(grfx);
			DrawGrid(grfx);
			DrawLegends(grfx);
			DrawTextCellsSquares(grfx);
			DrawMarkerLines(grfx);
			if (isAxisLeftDrawn)   DrawAxisLeft(grfx);//Left vertical
			if (isAxisRightDrawn)  DrawAxisRight(grfx);//Right vertical
			if (isAxisBottomDrawn) DrawAxisBottom(grfx);//Bottom horizontal
			DrawScatterGrams(grfx);
			DrawProfiles(grfx);
			DrawWorkAreaFrame(grfx);
			base.OnPaint (pe);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Draw(pe);
		}

		#endregion

		#region Grid

		/// <summary>
		/// Draws thin lines at the inner tick positions: isGridDrawnVert controls the horizontal
		/// lines at vertical-axis ticks, and isGridDrawnHorz the vertical lines at horizontal-axis
		/// ticks. Horizontal lines start at X(1), one pixel right of the left frame edge.
		/// </summary>
		public void DrawGrid(Graphics grfx)
		{
			// Both axes must be drawable before anything is drawn: a shifted axis needs at least
			// one slot, an unshifted one at least two, because it divides by number-1.
			if (isUnderInit 
				|| isShiftedAxisVert && numberVert < 1 
				|| !isShiftedAxisVert && numberVert < 2 
				|| isShiftedAxisHorz && numberHorz < 1 
				|| !isShiftedAxisHorz && numberHorz < 2	) 
				return;

			if (isGridDrawnVert)//Horizontal lines
			{
				if (isShiftedAxisVert)
				{
					double stepY = (double)Height / (double)numberVert;
					for (int j = 0; j < numberVert; j++)
					{
						double y = stepY * (j + 0.5);
						grfx.DrawLine(penGrid, new Point(X(1), Y(y)), new Point(X(Width), Y(y)));
					}
				}
				else
				{
					double stepY = (double)Height / (double)(numberVert - 1);
					for (int j = 0; j < numberVert; j++)
					{
						double y = stepY * j;
						// Unshifted end ticks coincide with the frame lines drawn by
						// DrawWorkAreaFrame, so only the inner numberVert-2 lines are drawn.
						if (j == 0 || j == numberVert - 1) continue;
						grfx.DrawLine(penGrid, new Point(X(1), Y(y)), new Point(X(Width), Y(y)));
					}
				}
			}

			//Vertical lines
			if (isGridDrawnHorz)//Грани столбцов!!
			{
				if (isShiftedAxisHorz)
				{
					double stepX = (double)Width / (double)numberHorz;
					for (int j = 0; j < numberHorz; j++)
					{
						// Lines sit at slot centers, e.g. Width 400 and numberHorz 4 give logical
						// x 50, 150, 250, 350, so none lies on the frame.
						double x = stepX * (j + 0.5);
						if (isGridDrawnHorz)
							grfx.DrawLine(penGrid, new Point(X(x), Y(0)), new Point(X(x), Y(Height)));
					}
				}
				else
				{
					double stepX = (double)Width / (double)(numberHorz - 1);
					for (int j = 0; j < numberHorz; j++)
					{
						double x = stepX * j;
						if (j == 0 || j == numberHorz - 1) continue;
						grfx.DrawLine(penGrid, new Point(X(x), Y(0)), new Point(X(x), Y(Height))); 
					}
				}
			}
		}
	
		#endregion

		#region Zebra

		/// <summary>
		/// Five semi-transparent brushes running from light to darker gray, with the dark set below
		/// using the same tones at higher alpha.
		/// </summary>
		private static Brush[] zebraBrushesLight = new Brush[] {
				new SolidBrush(Color.FromArgb(127, 242, 247, 252)),
				new SolidBrush(Color.FromArgb(127, 232, 236, 240)),
				new SolidBrush(Color.FromArgb(127, 222, 225, 228)),
				new SolidBrush(Color.FromArgb(127, 212, 214, 216)),
				new SolidBrush(Color.FromArgb(127, 202, 203, 204)) };

		private static Brush[] zebraBrushesDark = new Brush[] {
				new SolidBrush(Color.FromArgb(210, 242, 247, 252)),
				new SolidBrush(Color.FromArgb(210, 234, 238, 242)),
				new SolidBrush(Color.FromArgb(210, 226, 229, 232)),
				new SolidBrush(Color.FromArgb(210, 219, 221, 223)),
				new SolidBrush(Color.FromArgb(210, 212, 213, 214)) };


		/// <summary>
		/// Fills alternating bands between consecutive tick positions, cycling through the first
		/// zebraNumberVert (rows) or zebraNumberHorz (columns) brushes of zebraBrushes. It uses the
		/// same guard and tick positions as DrawGrid and runs before it in Draw, so grid lines fall
		/// on the band borders.
		/// </summary>
		public void DrawZebra(Graphics grfx)
		{
			if (isUnderInit 
				|| isShiftedAxisVert && numberVert < 1 
				|| !isShiftedAxisVert && numberVert < 2 
				|| isShiftedAxisHorz && numberHorz < 1 
				|| !isShiftedAxisHorz && numberHorz < 2
					) return;

			if (isZebraDrawnVert)//Horizontal lines
			{
				if (isShiftedAxisVert)
				{
					double stepY = (double)Height / (double)numberVert;
					double topY = 0;
					int j = 0;
					for (j = 0; j < numberVert; j++)
					{
						double y = stepY * (j + 0.5);
						// The brush index is (j + n - 1) % n; with n = 2 the bands get brushes 1,
						// 0, 1, 0, and with n = 3 they get 2, 0, 1, 2. Math.Min and Math.Abs are
						// needed because Y flips the axis, so the later logical y has the smaller
						// pixel row.
						grfx.FillRectangle(zebraBrushes[(j + zebraNumberVert - 1) % zebraNumberVert],
							new Rectangle(X(0), Math.Min(Y(topY), Y(y)), X(Width) - X(0), Math.Abs(Y(y)-Y(topY))));
						topY = y;
					}
					// In shifted mode the loop only reaches the last slot center, so one more
					// band, using index j = numberVert, runs from there to the top. With
					// numberVert 4 and Height 300 the bands are 0-37.5, 37.5-112.5, 112.5-187.5,
					// 187.5-262.5 and 262.5-300.
					grfx.FillRectangle(zebraBrushes[(j + zebraNumberVert - 1) % zebraNumberVert],
						new Rectangle(X(0), Math.Min(Y(topY), Y(Height)), X(Width) - X(0), Math.Abs(Y(Height)-Y(topY))));
				}
				else
				{
					double stepY = (double)Height / (double)(numberVert - 1);
					double topY = 0;
					for (int j = 0; j < numberVert; j++)
					{
						double y = stepY * j;
						// Unshifted ticks bound numberVert-1 bands, so the first tick only sets
						// topY and each later tick closes the band ending there.
						if (j != 0) 
							grfx.FillRectangle(zebraBrushes[(j + zebraNumberVert - 1) % zebraNumberVert],
								new Rectangle(X(1), Math.Min(Y(topY), Y(y)), X(Width) - X(1), Math.Abs(Y(y)-Y(topY))));
						topY = y;
					}
				}
			}

			//Vertical lines
			if (isZebraDrawnHorz)//Грани столбцов!!
			{
				if (isShiftedAxisHorz)
				{
					double stepX = (double)Width / (double)numberHorz;
					double topX = 0;
					int j = 0;
					for (j = 0; j < numberHorz; j++)
					{
						double x = stepX * (j + 0.5);
						grfx.FillRectangle(zebraBrushes[(j + zebraNumberHorz - 1) % zebraNumberHorz],
							new Rectangle(Math.Min(X(x), X(topX)), Math.Min(Y(0), Y(Height)), Math.Abs(X(topX)-X(x)), Math.Abs(Y(Height)-Y(0))));
						topX = x;
					}
					grfx.FillRectangle(zebraBrushes[(j + zebraNumberHorz - 1) % zebraNumberHorz],
						new Rectangle(Math.Min(X(Width), X(topX)), Math.Min(Y(0), Y(Height)), Math.Abs(X(topX)-X(Width)), Math.Abs(Y(Height)-Y(0))));
				}
				else
				{
					double stepX = (double)Width / (double)(numberHorz - 1);
					double topX = 0;
					for (int j = 0; j < numberHorz; j++)
					{
						double x = stepX * j;
						if (j != 0) 
							grfx.FillRectangle(zebraBrushes[(j + zebraNumberHorz - 1) % zebraNumberHorz],
								new Rectangle(Math.Min(X(x), X(topX)), Math.Min(Y(0), Y(Height)), Math.Abs(X(topX)-X(x)), Math.Abs(Y(Height)-Y(0))));
						topX = x;
					}
				}
			}
		}

		#endregion

		#region Left/bottom working area frame

		/// <summary>
		/// Drawn last in Draw so the frame stays visible over bands and bars; its corners are
		/// exactly where X and Y send logical (0,0) and (Width,Height).
		/// </summary>
		public void DrawWorkAreaFrame(Graphics grfx)
		{
			grfx.DrawRectangle(Pens.Black, marginLeft, marginTop, 
				Width - marginLeft - marginRight, Height - marginTop - marginBottom);
		}
		#endregion

		#region Gradient

		public void DrawGradient(Graphics grfx)
		{
		}

		#endregion

		#region Scatter grams

		/// <summary>
		/// For each scatter gram, plots every pair of neighbouring samples as one mark: the earlier
		/// sample gives x and the later one gives y, both scaled by the same ValueLower..ValueUpper
		/// range. Data of n samples therefore gives n-1 marks, and an empty or one-sample array
		/// gives none.
		/// </summary>
		public void DrawScatterGrams(Graphics grfx)
		{
			int n;
			float prev, now;
			foreach(ScatterGram sg in scatterGrams)
			{
				n = sg.Data.Length;
				if (n > 0)
				{
					prev = sg.Data[0];
					now = 0;
					for (int i = 1; i < n; i++)
					{
						now = sg.Data[i];
						double valueX = 0;
						if (isShiftedAxisHorz) 
						{
							// The shifted mapping puts ValueLower on the first slot center and
							// ValueUpper on the last. With Width 400 and numberHorz 4 the offset
							// is 400/8 = 50 and the span is 400*3/4 = 300, so lower maps to 50,
							// upper to 350 and the midpoint to 200; the unshifted form spreads the
							// range over 0..400.
							valueX = (double)Width / ((double)2 * (double)numberHorz) + (((double)Width * (prev - sg.ValueLower) * (double)(numberHorz - 1)) / ((double)numberHorz * (sg.ValueUpper - sg.ValueLower)));
						}
						else 
						{
							valueX = (double)Width*(prev - sg.ValueLower)/(sg.ValueUpper - sg.ValueLower);
						}
						double valueY = 0;
						if (isShiftedAxisVert) 
						{
							valueY = (double)Height / ((double)2 * (double)numberVert) + (((double)Height * (now - sg.ValueLower) * (double)(numberVert - 1)) / ((double)numberVert * (sg.ValueUpper - sg.ValueLower)));
						}
						else 
						{
							valueY = (double)Height*(now - sg.ValueLower)/(sg.ValueUpper - sg.ValueLower);
						}
						DrawMark(grfx, new Point(X(valueX), Y(valueY)), sg.Marker, sg.Brush);
						prev = now;
					}
				}
			}
		}

		#endregion

		#region Marker lines

		/// <summary>
		/// Draws one straight line per marker line across the full work area: a horizontal line at
		/// the height of ValueMarked when IsHorizontal is set, otherwise a vertical line at its x.
		/// Each line carries its own ValueLower..ValueUpper range and pen, mapped with the same
		/// shifted or unshifted formula the profiles use.
		/// </summary>
		public void DrawMarkerLines(Graphics grfx)
		{
			foreach(MarkerLine ml in markerLines)
			{
				if (ml.IsHorizontal)//Horizontal line
				{
					if (isShiftedAxisVert) 
					{
						double y = (double)Height / ((double)2 * (double)numberVert) + (((double)Height * (ml.ValueMarked - ml.ValueLower) * (double)(numberVert - 1)) / ((double)numberVert * (ml.ValueUpper - ml.ValueLower)));
						grfx.DrawLine(ml.Pen, new Point(X((double)0), Y(y)), new Point(X((double)Width), Y(y)));
					}
					else 
					{
						double y = (double)Height*(ml.ValueMarked - ml.ValueLower)/(ml.ValueUpper - ml.ValueLower);
						grfx.DrawLine(ml.Pen, new Point(X((double)0), Y(y)), new Point(X((double)Width), Y(y)));
					}
				}
				else//Vertical line
				{
					if (isShiftedAxisHorz) 
					{
						double x = (double)Width / ((double)2 * (double)numberHorz) + (((double)Width * (ml.ValueMarked - ml.ValueLower) * (double)(numberHorz - 1)) / ((double)numberHorz * (ml.ValueUpper - ml.ValueLower)));
						grfx.DrawLine(ml.Pen, new Point(X(x), Y((double)0)), new Point(X(x), Y((double)Height)));
					}
					else 
					{
						double x = (double)Width*(ml.ValueMarked - ml.ValueLower)/(ml.ValueUpper - ml.ValueLower);
						grfx.DrawLine(ml.Pen, new Point(X(x), Y((double)0)), new Point(X(x), Y((double)Height)));
					}
				}
			}
		}

		#endregion

		#region Profiles

		public void DrawProfiles(Graphics grfx)
		{
			// Prepare is called on the collection on every paint, before either direction reads
			// the profiles.
			profiles.Prepare();
			if (isVerticalDirection) DrawVertProfiles(grfx);//Direction of profiles: vertical
			else DrawHorzProfiles(grfx);//Direction of profiles: horizontal
		}

		#region vertical

		/// <summary>
		/// Draws each profile either as a histogram of bars rising from a base line or as a
		/// polyline with markers, placing sample pos in horizontal slot StartFrom + pos. Slots
		/// follow isShiftedAxisHorz and values follow the vertical mapping, so bars line up with
		/// the grid and axis ticks. Each profile takes sub-bar CurrentBar of TotalBars within a
		/// slot, so several histograms can sit side by side.
		/// </summary>
		public void DrawVertProfiles(Graphics grfx)
		{
			// Bar width is 80% of one slot of the work area width, clamped to 5K..50K: work width
			// 352 and numberHorz 8 give 352*8/80 = 35.2. It is added to logical x before X scales
			// it, so the drawn width shrinks by the work-to-control width ratio, to about 31
			// pixels for Width 400.
			double widthBar = (double)(Width - marginLeft - marginRight) * 8.0 / (double)(10 * numberHorz);
			if (widthBar>50*K) widthBar=50*K;
			else if (widthBar<5*K) widthBar=5*K;
			StringFormat strfHorzProfiles = new StringFormat();
			strfHorzProfiles.Alignment = StringAlignment.Center;

			if (isShiftedAxisHorz)//Shifted horizontal axis
			{
				foreach (Profile p in profiles)
				{
					double valueLower = p.ValueLower;
					double valueUpper = p.ValueUpper;
					if (p.IsHistogram) //Histogram
					{
						double stepX = (double)Width / (double)numberHorz;
						int nStart = p.StartFrom;
						// Samples past the last slot are not drawn: with numberHorz 8, StartFrom 5
						// and 6 samples, nTo is 8 and only samples 0..2 appear, in slots 5..7.
						int nTo = Math.Min(numberHorz, nStart + p.Data.Length);
						for (int i = nStart, pos = 0; i < nTo; i++, pos++)
						{
							try
							{
								double barX0 = stepX * (i + 0.5) - widthBar / 2;//-width/2
								double barY = (p.Data[pos] - valueLower) * (double)Height / (valueUpper - valueLower);
								if (isShiftedAxisVert)
								{
									// The shifted vertical mapping puts ValueLower on the first
									// slot center and ValueUpper on the last; with Height 300 and
									// numberVert 4 they land at 37.5 and 262.5.
									barY = (p.Data[pos] - valueLower) * (double)Height * (numberVert-1) / ((valueUpper - valueLower) * numberVert) + (double)Height / (double)(2 * numberVert);
								}
								double barX1 = stepX * (i + 0.5) + widthBar / 2;//+width/2
								// Bars start at logical 0, the frame bottom, unless IsMiddleBased
								// moves the base to ValueMiddle, so values below it hang downward.
								double basisY = 0;//Zero level
								if (p.IsMiddleBased)
								{
									if (isShiftedAxisVert)
									{
										basisY = (p.ValueMiddle - valueLower) * (double)Height * (numberVert-1) / ((valueUpper - valueLower) * numberVert) + (double)Height / (double)(2 * numberVert);
									}
									else
									{
										basisY = (p.ValueMiddle - valueLower) * (double)Height / (valueUpper - valueLower);
									}
								}

								// Splits the bar into TotalBars equal parts and keeps part
								// CurrentBar. For a 30-wide bar with TotalBars 3 and CurrentBar 1
								// each part is 10, barX0NEW moves right by 10 and barX1NEW moves
								// left by (3-1-1)*10 = 10, leaving the middle third.
								double widthCurrentBar = (barX1 - barX0) / p.TotalBars;
								double barX0NEW = barX0 + p.CurrentBar * widthCurrentBar;
								double barX1NEW = barX1 - (p.TotalBars - p.CurrentBar - 1) * widthCurrentBar;
								// Min and Abs let the same rectangle code draw bars above or below
								// the base, since the flipped Y gives the higher value the smaller
								// pixel row.
								grfx.FillRectangle(p.BrushFill, X(barX0NEW), Math.Min(Y(barY), Y(basisY)), X(barX1NEW) - X(barX0NEW), Math.Abs(Y(basisY) - Y(barY)));
								grfx.DrawRectangle(p.PenHist, X(barX0NEW), Math.Min(Y(barY), Y(basisY)), X(barX1NEW)-X(barX0NEW), Math.Abs(Y(basisY)-Y(barY)));
								if (p.IsValueShowed)
								{
									// The label is centered on the bar and placed one font height
									// (times K) above the bar end.
									grfx.DrawString(p.DataFormatted(pos), Font, p.BrushHistText, (float)X((barX0NEW + barX1NEW) / 2), (float)(Y(barY) - K * Font.Height), strfHorzProfiles);
								}
							}
							catch (Exception ex)
							{
								// Only this branch catches exceptions; the error is logged with
								// the profile name and slot index, and the loop continues with the
								// next slot.
								string format = "Exception '{0}' in ProfileGraph.DrawVerProfiles.\r\n  profile: {1}\r\n  index: {2}.";
								string message = string.Format(format, ex.ToString(), p.Name, i);
								log.Error(message, ex);
							}
						}
					}
					else //Line
					{
						Point curPt = Point.Empty;
						double stepX = (double)Width / (double)numberHorz;
						int nStart = p.StartFrom;
						int nTo = Math.Min(numberHorz, nStart + p.Data.Length);
						ArrayList points = new ArrayList(nTo - nStart + 1);
						for (int i = nStart, pos = 0; i < nTo; i++, pos++)
						{
							// Points are kept in logical coordinates truncated to int and mapped
							// to pixels through Pt only when drawn.
							int x = (int)(stepX * (i + 0.5));
							double barY = (p.Data[pos] - valueLower) * (double)Height/(valueUpper - valueLower);
							if (isShiftedAxisVert)
							{
								barY = (p.Data[pos] - valueLower) * (double)Height * (numberVert-1) / ((valueUpper - valueLower) * numberVert) + (double)Height / (double)(2 * numberVert);
							}
							Point newPt = new Point(x, (int)barY);
							if (i != nStart) 
							{
								// Antialiasing is switched on for this segment only and the
								// caller's smoothing mode is restored right after, so the other
								// elements keep the original mode.
								SmoothingMode mode = grfx.SmoothingMode;
								grfx.SmoothingMode = SmoothingMode.AntiAlias;
								grfx.DrawLine(p.PenLine, Pt(curPt), Pt(newPt));
								grfx.SmoothingMode = mode;
							}
							points.Add(newPt);
							curPt = newPt;
							if (p.IsValueShowed) grfx.DrawString(p.DataFormatted(pos), Font, p.BrushLineText, (float)X(newPt.X), (float)(Y(newPt.Y) - K * 7 * Font.Height / 5), strfHorzProfiles);
						}
						// Markers are drawn after all segments so no segment covers them.
						foreach (Point pt in points) DrawMark(grfx, Pt(pt), p.Marker, p.BrushLineMarker);
					}
				}
			}
			else//Unshifted horizontal axis
			{
				foreach (Profile p in profiles)
				{
					double valueLower = p.ValueLower;
					double valueUpper = p.ValueUpper;
					if (p.IsHistogram) //Histogram
					{
						// Unshifted slots center bars on ticks from 0 to Width, so the first and
						// last bars straddle the left and right frame lines.
						double stepX = (double)Width / (double)(numberHorz - 1);
						int nStart = p.StartFrom;
						int nTo = Math.Min(numberHorz, nStart + p.Data.Length);
						for (int i = nStart, pos = 0; i < nTo; i++, pos++)
						{
							double barX0 = stepX * (i) - widthBar / 2;
							double barY = (p.Data[pos] - valueLower) * (double)Height / (valueUpper - valueLower);
							if (isShiftedAxisVert)
							{
								barY = (p.Data[pos] - valueLower) * (double)Height * (numberVert-1) / ((valueUpper - valueLower) * numberVert) + (double)Height / (double)(2 * numberVert);
							}
							double barX1 = stepX * (i) + widthBar / 2;
							double basisY = 0;//Zero level
							if (p.IsMiddleBased)
							{
								if (isShiftedAxisVert)
								{
									basisY = (p.ValueMiddle - valueLower) * (double)Height * (numberVert-1) / ((valueUpper - valueLower) * numberVert) + (double)Height / (double)(2 * numberVert);
								}
								else
								{
									basisY = (p.ValueMiddle - valueLower) * (double)Height / (valueUpper - valueLower);
								}
							}

							double widthCurrentBar = (barX1 - barX0) / p.TotalBars;
							double barX0NEW = barX0 + p.CurrentBar * widthCurrentBar;
							double barX1NEW = barX1 - (p.TotalBars - p.CurrentBar - 1) * widthCurrentBar;
							grfx.FillRectangle(p.BrushFill, X(barX0NEW), Math.Min(Y(barY), Y(basisY)), X(barX1NEW) - X(barX0NEW), Math.Abs(Y(basisY) - Y(barY)));
							grfx.DrawRectangle(p.PenHist, X(barX0NEW), Math.Min(Y(barY), Y(basisY)), X(barX1NEW)-X(barX0NEW), Math.Abs(Y(basisY)-Y(barY)));
							if (p.IsValueShowed)
								grfx.DrawString(p.DataFormatted(pos), Font, p.BrushHistText, (float)X((barX0NEW + barX1NEW) / 2), (float)(Y(barY) - K * Font.Height), strfHorzProfiles);
						}
					}
					else //Line
					{
						Point curPt = Point.Empty;
						double stepX = (double)Width / (double)(numberHorz - 1);
						int nStart = p.StartFrom;
						int nTo = Math.Min(numberHorz, nStart + p.Data.Length);
						ArrayList points = new ArrayList(nTo - nStart + 1);
						for (int i = nStart, pos = 0; i < nTo; i++, pos++)
						{
							int x = (int)(stepX * i);
							double barY = (p.Data[pos] - valueLower) * (double)Height/(valueUpper - valueLower);
							if (isShiftedAxisVert)
							{
								barY = (p.Data[pos] - valueLower) * (double)Height * (numberVert-1) / ((valueUpper - valueLower) * numberVert) + (double)Height / (double)(2 * numberVert);
							}
							Point newPt = new Point(x, (int)barY);
							if (i != nStart) 
							{
								SmoothingMode mode = grfx.SmoothingMode;
								grfx.SmoothingMode = SmoothingMode.AntiAlias;
								grfx.DrawLine(p.PenLine, Pt(curPt), Pt(newPt));
								grfx.SmoothingMode = mode;
							}
							points.Add(newPt);
							curPt = newPt;
							if (p.IsValueShowed) grfx.DrawString(p.DataFormatted(pos), Font, p.BrushLineText, (float)X(newPt.X), (float)(Y(newPt.Y) - K * 7 * Font.Height / 5), strfHorzProfiles);
						}
						foreach (Point pt in points) DrawMark(grfx, Pt(pt), p.Marker, p.BrushLineMarker);
					}
				}
			}
		}
		#endregion

		#region Horizontal

		/// <summary>
		/// Mirror of DrawVertProfiles with the axes swapped: sample pos goes to vertical slot
		/// StartFrom + pos counted up from the frame bottom, values are mapped along x with the
		/// horizontal formula, and bars grow right from x 0 or from ValueMiddle. Slots follow
		/// isShiftedAxisVert and numberVert, and no exceptions are caught here.
		/// </summary>
		public void DrawHorzProfiles(Graphics grfx)
		{
			// Bar thickness is 80% of one slot of the work area height, clamped to 5K..50K; for
			// work height 196 and numberVert 4 it is 196*8/40 = 39.2.
			double widthBar = (double)(Height - marginBottom - marginTop) * 8.0 / (double)(10 * numberVert);
			if (widthBar>50*K) widthBar=50*K;
			else if (widthBar<5*K) widthBar=5*K;
			StringFormat strfHorzProfiles = new StringFormat();
			// Labels start at the given point and are centered vertically on it, so they sit just
			// right of the bar end or line point.
			strfHorzProfiles.Alignment = StringAlignment.Near;
			strfHorzProfiles.LineAlignment = StringAlignment.Center;

			if (isShiftedAxisVert)//Shifted vertical axis
			{
				foreach (Profile p in profiles)
				{
					double valueLower = p.ValueLower;
					double valueUpper = p.ValueUpper;
					if (p.IsHistogram) //Histogram
					{
						// Slot i is centered at stepY*(i+0.5) in logical y, which Y flips, so slot
						// 0 is the bottom row.
						double stepY = (double)Height / (double)(numberVert);
						int nStart = p.StartFrom;
						int nTo = Math.Min(numberVert, nStart + p.Data.Length);
						for (int i = nStart, pos = 0; i < nTo; i++, pos++)
						{
							double barY0 = stepY * (i + 0.5) - widthBar / 2;//-width/2
							double barX = (p.Data[pos] - valueLower) * (double)Width / (valueUpper - valueLower);
							if (isShiftedAxisHorz)
							{
								barX = (p.Data[pos] - valueLower) * (double)Width * (numberHorz-1) / ((valueUpper - valueLower) * numberHorz) + (double)Width / (double)(2 * numberHorz);
							}
							double barY1 = stepY * (i + 0.5) + widthBar / 2;//+width/2
							double basisX = 0;//Zero level
							if (p.IsMiddleBased)
							{
								if (isShiftedAxisHorz)
								{
									basisX = (p.ValueMiddle - valueLower) * (double)Width * (numberHorz-1) / ((valueUpper - valueLower) * numberHorz) + (double)Width / (double)(2 * numberHorz);
								}
								else
								{
									basisX = (p.ValueMiddle - valueLower) * (double)Width / (valueUpper - valueLower);
								}
							}

							double widthCurrentBar = (barY1 - barY0) / p.TotalBars;
							double barY0NEW = barY0 + p.CurrentBar * widthCurrentBar;
							double barY1NEW = barY1 - (p.TotalBars - p.CurrentBar - 1) * widthCurrentBar;
							grfx.FillRectangle(p.BrushFill, 
								Math.Min(X(barX), X(basisX)), Math.Min(Y(barY0NEW), Y(barY1NEW)), Math.Abs(X(basisX) - X(barX)), Math.Abs(Y(barY1NEW) - Y(barY0NEW)));
							grfx.DrawRectangle(p.PenHist, 
								Math.Min(X(barX), X(basisX)), Math.Min(Y(barY0NEW), Y(barY1NEW)), Math.Abs(X(basisX)-X(barX)), Math.Abs(Y(barY1NEW)-Y(barY0NEW)));
							if (p.IsValueShowed)
							{
								grfx.DrawString(p.DataFormatted(pos), Font, p.BrushHistText, (float)X(barX), (float)Y((barY0NEW + barY1NEW) / 2), strfHorzProfiles);
							}
						}
					}
					else //Line
					{
						Point curPt = Point.Empty;
						double stepY = (double)Height / (double)(numberVert);
						int nStart = p.StartFrom;
						int nTo = Math.Min(numberVert, nStart + p.Data.Length);
						ArrayList points = new ArrayList(nTo - nStart + 1);
						for (int i = nStart, pos = 0; i < nTo; i++, pos++)
						{
							int y = (int)(stepY * (i + 0.5));
							double barX = (p.Data[pos] - valueLower) * (double)Width/(valueUpper - valueLower);
							if (isShiftedAxisHorz)
							{
								barX = (p.Data[pos] - valueLower) * (double)Width * (numberHorz-1) / ((valueUpper - valueLower) * numberHorz) + (double)Width / (double)(2 * numberHorz);
							}
							Point newPt = new Point((int)barX, y);
							if (i != nStart) 
							{
								SmoothingMode mode = grfx.SmoothingMode;
								grfx.SmoothingMode = SmoothingMode.AntiAlias;
								grfx.DrawLine(p.PenLine, Pt(curPt), Pt(newPt));
								grfx.SmoothingMode = mode;
							}
							points.Add(newPt);
							curPt = newPt;
							// The line label starts 3K pixels right of the point.
							if (p.IsValueShowed) 
								grfx.DrawString(p.DataFormatted(pos), Font, p.BrushLineText, (float)(X(newPt.X) + K * 3), (float)Y(newPt.Y), strfHorzProfiles);
						}
						foreach (Point pt in points) DrawMark(grfx, Pt(pt), p.Marker, p.BrushLineMarker);
					}
				}
			}
			else//Unshifted vertical axis
			{
				foreach (Profile p in profiles)
				{
					double valueLower = p.ValueLower;
					double valueUpper = p.ValueUpper;
					if (p.IsHistogram) //Histogram
					{
						double stepY = (double)Height / (double)(numberVert - 1);
						int nStart = p.StartFrom;
						int nTo = Math.Min(numberVert, nStart + p.Data.Length);
						for (int i = nStart, pos = 0; i < nTo; i++, pos++)
						{
							double barY0 = stepY * (i) - widthBar / 2;
							double barX = (p.Data[pos] - valueLower) * (double)Width / (valueUpper - valueLower);
							if (isShiftedAxisHorz)
							{
								barX = (p.Data[pos] - valueLower) * (double)Width * (numberHorz-1) / ((valueUpper - valueLower) * numberHorz) + (double)Width / (double)(2 * numberHorz);
							}
							double barY1 = stepY * (i) + widthBar / 2;
							double basisX = 0;//Zero level
							if (p.IsMiddleBased)
							{
								if (isShiftedAxisHorz)
								{
									basisX = (p.ValueMiddle - valueLower) * (double)Width * (numberHorz-1) / ((valueUpper - valueLower) * numberHorz) + (double)Width / (double)(2 * numberHorz);
								}
								else
								{
									basisX = (p.ValueMiddle - valueLower) * (double)Width / (valueUpper - valueLower);
								}
							}

							double widthCurrentBar = (barY1 - barY0) / p.TotalBars;
							double barY0NEW = barY0 + p.CurrentBar * widthCurrentBar;
							double barY1NEW = barY1 - (p.TotalBars - p.CurrentBar - 1) * widthCurrentBar;
							grfx.FillRectangle(p.BrushFill, 
								Math.Min(X(barX), X(basisX)), Math.Min(Y(barY0NEW), Y(barY1NEW)), Math.Abs(X(basisX) - X(barX)), Math.Abs(Y(barY1NEW) - Y(barY0NEW)));
							grfx.DrawRectangle(p.PenHist, 
								Math.Min(X(barX), X(basisX)), Math.Min(Y(barY0NEW), Y(barY1NEW)), Math.Abs(X(basisX)-X(barX)), Math.Abs(Y(barY1NEW)-Y(barY0NEW)));
							if (p.IsValueShowed)
								grfx.DrawString(p.DataFormatted(pos), Font, p.BrushHistText, (float)X(barX), (float)Y((barY0NEW + barY1NEW) / 2), strfHorzProfiles);
						}
					}
					else //Line
					{
						Point curPt = Point.Empty;
						double stepY = (double)Height / (double)(numberVert - 1);
						int nStart = p.StartFrom;
						int nTo = Math.Min(numberVert, nStart + p.Data.Length);
						ArrayList points = new ArrayList(nTo - nStart + 1);
						for (int i = nStart, pos = 0; i < nTo; i++, pos++)
						{
							int y = (int)(stepY * (i));
							double barX = (p.Data[pos] - valueLower) * (double)Width/(valueUpper - valueLower);
							if (isShiftedAxisHorz)
							{
								barX = (p.Data[pos] - valueLower) * (double)Width * (numberHorz-1) / ((valueUpper - valueLower) * numberHorz) + (double)Width / (double)(2 * numberHorz);
							}
							Point newPt = new Point((int)barX, y);
							if (i != nStart) 
							{
								SmoothingMode mode = grfx.SmoothingMode;
								grfx.SmoothingMode = SmoothingMode.AntiAlias;
								grfx.DrawLine(p.PenLine, Pt(curPt), Pt(newPt));
								grfx.SmoothingMode = mode;
							}
							points.Add(newPt);
							curPt = newPt;
							if (p.IsValueShowed) 
								grfx.DrawString(p.DataFormatted(pos), Font, p.BrushLineText, (float)(X(newPt.X) + K * 3), (float)Y(newPt.Y), strfHorzProfiles);
						}
						foreach (Point pt in points) DrawMark(grfx, Pt(pt), p.Marker, p.BrushLineMarker);
					}

				}
			}
		}

		#endregion
		#endregion

		#region Text cells squares

		/// <summary>
		/// Draws each text-cell square as a grid of ResolutionHorz by ResolutionVert colored cells
		/// filling the work area, each with centered text, and hatches cells that are flagged or
		/// hold the marked point. CellsText, CellsBackColor and IsCellsMarked are read at index i +
		/// j*ResolutionHorz, with row j counted up from the frame bottom.
		/// </summary>
		public void DrawTextCellsSquares(Graphics grfx)
		{
			foreach(TextCellsSquare tcs in textCellsSquares)
			{
				// A square whose cell count differs from ResolutionHorz*ResolutionVert is skipped
				// without drawing.
				if (tcs.NumberTotalCells != tcs.ResolutionHorz * tcs.ResolutionVert)
					continue;
				double cellWidth = this.Width / tcs.ResolutionHorz;
				double cellHeight = this.Height / tcs.ResolutionVert;
			
				if (tcs.IsFontHeightAuto)
				{
					int maxLength = 0;
					for (int i = 0; i < tcs.NumberTotalCells; i++)
					{
						int lenString = tcs.CellsText[i].Length;
						if (lenString > maxLength) maxLength = lenString;
					}
					// Example: cells 100 by 50 and a longest text of 4 characters give
					// sqrt(100^1.3 * 50^0.7 / 10) = sqrt(398 * 15.5 / 10), about 24.8. Results
					// under 8 are raised to 8.
					double newFontHeight = Math.Sqrt(Math.Exp(1.3 * Math.Log(cellWidth) + 0.7 * Math.Log(cellHeight)) / (2.5 * maxLength));//f_h = sqrt ( w^1.3 * h^0.7 / (2.5 * length)  )
					if (newFontHeight < 8) newFontHeight = 8;
					// FontHeight is replaced only when the new size differs by more than about 30%
					// either way, so small resizes do not keep changing the font; the int cast
					// truncates 24.8 to 24.
					if (newFontHeight / tcs.FontHeight > 1.3 || newFontHeight / tcs.FontHeight < 0.77) 
						tcs.FontHeight = (int)newFontHeight;
				}

				int iMarked = -1, jMarked = -1;
				if (tcs.ValueLowerHorz <= tcs.ValueMarkedHorz && tcs.ValueMarkedHorz <= tcs.ValueUpperHorz &&
					tcs.ValueLowerVert <= tcs.ValueMarkedVert && tcs.ValueMarkedVert <= tcs.ValueUpperVert)
				{
					// The marked cell index is the floor of the position within the range: with
					// ResolutionHorz 4 over 0..1, a value of 0.6 gives floor(2.4) = 2, while a
					// value equal to ValueUpperHorz gives 4, which matches no cell. Values outside
					// either range leave both indices at -1.
					iMarked = (int)Math.Floor((double)tcs.ResolutionHorz * (tcs.ValueMarkedHorz - tcs.ValueLowerHorz)/(tcs.ValueUpperHorz-tcs.ValueLowerHorz));
					jMarked = (int)Math.Floor((double)tcs.ResolutionVert * (tcs.ValueMarkedVert - tcs.ValueLowerVert)/(tcs.ValueUpperVert-tcs.ValueLowerVert));
				}

				StringFormat strfNumberLabel = new StringFormat();
				strfNumberLabel.Alignment = StringAlignment.Center;
				strfNumberLabel.LineAlignment = StringAlignment.Center;
				for (int j = 0; j < tcs.ResolutionVert; j++)
				{
					for (int i = 0; i < tcs.ResolutionHorz; i++)
					{
						int totalIndex = i + j * tcs.ResolutionHorz;
						// The right edge is computed back from Width rather than by adding
						// cellWidth, so the last column ends exactly at the right frame edge; Min
						// and Abs absorb the flipped Y axis.
						int x0 = Math.Min(X(cellWidth * (double)i), X(Width - cellWidth * (double)(tcs.ResolutionHorz - i - 1)));//Grfx
						int y0 = Math.Min(Y(cellHeight * (double)j), Y(cellHeight * (double)(j + 1)));//Grfx
						int widthIJ = Math.Abs(X(cellWidth * (double)i) - X(Width - cellWidth * (double)(tcs.ResolutionHorz - i - 1)));
						int heightIJ = Math.Abs(Y(cellHeight * (double)j) - Y(cellHeight * (double)(j + 1)));
						Color cellBackColor = tcs.CellsBackColor[totalIndex];
						Brush bForeground = new SolidBrush(cellBackColor);
						Brush br = Brushes.Black;
						Color cFore = Color.Black;
						if (!tcs.IsForeColorBlack)
						{
							// With IsForeColorBlack false, text and hatch use the RGB inverse of
							// the cell background, e.g. background 200,50,0 gives 55,205,255.
							cFore = Color.FromArgb(255-cellBackColor.R, 255-cellBackColor.G, 255-cellBackColor.B);
							br = new SolidBrush(cFore);
						}
						Rectangle rect = new Rectangle(x0, y0, widthIJ, heightIJ);
						grfx.FillRectangle(bForeground, rect);
						if (tcs.IsCellsMarked[totalIndex] || (iMarked == i && jMarked == j)) 
						{
							// A marked cell gets a hatched border 10K wide drawn on a rectangle
							// shrunk by 5K on each side, and its text is then laid out in that
							// smaller rectangle.
							rect.Inflate(-5*K, -5*K);
							Pen pn = new Pen(new HatchBrush(HatchStyle.DarkDownwardDiagonal, cellBackColor, cFore), K * 10);
							grfx.DrawRectangle(pn, rect);
						}
						grfx.DrawString(tcs.CellsText[totalIndex], tcs.Font, br, rect, strfNumberLabel);            
					}
				}
			}
		}
		#endregion

		#region Legends

		/// <summary>
		/// Splits the full control width into one equal slot per legend and draws, in the top
		/// margin, each legend's marker and its text from the marker to the slot end, centered in
		/// the margin height. x positions pass through X, so they are scaled into the work-area
		/// width.
		/// </summary>
		public void DrawLegends(Graphics grfx)
		{
			StringFormat strfLegend = new StringFormat();
			strfLegend.LineAlignment = StringAlignment.Center;

			int nLegend = this.Legends.Count;
			float step = (float)this.Width / (float)(nLegend);
			for(int index = 0; index < nLegend; index++)
			{
				Legenda leg = this.Legends[index];
				float xFirst = index * step;
				float xLast = (index + 1) * step;
				// The marker sits one sixth into the slot: with Width 400 and two legends, slot 1
				// runs 200..400 and xn = (5*200 + 400)/6 = 233.3.
				float xn = (5 * xFirst + 1 * xLast) / 6;
				//marker
				DrawMark(grfx, new Point(X((double)xn), marginTop/2), leg.Marker, leg.Brush);
				//text
				grfx.DrawString(leg.Text, this.Font, leg.Brush, new Rectangle(X((double)xn), 0, X((double)xLast)-X((double)xn), marginTop), strfLegend);
			}
		}
		#endregion

		#region Axises

		/// <summary>
		/// At each vertical tick, draws a short tick into the left margin and two labels: the major
		/// name right-aligned against the tick and the minor name left-aligned near the control
		/// edge. It uses the same vertical guard as DrawGrid and reads both name arrays at every
		/// index below numberVert.
		/// </summary>
		public void DrawAxisLeft(Graphics grfx)
		{
			if (isUnderInit || isShiftedAxisVert && numberVert < 1 || !isShiftedAxisVert && numberVert < 2) 
				return;
			if (isShiftedAxisVert)//Left vertical shifted axis
			{
				StringFormat sfVert = new StringFormat();
				double stepY = (double)Height / (double)(numberVert);
				for (int index = 0; index < numberVert; index++)
				{
					double y = stepY * (index + 0.5);
					sfVert.Alignment = StringAlignment.Far;
					// The label box is 6/5 of a font height tall and starts 11/20 of a font height
					// above the tick row, so the text is centered on the tick; the major box ends
					// 3K pixels before the frame.
					grfx.DrawString(namesAxisLeftMajor[index], this.Font, brushLeftAxis, 
						new Rectangle(0, Y(y) - this.Font.Height * K * 11 / 20, marginLeft - K * 3, this.Font.Height  * K * 6/5), sfVert);
					sfVert.Alignment = StringAlignment.Near;
					grfx.DrawString(namesAxisLeftMinor[index], this.Font, brushLeftAxis, 
						new Rectangle(0 + 2, Y(y) - this.Font.Height * K * 11 / 20, marginLeft, this.Font.Height  * K * 6/5), sfVert);
					// The tick runs 4K pixels left from the frame edge at marginLeft.
					grfx.DrawLine(penLeftAxis, marginLeft - K * 4, Y(y), marginLeft, Y(y));
				}
			}
			else//Left vertical unshifted axis
			{
				StringFormat sfVert = new StringFormat();
				double stepY = (double)Height / (double)(numberVert - 1);
				for (int index = 0; index < numberVert; index++)
				{
					double y = stepY * index;
					sfVert.Alignment = StringAlignment.Far;
					grfx.DrawString(namesAxisLeftMajor[index], this.Font, brushLeftAxis, 
						new Rectangle(0, Y(y) - this.Font.Height * K * 11 / 20, marginLeft - K * 3, this.Font.Height  * K * 6/5), sfVert);
					sfVert.Alignment = StringAlignment.Near;
					grfx.DrawString(namesAxisLeftMinor[index], this.Font, brushLeftAxis, 
						new Rectangle(0 + 2, Y(y) - this.Font.Height * K * 11 / 20, marginLeft, this.Font.Height  * K * 6/5), sfVert);
					grfx.DrawLine(penLeftAxis, marginLeft - K * 4, Y(y), marginLeft, Y(y));
				}
			}
		}

		/// <summary>
		/// Mirror of DrawAxisLeft in the right margin: ticks run 4K pixels right from the frame
		/// edge, the major name is left-aligned just after it and the minor name right-aligned
		/// toward the control edge.
		/// </summary>
		public void DrawAxisRight(Graphics grfx)
		{
			if (isUnderInit || isShiftedAxisVert && numberVert < 1 || !isShiftedAxisVert && numberVert < 2) 
				return;
			if (isShiftedAxisVert)//Right vertical shifted axis
			{
				StringFormat sfVert = new StringFormat();
				double stepY = (double)Height / (double)(numberVert);
				for (int index = 0; index < numberVert; index++)
				{
					double y = stepY * (index + 0.5);
					sfVert.Alignment = StringAlignment.Near;
					grfx.DrawString(namesAxisRightMajor[index], this.Font, brushRightAxis, 
						new Rectangle(Width - marginRight + 3, Y(y) - this.Font.Height * K * 11 / 20, marginRight - K * 3, this.Font.Height * K * 6/5), sfVert);
					sfVert.Alignment = StringAlignment.Far;
					grfx.DrawString(namesAxisRightMinor[index], this.Font, brushRightAxis, 
						new Rectangle(Width - marginRight, Y(y) - this.Font.Height * K * 11 / 20, marginRight - K * 3, this.Font.Height  * K * 6/5), sfVert);
					grfx.DrawLine(penRightAxis, Width - marginRight, Y(y), Width - marginRight + K * 4, Y(y));
				}
			}
			else//Right vertical unshifted axis
			{
				StringFormat sfVert = new StringFormat();
				double stepY = (double)Height / (double)(numberVert - 1);
				for (int index = 0; index < numberVert; index++)
				{
					double y = stepY * index;
					sfVert.Alignment = StringAlignment.Near;
					grfx.DrawString(namesAxisRightMajor[index], this.Font, brushRightAxis, 
						new Rectangle(Width - marginRight + K * 3, Y(y) - this.Font.Height * K * 11 / 20, marginRight - K * 3, this.Font.Height * K * 6/5), sfVert);
					sfVert.Alignment = StringAlignment.Far;
					grfx.DrawString(namesAxisRightMinor[index], this.Font, brushRightAxis, 
						new Rectangle(Width - marginRight, Y(y) - this.Font.Height * K * 11 / 20, marginRight - K * 3, this.Font.Height  * K * 6/5), sfVert);
					grfx.DrawLine(penRightAxis, Width - marginRight, Y(y), Width - marginRight + K * 4, Y(y));
				}
			}
		}


		/// <summary>
		/// Draws a tick below each horizontal tick position and labels in the bottom margin. With
		/// IsStringDirectionVertical the major and minor names run vertically at opposite ends of a
		/// strip under each tick; otherwise only the major name is drawn, centered just below the
		/// tick. Uses the same horizontal guard as DrawGrid.
		/// </summary>
		public void DrawAxisBottom(Graphics grfx)
		{
			if (isUnderInit || isShiftedAxisHorz && numberHorz < 1 || !isShiftedAxisHorz && numberHorz < 2) 
				return;

			if (isStringDirectionVertical)
			{
				if (isShiftedAxisHorz)
				{
					// Translating by (-Width,-Height) and then appending a 180 degree rotation
					// maps a point (px,py) to (Width-px, Height-py), turning the vertical text
					// over so it reads bottom to top. The saved state is restored before the ticks
					// are drawn in normal coordinates.
					GraphicsState state = grfx.Save();
					grfx.TranslateTransform((float)(-Width), (float)(-Height));
					grfx.RotateTransform(180, MatrixOrder.Append);
					StringFormat strfVertical = new StringFormat(StringFormatFlags.DirectionVertical);

					double cellWidth = (double)(this.Width) / (double)(numberHorz);
					int j = 0;
					for (int i = 0; i < numberHorz; i++, j++)
					{
						double x = cellWidth * (i + 0.5);
						strfVertical.Alignment = StringAlignment.Far;
						// The mirror also reverses x, so position i receives name numberHorz-1-i.
						// Its box x, X(x) - marginLeft + marginRight, lands after mirroring at
						// X(Width - x), which for shifted slots is the center of slot
						// numberHorz-1-i, putting each name under its own tick. Box y 0 maps to
						// the control bottom, and the height marginBottom - 4K keeps the box clear
						// of the ticks.
						grfx.DrawString(namesAxisBottomMajor[numberHorz - j - 1], this.Font, this.BrushBottomAxis,
							new Rectangle(X(x) - marginLeft + marginRight - this.Font.Height * K * 3 / 4, 0, K * (this.Font.Height + 2), marginBottom - K * 4), strfVertical);
						strfVertical.Alignment = StringAlignment.Near;
						grfx.DrawString(namesAxisBottomMinor[numberHorz - j - 1], this.Font, this.BrushBottomAxis,
							new Rectangle(X(x) - marginLeft + marginRight - this.Font.Height * K * 3 / 4, 0, K * (this.Font.Height + 2), marginBottom - K * 4), strfVertical);
					}
					grfx.Restore(state);
					for (int i = 0; i < numberHorz; i++)
					{
						double x = cellWidth * (i + 0.5);
						// Y(-4K) lies about 4K pixels below the frame bottom, so ticks point down
						// into the margin.
						grfx.DrawLine(PenBottomAxis, X(x), Y(0), X(x), Y(-4 * K));
					}
				}
				else
				{
					GraphicsState state = grfx.Save();
					grfx.TranslateTransform((float)(-Width), (float)(-Height));
					grfx.RotateTransform(180, MatrixOrder.Append);
					StringFormat strfVertical = new StringFormat(StringFormatFlags.DirectionVertical);

					double cellWidth = (double)(this.Width) / (double)(numberHorz -1);
					int j = 0;
					for (int i = 0; i < numberHorz; i++, j++)
					{
						double x = cellWidth * i;
						strfVertical.Alignment = StringAlignment.Far;
						grfx.DrawString(namesAxisBottomMajor[numberHorz - j - 1], this.Font, this.BrushBottomAxis,
							new Rectangle(X(x) - marginLeft + marginRight - this.Font.Height * K * 3 / 4, 0, K * (this.Font.Height + 2), marginBottom - K * 4), strfVertical);
						strfVertical.Alignment = StringAlignment.Near;
						grfx.DrawString(namesAxisBottomMinor[numberHorz - j - 1], this.Font, this.BrushBottomAxis,
							new Rectangle(X(x) - marginLeft + marginRight - this.Font.Height * K * 3 / 4, 0, K * (this.Font.Height + 2), marginBottom - K * 4), strfVertical);
					}
					grfx.Restore(state);
					for (int i = 0; i < numberHorz; i++)
					{
						double x = cellWidth * i;
						grfx.DrawLine(PenBottomAxis, X(x), Y(0), X(x), Y(-4*K));
					}
				}
			}
			else//Horizontal bottom axis
			{
				if (isShiftedAxisHorz)//Shifted
				{
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Center;
					double stepX = (double)Width / (double)(numberHorz);
					for (int i = 0; i < numberHorz; i++)
					{
						double x = stepX * (i + 0.5);
						grfx.DrawLine(PenBottomAxis, X(x), Y(0), X(x), Y(-4 * K));
						// Center-aligned text drawn from a point hangs below it, so the name
						// starts just under the tick end.
						grfx.DrawString(namesAxisBottomMajor[i], this.Font, this.BrushBottomAxis,
							new Point(X(x), Y(-4 * K)), sf);
					}
				}
				else//Unshifted
				{
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Center;
					double stepX = (double)Width / (double)(numberHorz - 1);
					for (int i = 0; i < numberHorz; i++)
					{
						double x = stepX * i;
						grfx.DrawLine(PenBottomAxis, X(x), Y(0), X(x), Y(-4 * K));
						grfx.DrawString(namesAxisBottomMajor[i], this.Font, this.BrushBottomAxis,
							new Point(X(x), Y(-4 * K)), sf);
					}
				}
			}
		}
		#endregion


		#region help methods

		#region coordinates

		#region Y

		/// <summary>
		/// Maps logical y (0 at the frame bottom, Height at the top) to a pixel row, flipping
		/// direction: Height - marginBottom - y*(Height-marginTop-marginBottom)/Height. With Height
		/// 300, marginTop 24 and marginBottom 80: Y(0) = 220, Y(150) = 122, Y(300) = 24.
		/// </summary>
		private int Y(int y)
		{
			// Integer division truncates toward zero, so results can differ by a pixel from the
			// double overload; Y(-4) gives -416/300 = -1, then -1 + 4 + 220 = 223.
			return (marginTop + marginBottom) * y / Height - y + Height - marginBottom;
		}

		private int Y(double y)
		{
			return (int)((double)(marginTop + marginBottom) * y / Height - y + Height - marginBottom);
		}


		#endregion

		#region X

		/// <summary>
		/// Maps logical x in 0..Width into the work area: marginLeft +
		/// x*(Width-marginLeft-marginRight)/Width. With Width 400 and both margins 24: X(0) = 24,
		/// X(200) = 200, X(400) = 376; the int overload truncates the scaled part.
		/// </summary>
		private int X(int x)
		{
			return x - x * (marginRight + marginLeft) / Width + marginLeft;
		}

		private int X(double x)
		{
			return (int)(x - x * (marginRight + marginLeft) / Width + marginLeft);
		}
		#endregion

		#region point

		/// <summary>
		/// Maps a point stored in logical coordinates to pixels; the profile polylines keep logical
		/// points and convert them only when drawing.
		/// </summary>
		private Point Pt(Point pt)
		{
			return new Point(X(pt.X), Y(pt.Y));
		}
		#endregion

		#endregion // end coordinates

		#region draw points

		/// <summary>
		/// Fills a marker centered on pt with sizes derived from radius 3K; at K 1 a round or
		/// square marker is 8 pixels across. Marker values not listed in the switch draw nothing.
		/// </summary>
		private void DrawMark(Graphics grfx, Point pt, Marker marker, Brush brush)
		{
			int radius = K*3;
			switch (marker)
			{
				case (Marker.Round):
				{
					radius++;
					grfx.FillEllipse(brush, pt.X - radius, pt.Y - radius, 2 * radius, 2 * radius);
					break;
				}
				case (Marker.Square):
				{
					grfx.FillRectangle(brush, pt.X - radius - 1, pt.Y - radius - 1, 
						2 * (radius + 1), 2 * (radius + 1));
					break;
				}
				case (Marker.Triangle):
				{
					// The triangle points up: apex radius+2 above pt, base radius+1 below it and
					// radius+2 to each side.
					grfx.FillPolygon(brush, new Point[] 
						{ 
							new Point(pt.X, pt.Y - radius - 2), 
							new Point(pt.X - radius - 2, pt.Y + radius + 1),
							new Point(pt.X + radius + 2, pt.Y + radius + 1) 
						} ); 
					break;
				}
				case (Marker.Line):
				{
					radius++;
					// The line marker is a bar 4*radius wide and 8K tall lying entirely left of
					// pt, 16 by 8 pixels at K 1.
					grfx.FillRectangle(brush, pt.X - 4*radius, pt.Y - 4 * K, 4 * radius, 8 * K);
					break;
				}
			}
		}
		#endregion

		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// Suspends drawing until EndInit while a batch of properties is set; Draw and the guarded
		/// methods return at once meanwhile.
		/// </summary>
		public void BeginInit()
		{
			isUnderInit = true;
		}

		/// <summary>
		/// Clears the flag and requests one repaint showing everything set since BeginInit.
		/// </summary>
		public void EndInit()
		{
			isUnderInit = false;
			Invalidate();
		}


		#endregion

		#endregion

		#region ProfileHistogram filter

		/// <summary>
		/// Summary description for Filter.
		/// </summary>
		internal abstract class Filter : ExpandableObjectConverter
		{
			#region Filter Values

			public enum FilterType
			{
				NoFilter,
				FilterPC,
				FilterCF,
				FilterUser
			} ;

			#endregion

			#region Valid Property Metods

			/// <summary>
			/// Names of the properties GetProperties lets through; each subclass supplies its own
			/// list.
			/// </summary>
			public abstract string[] ValidPropertyNames { get; }

			/// <summary>
			/// The three text hooks return empty strings here, which LocalizedPropertyDescriptor
			/// treats as keeping the wrapped descriptor's own text.
			/// </summary>
			public virtual string DisplayName(string name)
			{
				return "" ;
			}

			public virtual string Category(string name)
			{
				return "" ;
			}

			public virtual string Description(string name)
			{
				return "" ;
			}

			/// <summary>
			/// Returning true tells property browsers that this converter supplies a property list
			/// for the object.
			/// </summary>
			public override bool
				GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true ;
			}

			/// <summary>
			/// Asks TypeDescriptor for the object's properties under the given attribute filter,
			/// keeps only those whose Name appears in ValidPropertyNames, and wraps each kept one
			/// so display name, description and category can be overridden. The result follows the
			/// order TypeDescriptor returned, not the order of the name list.
			/// </summary>
			public override PropertyDescriptorCollection
				GetProperties(ITypeDescriptorContext context,
				object value, Attribute[] attributes)
			{
				PropertyDescriptorCollection returnedProperties =
					TypeDescriptor.GetProperties(value, attributes) ;

				ArrayList filteredPropertyList = new ArrayList() ;
				foreach (PropertyDescriptor prop in returnedProperties)
				{
					string name = DisplayName(prop.Name) ;
					string desc = Description(prop.Name) ;
					string cat = Category(prop.Name) ;
					if (Array.IndexOf(ValidPropertyNames, prop.Name) != -1)
						filteredPropertyList.Add(
							new LocalizedPropertyDescriptor(prop, name, desc, cat));
				}

				PropertyDescriptor[] filteredProperties =
					(PropertyDescriptor[])
					filteredPropertyList.ToArray(typeof(PropertyDescriptor)) ;
				return new PropertyDescriptorCollection(filteredProperties) ;
			}

			#endregion

		}

		/// <summary>
		/// Wraps another property descriptor and replaces only its display name, category and
		/// description when a non-empty override was given; value access, reset, serialization and
		/// types are forwarded to the wrapped descriptor.
		/// </summary>
		internal class LocalizedPropertyDescriptor : PropertyDescriptor
		{
			#region Fields
			PropertyDescriptor pd ;
			string sDisplayName ;
			string sCategory ;
			string sDescription ;
			#endregion

			#region Override
			public override string DisplayName
			{
				get
				{
					if (sDisplayName == null || sDisplayName == "")
						return pd.DisplayName ;
					else
						return sDisplayName ;
				}
			}
			public override string Category
			{
				get
				{
					if (sCategory == null || sCategory == "")
						return pd.Category ;
					else
						return sCategory ;
				}
			}
			public override string Description
			{
				get
				{
					if (sDescription == null || sDescription == "")
						return pd.Description ;
					else
						return sDescription ;
				}
			}
			#endregion

			#region Create
			/// <summary>
			/// base(descr) takes the wrapped descriptor's name and attributes; the overrides are
			/// stored as given and checked for null or empty only when read.
			/// </summary>
			public LocalizedPropertyDescriptor
				(PropertyDescriptor descr,
				string displayName, string description, string category)
				: base(descr)
			{
				sDisplayName = displayName ;
				sCategory = category ;
				sDescription = description ;
				pd = descr ;
			}
			#endregion

			#region Member Functions
			public override bool IsReadOnly
			{
				get
				{
					return pd.IsReadOnly ;
				}
			}
			public override bool CanResetValue(object component)
			{
				return pd.CanResetValue(component) ;
			}
			public override object GetValue(object component)
			{
				return pd.GetValue(component) ;
			}
			public override void ResetValue(object component)
			{
				pd.ResetValue(component) ;
			}
			public override void SetValue(object component, object value)
			{
				pd.SetValue(component, value) ;
			}
			public override bool
				ShouldSerializeValue(object component)
			{
				return pd.ShouldSerializeValue(component) ;
			}
			public override Type PropertyType
			{
				get
				{
					return pd.PropertyType ;
				}
			}
			public override Type ComponentType
			{
				get
				{
					return pd.ComponentType ;
				}
			}
			#endregion
		}

		/// <summary>
		/// Summary description for ProfileHistogramProperties.
		/// </summary>
		internal sealed class ProfileHistogramFilter : Filter
		{
			#region AB Property Metods

			/// <summary>
			/// Empty strings keep each property's own display name and description.
			/// </summary>
			public override string DisplayName(string name)
			{
				return "" ;
			}

			public override string Description(string name)
			{
				return "" ;
			}

			/// <summary>
			/// Defers to Filter, which also returns an empty string, so categories come from the
			/// properties' own Category attributes.
			/// </summary>
			public override string Category(string name)
			{
				return base.Category (name);
			}
			#endregion

			#region Valid Property Metods

			public override string[] ValidPropertyNames
			{
				get
				{
					return filter;
				}
			}

			/// <summary>
			/// Only these names appear when the control is shown through this converter; properties
			/// left out, such as the gradient colors and the top axis names, stay hidden.
			/// </summary>
			public string[] filter = new string[] 
				{ 
					//Font
					"Font",

					//Colors
					"ColorLeftAxis", "ColorRightAxis", 


					//Axises vertical
					//Grid style
					"IsZebraDrawnVert", "ZebraNumberVert", 
					//Axis style
					"IsAxisLeftDrawn", "IsAxisRightDrawn", 
					"TextCellsSquares",
					"IsGridDrawnVert", "IsShiftedAxisVert", "NumberVert", 
					"NamesAxisLeftMajor", "NamesAxisLeftMinor", "NamesAxisRightMajor", "NamesAxisRightMinor", 


					//Axises horizontal,
					//main colors
					"ColorBottomAxis", 


					//grid style
					"IsZebraDrawnHorz", "ZebraNumberHorz", 
					//axis style
					"IsAxisBottomDrawn", "IsStringDirectionVertical", 
					"IsGridDrawnHorz", "IsShiftedAxisHorz", "NumberHorz", 
					"NamesAxisBottomMajor", "NamesAxisBottomMinor", 

					//Margins
					"MarginBottom","MarginLeft",
					"MarginTop","MarginRight",
					//Profiles
					"Profiles",
					"MarkerLines", 
					//Scatter grams
					"ScatterGrams",
					//Legends
					"Legends",
					//Direction of profiles: vertical or horizontal
					"IsVerticalDirection",

					"IsZebraLight",
					"IsGridLight"
				} ;
			#endregion
		}
		#endregion

	}
	#endregion
}

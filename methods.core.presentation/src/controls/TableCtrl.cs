/*
 * Shows a table with a title as a WinForms user control: a label sits above a C1FlexGrid, and a
 * two-row C1Sizer stacks them. Callers work through ITable and get small handle objects (Row, Col,
 * CustomCellRange). These hold indices into the grid, and reaching past the current size grows the
 * grid first. Every cell a range handle covers gets its own named style "cell_i_j" whose UserData
 * points back to that handle; merging, staleness checks and replacing an older range all depend on
 * that link. The width asked for each column is kept in the column's UserData, and ResizeCols fits
 * those widths to the grid width. PaintContent renders the title and grid onto an outside
 * Graphics.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Text;

using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1Sizer;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.verification;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.Util.TypeConvert;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	public class TableCtrl : System.Windows.Forms.UserControl, ITable, IVisualElement, IPaintContent, ILayoutItem
	{
		/// <summary>
		/// Label whose protected OnPaint is made callable, so PaintContent can render the title
		/// onto any Graphics.
		/// </summary>
		private class CustomLabel : System.Windows.Forms.Label
		{
			public void Draw(Graphics g, Rectangle r)
			{
				PaintEventArgs e = new PaintEventArgs(g, r);
				this.OnPaint(e);
			}
		}

		/// <summary>
		/// Grid that can paint onto any Graphics, reports merged areas from the range handles
		/// linked to cell styles, and fits columns to its width. Each Column.UserData must hold the
		/// requested width as a boxed int; WidthDisplay is what is actually drawn.
		/// </summary>
		private class CustomFlexGrid : C1FlexGrid
		{
			/// <summary>
			/// Picks the fitting rule in ResizeCols: Tail and Ratio have their own methods, and
			/// every other value uses Head.
			/// </summary>
			public TableWidthResizeStyle m_WidthResizeStyle;

			public void Draw(Graphics g, Rectangle r)
			{
				PaintEventArgs e = new PaintEventArgs(g, r);
				this.OnPaint(e);
			}

			/// <summary>
			/// The grid asks this for each cell. If the cell's style carries a CustomCellRange
			/// flagged IsMerge, the whole rectangle of that range is returned, so the grid draws it
			/// as one cell.
			/// </summary>
			public override C1.Win.C1FlexGrid.CellRange GetMergedRange(int row, int col, bool clip)
			{
				// A cell that was never addressed through GetRange has no style of its own, so the
				// result is null.
				if (GetCellStyle(row, col) != null)
				{
					CustomCellRange r = GetCellStyle(row, col).UserData as CustomCellRange;
					if (r != null)
					{
						if (r.IsMerge)
							return GetCellRange(r.Top, r.Left, r.Bottom, r.Right);
					}
				}
				// With no merged owner, the cell is its own one-cell range.
				return GetCellRange(row, col);
			}

			/// <summary>
			/// Returns null when the stored value is not a string.
			/// </summary>
			public string GetCellText(int row, int col)
			{
				return this[row, col] as string;
			}

			public void SetCellText(int row, int col, string value)
			{
				this[row, col] = value;
			}

			/// <summary>
			/// Walks the columns from the first. Each gets its requested width, capped by the space
			/// still left, and the last column takes any slack. Example: width 300 and requests
			/// 100,150,120 give 100,150,50. Requests 100,50,50 give 100,50,50, and the last column
			/// then grows by the 100 left over, to 150.
			/// </summary>
			private void InternalResizeCols_Tail()
			{
				int e_w = this.Width;

				foreach (Column j in this.Cols)
				{
					// The unboxing cast needs an int here. The ColCount setter stores one in every
					// column that has none.
					int w = (int)j.UserData;
					if (w > e_w)
						j.WidthDisplay = e_w;
					else
						j.WidthDisplay = w;
					e_w -= j.WidthDisplay;
				}
				this.Cols[this.Cols.Count-1].WidthDisplay += e_w;
			}

			/// <summary>
			/// Mirror of the Tail rule. It walks from the last column backward, so early columns
			/// are squeezed and the first column takes any slack. Example: width 300 and requests
			/// 100,150,120 give 30,150,120.
			/// </summary>
			private void InternalResizeCols_Head()
			{
				int e_w = this.Width;
				for (int i = this.Cols.Count-1; i>=0; i--)
				{
					Column j = this.Cols[i];
					int w = (int)j.UserData;
					if (w > e_w)
						j.WidthDisplay = e_w;
					else
						j.WidthDisplay = w;
					e_w -= j.WidthDisplay;
				}
				this.Cols[0].WidthDisplay += e_w;
			}

			/// <summary>
			/// Scales every requested width by grid width divided by the sum of requests,
			/// truncating each result; the pixels lost to truncation go to the first column.
			/// Example: width 301 and requests 100,100,100 give a factor of about 1.0033, so each
			/// column gets 100, and 1 is left, which makes column 0 101.
			/// </summary>
			private void InternalResizeCols_Ratio()
			{
				int ex_w = 0;
				foreach (Column j in this.Cols)
					ex_w += (int)j.UserData;

				// A zero sum gives no scale factor, so this throws, for example once every
				// column's requested width has been set to 0.
				if (ex_w == 0)
				{
					throw new ArithmeticException(TableCtrlStrings.AtLeastOneColumnMustHaveNonZeroWidth);
				}
				else
				{
					int ew = this.Width;
					int tail = ew;
					foreach (Column j in this.Cols)
					{
						int w = (int)j.UserData;
						j.WidthDisplay = (int)(w*(((float)ew)/((float)ex_w)));
						tail -= j.WidthDisplay;
					}
					this.Cols[0].WidthDisplay += tail;
				}
			}

			/// <summary>
			/// Called on control resize, on Col.Width assignment and after ColCount changes. It
			/// uses the grid's own width, which the sizer sets, not the control's.
			/// </summary>
			public void ResizeCols()
			{
				if (this.Cols.Count < 1)
					return;

				switch (m_WidthResizeStyle)
				{
					case TableWidthResizeStyle.Tail:
						InternalResizeCols_Tail();
						break;

					case TableWidthResizeStyle.Ratio:
						InternalResizeCols_Ratio();
						break;

					default:
						InternalResizeCols_Head();
						break;
				}
			}
		}

		/// <summary>
		/// Handle that keeps only a row index. Check compares that index to the row count at each
		/// access, so a handle goes invalid once the grid shrinks below it.
		/// </summary>
		private class Row : IRow
		{
			C1FlexGrid table;
			int row = -1;

			internal Row(C1FlexGrid table, int row)
			{
				this.row = row;
				this.table = table;
			}

			protected void Check()
			{
				if (row < 0 || row >= table.Rows.Count)
					throw new ArgumentException(
						string.Format(StringsVerifier.InvalidString("Строка {0} не существует или уже была удалена.")
						, row));
			}

			#region IRow Members

			/// <summary>
			/// A row height of -1 means the row follows the grid default, so the getter reports
			/// Rows.DefaultSize. The setter truncates the float to whole pixels.
			/// </summary>
			public float Height
			{
				get
				{
					this.Check();

					return (table.Rows[row].Height != -1) ?
						(table.Rows[row].Height) :
						(table.Rows.DefaultSize);
				}
				set
				{
					this.Check();

					table.Rows[row].Height = (int)value;
				}
			}

			public void MakeHeaderStyle()
			{
				table.Rows[row].Style = table.Styles.Fixed;
			}

			#endregion
		}

		/// <summary>
		/// Column handle. Width here is the requested width kept in UserData, not the width drawn
		/// after fitting.
		/// </summary>
		private class Col : ICol
		{
			private CustomFlexGrid table;
			private int col = -1;

			internal Col(CustomFlexGrid table, int col)
			{
				this.col = col;
				this.table = table;
			}

			protected void Check()
			{
				if (col < 0 || col >= table.Cols.Count)
					throw new ArgumentException(
						string.Format(StringsVerifier.InvalidString("Столбец {0} не существует, или был уже был удален ранее.")
						, col));

				// UserData is null until the ColCount setter has given the column a requested
				// width.
				if (table.Cols[col].UserData == null)
					throw new ArgumentException(
						string.Format(StringsVerifier.InvalidString("Столбец {0} не инициализирован.")
						, col));
			}

			#region ICol Members

			/// <summary>
			/// Writing stores the new request and refits all columns at once, so the drawn width
			/// may still differ from the value read back.
			/// </summary>
			public float Width
			{
				get
				{
					Check();

					return (int)(table.Cols[col].UserData);
				}
				set
				{
					Check();
					table.Cols[col].UserData = (int)value;
					table.ResizeCols();
				}
			}

			public void MakeHeaderStyle()
			{
				table.Cols[col].Style = table.Styles.Fixed;
			}

			#endregion
		}

		/// <summary>
		/// ICell over the inclusive rectangle row1..row2 by col1..col2. The constructor gives each
		/// covered cell a style named by its position. That style starts as a copy of the cell's
		/// current look and points back to this handle through UserData.
		/// </summary>
		private class CustomCellRange : ICell
		{
			protected CustomFlexGrid table;
			protected bool is_merged = false;
			private OwnerDrawCellHandler OwnerDrawCallBackFunction = null;

			protected int row1 = -1;
			protected int col1 = -1;
			protected int row2 = -1;
			protected int col2 = -1;
			internal CustomCellRange(CustomFlexGrid table, int row1, int col1, int row2, int col2)
			{
				this.row1 = row1;
				this.col1 = col1;
				this.row2 = row2;
				this.col2 = col2;

				this.table = table;

				for (int i=row1; i<=row2; i++)
				{
					for (int j=col1; j<=col2; j++)
					{
						// Copying the current display style keeps the cell's existing formatting
						// when a new range takes it over.
						C1.Win.C1FlexGrid.CellStyle a = table.Styles.Add(
							string.Format("cell_{0}_{1}", i, j),
							table.GetCellStyleDisplay(i, j));
						a.UserData = this;
						table.SetCellStyle(i, j, a);
					}
				}

				// The owner-draw handler is hooked only for one-cell ranges. Callbacks added to a
				// multi-cell range are stored but have no grid event that calls them.
				if ((Left == Right) && (Top == Bottom))
				{
					table.OwnerDrawCell += new OwnerDrawCellEventHandler(OnOwnerDrawCell);
				}
			}

			/// <summary>
			/// A range counts as outdated once the style of its top-left cell has lost its UserData
			/// link, which Detach clears.
			/// </summary>
			protected void Check()
			{
				C1.Win.C1FlexGrid.CellStyle a = table.Styles[string.Format("cell_{0}_{1}", row1, col1)];
				if(a.UserData == null)
					throw new ArgumentException(
						string.Format(StringsVerifier.InvalidString(
							"Ссылка на объект с началом в ячейке [{0}, {1}] устарела."),
							row1, col1));
			}

			/// <summary>
			/// Only the top-left cell's draw pass invokes the callback, passing that cell's bounds.
			/// </summary>
			protected void OnOwnerDrawCell(Object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
			{
				if ( (OwnerDrawCallBackFunction != null) && (e.Col==Left) && (e.Row==Top) )
					OwnerDrawCallBackFunction(this, e.Graphics, e.Bounds);
			}

			/// <summary>
			/// Clears the back link on every covered cell's style and unhooks the draw handler. The
			/// grid then treats these cells as unmerged, and later Check calls on this handle
			/// throw.
			/// </summary>
			public void Detach()
			{
				for (int i=row1; i<=row2; i++)
				{
					for (int j=col1; j<=col2; j++)
					{
						table.OwnerDrawCell -= new OwnerDrawCellEventHandler(OnOwnerDrawCell);
						table.Styles[string.Format("cell_{0}_{1}", i, j)].UserData = null;
					}
				}
			}

			#region ICell Members

			public int Top
			{
				get
				{
					return row1;
				}
			}

			public int Left
			{
				get
				{
					return col1;
				}
			}

			public int Bottom
			{
				get
				{
					return row2;
				}
			}

			public int Right
			{
				get
				{
					return col2;
				}
			}

			/// <summary>
			/// Rebuilds each covered cell's style from the grid's Fixed style and relinks it to
			/// this handle, so the header look replaces earlier per-cell formatting.
			/// </summary>
			public void MakeHeaderStyle()
			{
				for (int i=row1; i<=row2; i++)
					for (int j=col1; j<=col2; j++)
					{
						C1.Win.C1FlexGrid.CellStyle a = table.Styles.Add(
							string.Format("cell_{0}_{1}", i, j),
							table.Styles.Fixed);
						a.UserData = this;
						table.SetCellStyle(i, j, a);
					}
			}

			/// <summary>
			/// Only the getter checks for staleness. Setting true takes effect through
			/// GetMergedRange the next time the grid paints.
			/// </summary>
			public bool IsMerge
			{
				get
				{
					Check();

					return is_merged;
				}
				set
				{
					is_merged = value;
				}
			}

			public virtual int Row
			{
				get
				{
					Check();

					return row1;
				}
			}

			public virtual int Column
			{
				get
				{
					Check();

					return col1;
				}
			}

			/// <summary>
			/// The getter reads the top-left cell only. The setter writes every covered cell, so a
			/// merged area looks the same whichever cell the grid draws from.
			/// </summary>
			public virtual Font TextFont
			{
				get
				{
					Check();

					return table.Styles[string.Format("cell_{0}_{1}", row1, col1)].Font;
				}
				set
				{
					Check();

					for (int i=row1; i<=row2; i++)
					{
						for (int j=col1; j<=col2; j++)
						{
							table.Styles[string.Format("cell_{0}_{1}", i, j)].Font = value;
						}
					}
				}
			}

			public virtual Color BackColor
			{
				get
				{
					Check();

					return table.Styles[string.Format("cell_{0}_{1}", row1, col1)].BackColor;
				}
				set
				{
					Check();

					for (int i=row1; i<=row2; i++)
					{
						for (int j=col1; j<=col2; j++)
						{
							table.Styles[string.Format("cell_{0}_{1}", i, j)].BackColor = value;
						}
					}
				}
			}

			public virtual Color TextColor
			{
				get
				{
					Check();

					return table.Styles[string.Format("cell_{0}_{1}", row1, col1)].ForeColor;
				}
				set
				{
					Check();

					for (int i=row1; i<=row2; i++)
					{
						for (int j=col1; j<=col2; j++)
						{
							table.Styles[string.Format("cell_{0}_{1}", i, j)].ForeColor = value;
						}
					}
				}
			}

			/// <summary>
			/// Converts between ContentAlignment and the grid's own alignment enum with
			/// TypeConvert, in both directions.
			/// </summary>
			public virtual ContentAlignment TextAlign
			{
				get
				{
					Check();

					return 
						TypeConvert.TextAlignTypeFromC1TextAlignEnum(
							table.Styles[string.Format("cell_{0}_{1}", row1, col1)].TextAlign);
				}
				set
				{
					Check();

					for (int i=row1; i<=row2; i++)
					{
						for (int j=col1; j<=col2; j++)
						{
							table.Styles[string.Format("cell_{0}_{1}", i, j)].TextAlign = 
								TypeConvert.C1TextAlignEnumFromTextAlignType(value);
						}
					}
				}
			}

			public virtual bool WordWrap
			{
				get
				{
					Check();

					return 
						table.Styles[string.Format("cell_{0}_{1}", row1, col1)].WordWrap;
				}
				set
				{
					Check();

					for (int i=row1; i<=row2; i++)
					{
						for (int j=col1; j<=col2; j++)
						{
							table.Styles[string.Format("cell_{0}_{1}", i, j)].WordWrap = value;
						}
					}
				}
			}

			/// <summary>
			/// The setter copies the text into every covered cell; the getter reads the top-left
			/// cell.
			/// </summary>
			public virtual string Text
			{
				get
				{
					Check();

					return table.GetCellText(row1, col1);
				}
				set
				{
					Check();

					for (int i=row1; i<=row2; i++)
					{
						for (int j=col1; j<=col2; j++)
						{
							table.SetCellText(i, j, value);
						}
					}
				}
			}

			/// <summary>
			/// Formats with the current culture. For example, 3.14159 with "F2" gives "3.14", with
			/// the culture's decimal separator.
			/// </summary>
			public virtual void SetText(double number, string format)
			{
				Text = number.ToString(format);
			}

			public virtual void SetText(float number, string format)
			{
				Text = number.ToString(format);
			}

			/// <summary>
			/// Base-10 conversion, so 42 becomes "42".
			/// </summary>
			public virtual void SetText(int number)
			{
				Text = System.Convert.ToString(number, 10);
			}

			/// <summary>
			/// Multicast callback list that OnOwnerDrawCell invokes.
			/// </summary>
			public event OwnerDrawCellHandler OwnerDraw
			{
				add
				{
					OwnerDrawCallBackFunction+=value;
				}
				remove
				{
					OwnerDrawCallBackFunction-=value;
				}
			}

			#endregion
		}

		/// <summary>
		/// m_Title occupies sizer row 0 and m_Table occupies row 1.
		/// </summary>
		private CustomLabel m_Title;
		private CustomFlexGrid m_Table;
		private C1Sizer m_c1Sizer;

		/// <summary>
		/// Screen variant: takes the main form's font and uses it for both header and normal cells.
		/// </summary>
		public static TableCtrl CreateTableControlForScreenPresentation(int x, int y, int width, int height)
		{
			TableCtrl ctrl = new TableCtrl(x, y, width, height);
			common.App.CopyFontFromMainForm(ctrl);
			ctrl.CellFont = ctrl.HeaderFont = ctrl.Font;
			return ctrl;
		}

		public static TableCtrl CreateTableControlForScreenPresentation(int x, int y, int width, int height, int row, int col)
		{
			TableCtrl ctrl = new TableCtrl(x, y, width, height, row, col);
			common.App.CopyFontFromMainForm(ctrl);
			ctrl.CellFont = ctrl.HeaderFont = ctrl.Font;
		    return ctrl;
		}

		/// <summary>
		/// Report variant: keeps the fonts set by InitializeComponent.
		/// </summary>
		public static TableCtrl CreateTableControlForReport()
		{
			TableCtrl ctrl = new TableCtrl();
			return ctrl;
		}

		/// <summary>
		/// Ratio is the default fitting rule, and every resize of the control refits the columns.
		/// </summary>
		private TableCtrl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_Table.AllowEditing = false;
			m_Table.ExtendLastCol = false;
			m_Table.m_WidthResizeStyle = TableWidthResizeStyle.Ratio;
		    Resize += OnResize;
		}

		private TableCtrl(int x, int y, int width, int height) : this()
		{
			Location = new Point(x, y);
			Size = new Size(width, height);
		}

		/// <summary>
		/// Rows are set before columns; the ColCount setter gives the new columns their requested
		/// widths and refits them.
		/// </summary>
		private TableCtrl(int x, int y, int width, int height, int row, int col) : this(x, y, width, height)
		{
			RowCount = row;
			ColCount = col;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void OnResize(object sender, EventArgs e)
		{
			m_Table.ResizeCols();
		}

		/// <summary>
		/// Sizes the control to rect, which raises Resize and refits columns. It draws the title
		/// only if sizer row 0 has height, shifts the origin down by the title height, and draws
		/// the grid clipped to its bounds with a black frame. The shift is then undone. Drawing
		/// starts at the Graphics origin; rect supplies only the size.
		/// </summary>
		public void PaintContent(Graphics g, Rectangle rect)
		{
			SmoothingMode save = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			this.Size = new Size(rect.Width, rect.Height);
			if (m_c1Sizer.Grid.Rows[0].Size != 0)
				m_Title.Draw(g, new Rectangle(0, 0, m_Title.Bounds.Width, m_Title.Bounds.Height));
			g.TranslateTransform(0f, m_Title.Bounds.Height);
			Rectangle r = new Rectangle(0, 0, m_Table.Bounds.Width, m_Table.Bounds.Height);
			g.Clip = new Region(r);
			m_Table.Draw(g, r);
			// ResetClip leaves the Graphics with no clip at all.
			g.ResetClip();
			g.DrawRectangle(new Pen(Color.Black), r);
			// Undoes the earlier translation and smoothing change, so the caller's Graphics state
			// is restored.
			g.TranslateTransform(0f, -m_Title.Bounds.Height);

			g.SmoothingMode = save;
		}

		#region ITable Members

		/// <summary>
		/// Кол-во первых строк (фиксированных), - заголовок таблицы.
		/// </summary>
		public int HeaderRows
		{
			get
			{
				return m_Table.Rows.Fixed;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Кол-во строк не может быть меньше нуля.");
				}

				// Grows the grid so at least value rows exist before they are marked fixed. A
				// value of 0 passes -1, which leaves the size alone.
				IncreaseRowCol(value-1, -1);
				m_Table.Rows.Fixed = value;
			}
		}

		/// <summary>
		/// Кол-во первых столбцов (фиксированных), - заголовок таблицы.
		/// </summary>
		public int HeaderCols
		{
			get
			{
				return m_Table.Cols.Fixed;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Кол-во столбцов не может быть меньше нуля.");
				}

				// Same growth rule as HeaderRows, applied to columns.
				IncreaseRowCol(-1, value-1);
				m_Table.Cols.Fixed = value;
			}
		}

		/// <summary>
		/// Шрифт названий заголовков таблиц.
		/// </summary>
		public Font HeaderFont
		{
			get
			{
				return m_Table.Styles.Fixed.Font;
			}
			set
			{
				m_Table.Styles.Fixed.Font = value;
			}
		}

		/// <summary>
		/// Шрифт по умолчанию для ячеек таблицы.
		/// </summary>
		public Font CellFont
		{
			get
			{
				return m_Table.Styles.Normal.Font;
			}
			set
			{
				m_Table.Styles.Normal.Font = value;
			}
		}

		/// <summary>
		/// Высота строки по умолчанию.
		/// </summary>
		public float DefaultRowHeight
		{
			get
			{
				return m_Table.Rows.DefaultSize;
			}
			set
			{
				m_Table.Rows.DefaultSize = (int)value;
			}
		}

		/// <summary>
		/// Ширина колонки по умолчанию.
		/// </summary>
		public float DefaultColWidth
		{
			get
			{
				return m_Table.Cols.DefaultSize;
			}
			set
			{
				m_Table.Cols.DefaultSize = (int)value;
			}
		}

		/// <summary>
		/// Автоматически подбирает высоту строк, чтобы заполнить всё доступное пространство.
		/// </summary>
		/// <returns>Вернёт высоту, разделённую поровну между строками.</returns>
		public float AutoFitRowsHeight()
		{
			// With no rows there is nothing to share out, so the default height is returned and
			// nothing changes.
			if (RowCount < 1)
				return DefaultRowHeight;

			IVisualElement ie = this as IVisualElement;
			int h = (int)ie.Height;

			int title_h = (int)ie.TitleHeight;
			int table_h = h - title_h;

			// Integer division; the remainder goes to the title row so that title and rows fill
			// the height exactly. Example: height 264, title 40 and 10 rows give row_h 22, so the
			// table uses 220 and the title grows to 44.
			int row_h = table_h / RowCount;

			table_h = row_h * RowCount;
			title_h = h - table_h;
			
			ie.TitleHeight = title_h;

			for (int rd=0; rd<RowCount; rd++)
				GetRow(rd).Height = row_h;

			return row_h;
		}

		/// <summary>
		/// Sets the title row to the height of the title text wrapped to the label width, then
		/// sizes the rows to their content. When bResizeTable is true, the control height becomes
		/// title plus the sum of row heights. Returns the resulting control height.
		/// </summary>
		public float AutoFitRowsData(bool bResizeTable)
		{
			IVisualElement ie = this as IVisualElement;

			Graphics g = m_Title.CreateGraphics();

			try
			{
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;

				SizeF sz1 = g.MeasureString(m_Title.Text, m_Title.Font, 
					m_Title.ClientSize.Width, sf);
				// The float height is truncated when stored in the sizer row.
				ie.TitleHeight = sz1.Height;
			}
			finally
			{
				g.Dispose();
			}

			m_Table.AutoSizeRows();
			if (bResizeTable)
			{
				float sz_h = 0;

				for (int rd=0; rd<RowCount; rd++)
					sz_h += GetRow(rd).Height;

				ie.Height = ie.TitleHeight + sz_h;
			}

			return ie.Height;
		}

		/// <summary>
		/// Автоматически подбирает ширину колонок, чтобы заполнить всё доступное пространство.
		/// </summary>
		/// <returns>Вернёт ширину, разделённую поровну между колонками.</returns>
		public float AutoFitColsWidth()
		{
			// With no columns, the default width is returned unchanged.
			if (ColCount < 1)
				return DefaultColWidth;

			IVisualElement ie = this as IVisualElement;

			int w = (int)ie.Width;
			// Integer division, e.g. width 376 over 3 columns gives 125 each. Every Width
			// assignment refits at once, so the 1 spare pixel is placed by the active
			// WidthResizeStyle.
			int col_w = w / ColCount;

			for (int cd=0; cd<ColCount; cd++)
				GetCol(cd).Width = col_w;
			return col_w;
		}

		public TableWidthResizeStyle WidthResizeStyle
		{
			get
			{
				return m_Table.m_WidthResizeStyle;
			}
			set
			{
				m_Table.m_WidthResizeStyle = value;
			}
		}

		/// <summary>
		/// Detaches every range that owns any cell in the rectangle. A range is detached as a
		/// whole, including its cells outside the rectangle.
		/// </summary>
		private void DetachAllUnderRange(int row1, int col1, int row2, int col2)
		{
			CustomCellRange rm = null;
			for (int i=row1; i<=row2; i++)
			{
				for (int j=col1; j<=col2; j++)
				{
					if(m_Table.GetCellStyle(i, j) != null)
					{
						rm = m_Table.GetCellStyle(i, j).UserData as CustomCellRange;
						if (rm != null)
							rm.Detach();
					}
				}
			}
		}

		/// <summary>
		/// Кол-во строк.
		/// </summary>
		public int RowCount
		{
			get
			{
				return m_Table.Rows.Count;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(
						TableCtrlStrings.NumberOfRowsCannotBeLessThanZero);
				}

				// Before rows are dropped, every range touching them is detached, so no style link
				// is left pointing at removed cells.
				if (value < m_Table.Rows.Count)
				{
					for (int rd=m_Table.Rows.Count-1; rd>=value; rd--)
					{
						for (int cd=ColCount-1; cd>=0; cd--)
						{
							DetachAllUnderRange(rd, cd, rd, cd);
						}
					}
				}

				m_Table.Rows.Count = value;
				// Every row is marked mergeable; the grid uses Free merging, and GetMergedRange
				// supplies the merged areas.
				foreach(C1.Win.C1FlexGrid.Row row in m_Table.Rows)
					row.AllowMerging = true;
			}
		}

		/// <summary>
		/// Кол-во столбцов.
		/// </summary>
		public int ColCount
		{
			get
			{
				return m_Table.Cols.Count;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(
						TableCtrlStrings.NumberOfColumnsCannotBeLessThanZero);
				}

				if (value < m_Table.Cols.Count)
				{
					for (int cd=m_Table.Cols.Count-1; cd>=value; cd--)
					{
						for (int rd=RowCount-1; rd>=0; rd--)
						{
							DetachAllUnderRange(rd, cd, rd, cd);
						}
					}
				}

				m_Table.Cols.Count = value;
				// New columns get DefaultColWidth as their requested width, so the Resize methods
				// can unbox UserData; existing requests stay as they are.
				foreach(Column col in m_Table.Cols)
				{
					col.AllowMerging = true;
					if (col.UserData == null)
						col.UserData = (int)this.DefaultColWidth;
				}
				m_Table.ResizeCols();
			}
		}

		/// <summary>
		/// A value of -1 means leave that dimension alone. The grid only grows here, e.g. row 4
		/// with 3 rows makes RowCount 5.
		/// </summary>
		private void IncreaseRowCol(int row, int col)
		{
			if (RowCount <= row)
				RowCount = row + 1;

			if (ColCount <= col)
				ColCount = col + 1;
		}

		/// Задание состояния таблицы.
		/// 
		/// <summary>
		/// Возвращает указатель на строку таблицы.
		/// </summary>
		/// <param name="row">Номер строки.</param>
		/// <returns>Указатель на строку, - экземпляр IRow.</returns>
		public IRow GetRow(int row)
		{
			if (row < 0)
			{
				throw new ArgumentOutOfRangeException(
					string.Format(StringsVerifier.InvalidString(
					"Индекс строки имеет отрицательное значение: row_limits = {0} ."), row));
			}

			// Asking for a row past the end grows the grid instead of failing.
			IncreaseRowCol(row, -1);
			return new Row(m_Table, row);
		}

		public ICol GetCol(int col)
		{
			if (col < 0)
			{
				throw new ArgumentOutOfRangeException(
					string.Format(StringsVerifier.InvalidString(
					"Индекс столбца имеет отрицательное значение: col_limits = {0} ."), col));
			}

			IncreaseRowCol(-1, col);
			return new Col(m_Table, col);
		}
		
		/// <summary>
		/// Возвращает указатель на ячейку таблицы.
		/// </summary>
		/// <param name="row1">индекс верхней строки.</param>
		/// <param name="col1">индекс левого столбца.</param>
		/// <param name="row2">индекс нижней строки.</param>
		/// <param name="col2">индекс правого столбца.</param>
		/// <returns>указатель на интересующий диапазон ячеек.</returns>
		public ICell GetRange(int row1, int col1, int row2, int col2)
		{
			if (0 > row1 || row1 > row2)
			{
				throw new ArgumentOutOfRangeException(
					string.Format(StringsVerifier.InvalidString(
					"Индексы верхней и нижней строк не удовлетворяют условию: 0 <= {0} <= {1}."), row1, row2));
			}
			if (0 > col1 || col1 > col2)
			{
				throw new ArgumentOutOfRangeException(
					string.Format(StringsVerifier.InvalidString(
					"Индексы левого и правого столбцов не удовлетворяют условию: 0 <= {0} <= {1}."), col1, col2));
			}

			// Grows the grid to hold the corner, then detaches any older ranges over these cells.
			// This way each cell is linked to at most one range, the new one.
			IncreaseRowCol(row2, col2);
			DetachAllUnderRange(row1, col1, row2, col2);
			return new CustomCellRange(m_Table, row1, col1, row2, col2);
		}

		/// <summary>
		/// Возвращает указатель на ячейку таблицы.
		/// </summary>
		/// <param name="row">индекс строки.</param>
		/// <param name="col">индекс столбца.</param>
		/// <returns>указатель на интересующую ячейку.</returns>
		public ICell GetCell(int row, int col)
		{
			if (0 > row || 0 > col)
			{
				throw new ArgumentOutOfRangeException(
					string.Format(StringsVerifier.InvalidString(
					"Индекс строки или столбца имеет отрицательное значение : row_limits = {0} , col_limits = {1} ."), row, col));
			}

			// A single cell is a 1x1 range, so it also replaces whatever range held this cell
			// before.
			return GetRange(row, col, row, col);
		}

		public ICell GetMerge(int row1, int col1, int row2, int col2)
		{
			// Same as GetRange, but the new range is flagged for the grid to draw as one cell.
			CustomCellRange rtn = GetRange(row1, col1, row2, col2) as CustomCellRange;
			rtn.IsMerge = true;
			return rtn;
		}

		public string this[int row, int col]
		{
			get
			{
				// Reading checks bounds and never grows the grid.
				if (0 > row || row >= RowCount)
				{
					throw new ArgumentOutOfRangeException(
						string.Format(StringsVerifier.InvalidString(
						"Индекс строки не удовлетворяет условию : 0 <= {0} < {1}."), row, RowCount));
				}
				if (0 > col || col >= ColCount)
				{
					throw new ArgumentOutOfRangeException(
						string.Format(StringsVerifier.InvalidString(
						"Индекс столбца не удовлетворяет условию : 0 <= {0} < {1}."), col, ColCount));
				}

				return m_Table.GetCellText(row, col);
			}
			set
			{
				// Writing goes through GetCell, which grows the grid and detaches any range over
				// this cell. Setting text on a cell inside a merged area therefore removes that
				// merge.
				GetCell(row, col).Text = value;
			}
		}

		#endregion

		/// <summary>
		/// Designer layout. The sizer gives the title about 15% of the height and the grid the
		/// rest. The grid is disabled, drawn in owner-draw mode and has no scroll bars, so it works
		/// as a display surface only.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableCtrl));
			this.m_Title = new TableCtrl.CustomLabel();
			this.m_Table = new TableCtrl.CustomFlexGrid();
			this.m_c1Sizer = new C1.Win.C1Sizer.C1Sizer();
			((System.ComponentModel.ISupportInitialize)(this.m_Table)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_c1Sizer)).BeginInit();
			this.m_c1Sizer.SuspendLayout();
			this.SuspendLayout();
			//
			// m_Title
			//
			this.m_Title.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.m_Title.BackColor = System.Drawing.Color.White;
			this.m_Title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.m_Title.Location = new System.Drawing.Point(0, 0);
			this.m_Title.Name = "m_Title";
			this.m_Title.Size = new System.Drawing.Size(376, 40);
			this.m_Title.TabIndex = 1;
			this.m_Title.Text = "Таблица";
			this.m_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_Title.UseCompatibleTextRendering = true;
			//
			// m_Table
			//
			this.m_Table.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.m_Table.AllowEditing = false;
			this.m_Table.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Free;
			this.m_Table.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.m_Table.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.m_Table.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.m_Table.BackColor = System.Drawing.Color.White;
			this.m_Table.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.m_Table.ColumnInfo = "0,0,0,0,0,85,Columns:";
			this.m_Table.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.m_Table.Enabled = false;
			this.m_Table.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.m_Table.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.m_Table.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.m_Table.Location = new System.Drawing.Point(0, 40);
			this.m_Table.Name = "m_Table";
			this.m_Table.Rows.Count = 0;
			this.m_Table.Rows.DefaultSize = 17;
			this.m_Table.Rows.Fixed = 0;
			this.m_Table.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.m_Table.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.WhenEditing;
			this.m_Table.ShowSort = false;
			this.m_Table.Size = new System.Drawing.Size(376, 224);
			this.m_Table.StyleInfo = resources.GetString("m_Table.StyleInfo");
			this.m_Table.TabIndex = 2;
			this.m_Table.TabStop = false;
			//
			// m_c1Sizer
			//
			this.m_c1Sizer.BackColor = System.Drawing.Color.Transparent;
			this.m_c1Sizer.BorderWidth = 0;
			this.m_c1Sizer.Controls.Add(this.m_Table);
			this.m_c1Sizer.Controls.Add(this.m_Title);
			this.m_c1Sizer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_c1Sizer.GridDefinition = "15.1515151515152:False:False;84.8484848484848:False:False;\t100:False:False;";
			this.m_c1Sizer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_c1Sizer.Location = new System.Drawing.Point(0, 0);
			this.m_c1Sizer.Name = "m_c1Sizer";
			this.m_c1Sizer.Size = new System.Drawing.Size(376, 264);
			this.m_c1Sizer.SplitterWidth = 0;
			this.m_c1Sizer.TabIndex = 3;
			this.m_c1Sizer.TabStop = false;
			//
			// TableCtrl
			//
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_c1Sizer);
			this.Name = "TableCtrl";
			this.Size = new System.Drawing.Size(376, 264);
			((System.ComponentModel.ISupportInitialize)(this.m_Table)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_c1Sizer)).EndInit();
			this.m_c1Sizer.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region IVisualElement Members

		string IVisualElement.Title
		{
			get
			{
				return m_Title.Text;
			}
			set
			{
				m_Title.Text = value;
			}
		}

		Font IVisualElement.TitleFont
		{
			get
			{
				return m_Title.Font;
			}
			set
			{
				m_Title.Font = value;
			}
		}

		/// <summary>
		/// The title height is the size of sizer row 0, stored as whole pixels.
		/// </summary>
		float IVisualElement.TitleHeight
		{
			get
			{
				return m_c1Sizer.Grid.Rows[0].Size;
			}
			set
			{
				m_c1Sizer.Grid.Rows[0].Size = (int)value;
			}
		}

		float IVisualElement.X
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

		float IVisualElement.Y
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

		float IVisualElement.Width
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

		/// <summary>
		/// Keeps the current title row height across the resize but caps it at the new control
		/// height. Example: title 40 and new height 30 give a title row of 30.
		/// </summary>
		float IVisualElement.Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				int title_height_save;
				title_height_save = m_c1Sizer.Grid.Rows[0].Size;
				base.Height = (int)value;
				m_c1Sizer.Grid.Rows[0].Size = (base.Height<title_height_save)?
					base.Height : title_height_save;
			}
		}

		/// <summary>
		/// The width argument is not used. Layout comes from the title text and row content, and
		/// the new control height is returned.
		/// </summary>
		public double UpdateAndRecalcLayout(double width)
		{
			return AutoFitRowsData(true);
		}

		#endregion

		#region	INamedElement

		/// <summary>
		/// Maps the interface name onto the control's Name.
		/// </summary>
		string IVisualElement.Name
		{
			get	{ return this.Name;	}
			set { this.Name = value;}
		}

		#endregion
	}
}

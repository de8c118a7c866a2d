// Stand-in for ComponentOne C1FlexGrid (commercial WinForms grid), namespaces C1.Win.C1FlexGrid and
// C1.Win.C1FlexGrid.Util.BaseControls: a grid of cells with rows, columns, named cell styles, merged ranges and
// owner drawing, painted with GDI+. No editing, scrolling or sorting (the project turns them off).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid.Util.BaseControls {
  /// <summary>
  /// Imitates C1FlexGrid as a control that keeps cell values and cell styles per row, in
  /// dictionaries keyed by column, and paints every cell itself in OnPaint. Many of the option
  /// properties, such as editing, sorting, scroll bars and column info, are only stored and are not
  /// read here.
  /// </summary>
  public enum BorderStyleEnum { None, FixedSingle }
}

namespace C1.Win.C1FlexGrid {
  public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom }
  public enum AllowDraggingEnum { None }
  public enum AllowMergingEnum { None, Free }
  public enum AllowResizingEnum { None }
  public enum AllowSortingEnum { None }
  public enum DrawModeEnum { Normal, OwnerDraw }
  public enum FocusRectEnum { None }
  public enum HighLightEnum { Never }
  public enum ShowButtonsEnum { WhenEditing }

  public struct CellRange {
    public int r1, c1, r2, c2;
    public CellRange(int row1, int col1, int row2, int col2) {
      r1 = Math.Min(row1, row2); r2 = Math.Max(row1, row2); c1 = Math.Min(col1, col2); c2 = Math.Max(col1, col2);
    }
  }

  /// <summary>A cell style; unset properties come from the style it is based on (then from the grid).</summary>
  public class CellStyle {
    readonly C1FlexGrid m_grid; readonly CellStyle m_base;
    Font m_font; Color m_back = Color.Empty, m_fore = Color.Empty; TextAlignEnum? m_align; bool? m_wrap;
    internal CellStyle(C1FlexGrid grid, string name, CellStyle basedOn) { m_grid = grid; Name = name; m_base = basedOn; }
    public string Name { get; private set; }
    public object UserData { get; set; }
    public Font Font { get { return m_font ?? (m_base != null ? m_base.Font : m_grid.Font); } set { m_font = value; m_grid.Invalidate(); } }
    public Color BackColor { get { return !m_back.IsEmpty ? m_back : m_base != null ? m_base.BackColor : SystemColors.Window; } set { m_back = value; m_grid.Invalidate(); } }
    public Color ForeColor { get { return !m_fore.IsEmpty ? m_fore : m_base != null ? m_base.ForeColor : SystemColors.WindowText; } set { m_fore = value; m_grid.Invalidate(); } }
    public TextAlignEnum TextAlign { get { return m_align ?? (m_base != null ? m_base.TextAlign : TextAlignEnum.GeneralCenter); } set { m_align = value; m_grid.Invalidate(); } }
    public bool WordWrap { get { return m_wrap ?? (m_base != null && m_base.WordWrap); } set { m_wrap = value; m_grid.Invalidate(); } }
  }

  public class StyleList {
    readonly C1FlexGrid m_grid; readonly Dictionary<string, CellStyle> m_styles = new Dictionary<string, CellStyle>();
    internal StyleList(C1FlexGrid grid) {
      m_grid = grid;
      Normal = Add("Normal", null);
      Fixed = Add("Fixed", Normal);
      Fixed.BackColor = SystemColors.Control; Fixed.ForeColor = SystemColors.ControlText;
    }
    public CellStyle Normal { get; private set; }
    public CellStyle Fixed { get; private set; }
    /// <summary>Adds (or replaces) the style of that name, based on basedOn.</summary>
    public CellStyle Add(string name, CellStyle basedOn) { CellStyle s = new CellStyle(m_grid, name, basedOn); m_styles[name] = s; return s; }
    public CellStyle this[string name] { get { CellStyle s; return m_styles.TryGetValue(name, out s) ? s : null; } }
  }

  public class RowOrColumn {
    internal C1FlexGrid m_grid; CellStyle m_style;
    public CellStyle Style { get { return m_style; } set { m_style = value; m_grid.Invalidate(); } }
    public bool AllowMerging { get; set; }
    public object UserData { get; set; }
  }

  public class Row : RowOrColumn {
    int m_height = -1;
    internal readonly Dictionary<int, object> m_data = new Dictionary<int, object>();
    internal readonly Dictionary<int, CellStyle> m_styles = new Dictionary<int, CellStyle>();
    /// <summary>-1 means Rows.DefaultSize.</summary>
    public int Height { get { return m_height; } set { m_height = value; m_grid.Invalidate(); } }
    internal int HeightDisplay { get { return m_height >= 0 ? m_height : m_grid.Rows.DefaultSize; } }
  }

  public class Column : RowOrColumn {
    int m_width = -1;
    public int WidthDisplay { get { return m_width >= 0 ? m_width : m_grid.Cols.DefaultSize; } set { m_width = Math.Max(0, value); m_grid.Invalidate(); } }
  }

  public class RowsOrColumns<T> : IEnumerable<T> where T : RowOrColumn, new() {
    readonly C1FlexGrid m_grid; readonly List<T> m_items = new List<T>(); int m_fixed, m_default;
    internal RowsOrColumns(C1FlexGrid grid, int defaultSize) { m_grid = grid; m_default = defaultSize; }
    public int Count {
      get { return m_items.Count; }
      set {
        if (value < m_items.Count) m_items.RemoveRange(value, m_items.Count - value);
        while (m_items.Count < value) m_items.Add(new T { m_grid = m_grid });
        m_grid.CountChanged(); m_grid.Invalidate();
      }
    }
    public int Fixed { get { return m_fixed; } set { m_fixed = value; m_grid.Invalidate(); } }
    public int DefaultSize { get { return m_default; } set { m_default = value; m_grid.Invalidate(); } }
    public T this[int index] { get { return m_items[index]; } }
    public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
  }

  public class OwnerDrawCellEventArgs : EventArgs {
    public OwnerDrawCellEventArgs(Graphics graphics, int row, int col, Rectangle bounds) { Graphics = graphics; Row = row; Col = col; Bounds = bounds; }
    public Graphics Graphics { get; private set; }
    public int Row { get; private set; }
    public int Col { get; private set; }
    public Rectangle Bounds { get; private set; }
  }
  public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

  public class C1FlexGrid : ScrollableControl, ISupportInitialize {
    string m_styleInfo;

    public C1FlexGrid() {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
      // The grid starts with no rows, no columns and no fixed rows or columns, so callers must set
      // Rows.Count and Cols.Count. C1FlexGrid starts with 50 rows, 10 columns and one fixed row
      // and column.
      Rows = new RowsOrColumns<Row>(this, 17); Cols = new RowsOrColumns<Column>(this, 85); Styles = new StyleList(this);
      AllowMerging = AllowMergingEnum.None;
    }

    public RowsOrColumns<Row> Rows { get; private set; }
    public RowsOrColumns<Column> Cols { get; private set; }
    public StyleList Styles { get; private set; }
    public event OwnerDrawCellEventHandler OwnerDrawCell;
    public bool AllowEditing { get; set; }
    /// <summary>
    /// ExtendLastCol is only stored. In C1FlexGrid, setting it to true widens the last column to
    /// the control's edge.
    /// </summary>
    public bool ExtendLastCol { get; set; }
    public AllowDraggingEnum AllowDragging { get; set; }
    public AllowMergingEnum AllowMerging { get; set; }
    public AllowResizingEnum AllowResizing { get; set; }
    public AllowSortingEnum AllowSorting { get; set; }
    public Util.BaseControls.BorderStyleEnum BorderStyle { get; set; }
    public string ColumnInfo { get; set; }
    public DrawModeEnum DrawMode { get; set; }
    public FocusRectEnum FocusRect { get; set; }
    public HighLightEnum HighLight { get; set; }
    public ScrollBars ScrollBars { get; set; }
    public ShowButtonsEnum ShowButtons { get; set; }
    public bool ShowSort { get; set; }

    /// <summary>Style settings as text: "Name{Property:Value;Property:Value;}" blocks (e.g. "Fixed{BackColor:Control;}").</summary>
    public string StyleInfo {
      get { return m_styleInfo; }
      set {
        m_styleInfo = value;
        foreach (string block in (value ?? "").Split('}')) {
          int open = block.IndexOf('{');
          if (open <= 0) continue;
          string name = block.Substring(0, open).Trim();
          CellStyle st = Styles[name] ?? Styles.Add(name, Styles.Normal);
          foreach (string item in block.Substring(open + 1).Split(';')) {
            int colon = item.IndexOf(':');
            if (colon <= 0) continue;
            try {
              PropertyDescriptor pd = TypeDescriptor.GetProperties(st)[item.Substring(0, colon).Trim()];
              pd.SetValue(st, pd.Converter.ConvertFromInvariantString(item.Substring(colon + 1).Trim()));
            }
            catch (Exception e) { System.Diagnostics.Trace.WriteLine("C1FlexGrid.StyleInfo: '" + item + "': " + e.Message); }
          }
        }
      }
    }

    public void BeginInit() { }
    public void EndInit() { Invalidate(); }

    public object this[int row, int col] {
      get { object v; return Rows[row].m_data.TryGetValue(col, out v) ? v : null; }
      set { Rows[row].m_data[col] = value; Invalidate(); }
    }

    public CellStyle GetCellStyle(int row, int col) { CellStyle s; return Rows[row].m_styles.TryGetValue(col, out s) ? s : null; }
    public void SetCellStyle(int row, int col, CellStyle style) { Rows[row].m_styles[col] = style; Invalidate(); }

    /// <summary>The style a cell is shown with: its own, else Fixed for header cells, else the row's, the column's, Normal.</summary>
    public CellStyle GetCellStyleDisplay(int row, int col) {
      return GetCellStyle(row, col) ?? (row < Rows.Fixed || col < Cols.Fixed ? Styles.Fixed : null)
        ?? Rows[row].Style ?? Cols[col].Style ?? Styles.Normal;
    }

    public CellRange GetCellRange(int row, int col) { return new CellRange(row, col, row, col); }
    public CellRange GetCellRange(int row1, int col1, int row2, int col2) { return new CellRange(row1, col1, row2, col2); }
    /// <summary>
    /// Returns the single cell every time, so nothing merges unless a subclass overrides this.
    /// C1FlexGrid joins neighbouring cells with equal content as AllowMerging permits.
    /// </summary>
    public virtual CellRange GetMergedRange(int row, int col, bool clip) { return GetCellRange(row, col); }

    internal void CountChanged() {
      foreach (Row r in Rows) {
        foreach (int c in new List<int>(r.m_data.Keys)) if (c >= Cols.Count) r.m_data.Remove(c);
        foreach (int c in new List<int>(r.m_styles.Keys)) if (c >= Cols.Count) r.m_styles.Remove(c);
      }
    }

    /// <summary>Sets each row's height to fit the text of its cells at the current column widths.</summary>
    public void AutoSizeRows() {
      using (Bitmap bmp = new Bitmap(1, 1))
      using (Graphics g = Graphics.FromImage(bmp))
        for (int r = 0; r < Rows.Count; r++) {
          float h = 0;
          for (int c = 0; c < Cols.Count; c++) {
            CellRange m = GetMergedRange(r, c, false);
            CellStyle st = GetCellStyleDisplay(r, c);
            h = Math.Max(h, st.Font.GetHeight(g));
            if (m.r1 != m.r2 || m.c1 != m.c2 || this[r, c] == null) continue;
            using (StringFormat sf = Format(st, this[r, c]))
              h = Math.Max(h, g.MeasureString(this[r, c].ToString(), st.Font, Math.Max(1, Cols[c].WidthDisplay - 4), sf).Height);
          }
          Rows[r].Height = (int)Math.Ceiling(h) + 4;
        }
    }

    static StringFormat Format(CellStyle st, object value) {
      StringFormat sf = new StringFormat();
      string a = st.TextAlign.ToString();
      sf.Alignment = a.StartsWith("Left") ? StringAlignment.Near : a.StartsWith("Center") ? StringAlignment.Center : a.StartsWith("Right") ? StringAlignment.Far
        : value is IConvertible && !(value is string) ? StringAlignment.Far : StringAlignment.Near;
      sf.LineAlignment = a.EndsWith("Top") ? StringAlignment.Near : a.EndsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
      if (!st.WordWrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
      return sf;
    }

    protected override void OnPaint(PaintEventArgs e) {
      Graphics g = e.Graphics;
      using (SolidBrush bg = new SolidBrush(BackColor)) g.FillRectangle(bg, ClientRectangle);
      int[] xs = new int[Cols.Count + 1], ys = new int[Rows.Count + 1];
      for (int c = 0; c < Cols.Count; c++) xs[c + 1] = xs[c] + Cols[c].WidthDisplay;
      for (int r = 0; r < Rows.Count; r++) ys[r + 1] = ys[r] + Rows[r].HeightDisplay;
      using (Pen grid = new Pen(Color.DarkGray))
        for (int r = 0; r < Rows.Count; r++)
          for (int c = 0; c < Cols.Count; c++) {
            CellRange m = AllowMerging != AllowMergingEnum.None ? GetMergedRange(r, c, false) : GetCellRange(r, c);
            m.r2 = Math.Min(m.r2, Rows.Count - 1); m.c2 = Math.Min(m.c2, Cols.Count - 1);
            if (m.r1 != r || m.c1 != c) continue;
            Rectangle rc = Rectangle.FromLTRB(xs[m.c1], ys[m.r1], xs[m.c2 + 1], ys[m.r2 + 1]);
            if (rc.Width <= 0 || rc.Height <= 0) continue;
            CellStyle st = GetCellStyleDisplay(r, c);
            using (SolidBrush b = new SolidBrush(st.BackColor)) g.FillRectangle(b, rc);
            object v = this[r, c];
            if (v != null)
              using (SolidBrush fb = new SolidBrush(st.ForeColor))
              using (StringFormat sf = Format(st, v))
                g.DrawString(v.ToString(), st.Font, fb, new RectangleF(rc.X + 2, rc.Y + 1, rc.Width - 4, rc.Height - 2), sf);
            g.DrawRectangle(grid, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
            // OwnerDrawCell is raised after the cell has been filled, written and outlined, and
            // its arguments carry no Handled, Style or Text. C1FlexGrid raises it before drawing,
            // so a handler can change or replace the drawing.
            if (DrawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null) OwnerDrawCell(this, new OwnerDrawCellEventArgs(g, r, c, rc));
          }
      if (BorderStyle == Util.BaseControls.BorderStyleEnum.FixedSingle)
        using (Pen p = new Pen(Color.Black)) g.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
      base.OnPaint(e);
    }
  }
}

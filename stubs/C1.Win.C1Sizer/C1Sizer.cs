// Stand-in for ComponentOne C1Sizer (commercial WinForms layout panel), namespace C1.Win.C1Sizer: a panel that
// lays its child controls out in a grid of rows and columns whose sizes are shares of the panel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Sizer {
  /// <summary>A row or column of the sizer grid; Size is in pixels, kept as a share of the panel.</summary>
  public class SizerBand {
    readonly SizerBandCollection m_owner; internal double m_share;
    internal SizerBand(SizerBandCollection owner, double share) { m_owner = owner; m_share = share; }
    public int Size { get { return m_owner.Pixels(this); } set { m_owner.SetPixels(this, value); } }
  }

  public class SizerBandCollection {
    readonly C1Sizer m_sizer; readonly bool m_rows; internal readonly List<SizerBand> m_bands = new List<SizerBand>();
    internal SizerBandCollection(C1Sizer sizer, bool rows) { m_sizer = sizer; m_rows = rows; }
    public SizerBand this[int index] { get { return m_bands[index]; } }
    public int Count { get { return m_bands.Count; } }

    internal int Available {
      get {
        Size s = m_sizer.ClientSize;
        return Math.Max(0, (m_rows ? s.Height : s.Width) - 2 * m_sizer.BorderWidth - m_sizer.SplitterWidth * Math.Max(0, m_bands.Count - 1));
      }
    }
    internal double Total { get { double t = 0; foreach (SizerBand b in m_bands) t += b.m_share; return t > 0 ? t : 1; } }
    internal int Pixels(SizerBand band) { return (int)Math.Round(band.m_share / Total * Available); }

    /// <summary>Gives the band that many pixels; the other bands share the rest in their old proportions.</summary>
    internal void SetPixels(SizerBand band, int px) {
      int avail = Available;
      double total = Total, part = avail > 0 ? Math.Max(0, Math.Min(1, px / (double)avail)) : band.m_share / total, rest = 0;
      foreach (SizerBand b in m_bands) if (b != band) rest += b.m_share;
      foreach (SizerBand b in m_bands)
        if (b != band) b.m_share = rest > 0 ? b.m_share / rest * (1 - part) : (1 - part) / Math.Max(1, m_bands.Count - 1);
      band.m_share = part;
      m_sizer.PerformLayout();
    }

    internal int[] Edges(int start) {
      int[] e = new int[m_bands.Count + 1];
      e[0] = start;
      for (int i = 0; i < m_bands.Count; i++) e[i + 1] = e[i] + Pixels(m_bands[i]) + m_sizer.SplitterWidth;
      return e;
    }
  }

  public class SizerGrid {
    internal SizerGrid(C1Sizer sizer) { Rows = new SizerBandCollection(sizer, true); Columns = new SizerBandCollection(sizer, false); }
    public SizerBandCollection Rows { get; private set; }
    public SizerBandCollection Columns { get; private set; }
  }

  public class C1Sizer : Panel, ISupportInitialize {
    int m_init, m_border, m_splitter; string m_definition;
    readonly Dictionary<Control, Point> m_cells = new Dictionary<Control, Point>();

    public C1Sizer() { Grid = new SizerGrid(this); GridDefinition = "100:False:False;\t100:False:False;"; }

    public SizerGrid Grid { get; private set; }
    public int BorderWidth { get { return m_border; } set { m_border = value; PerformLayout(); } }
    public int SplitterWidth { get { return m_splitter; } set { m_splitter = value; PerformLayout(); } }

    /// <summary>"rowShare:..;rowShare:..;\tcolShare:..;" - the shares (percent) of the rows, a tab, those of the columns.</summary>
    public string GridDefinition {
      get { return m_definition; }
      set {
        m_definition = value;
        string[] parts = (value ?? "").Split('\t');
        Fill(Grid.Rows, parts[0]); Fill(Grid.Columns, parts.Length > 1 ? parts[1] : "");
        m_cells.Clear();
        PerformLayout();
      }
    }

    static void Fill(SizerBandCollection bands, string def) {
      bands.m_bands.Clear();
      foreach (string item in def.Split(';')) {
        double share;
        if (item.Trim().Length > 0 && double.TryParse(item.Split(':')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out share))
          bands.m_bands.Add(new SizerBand(bands, Math.Max(0, share)));
      }
      if (bands.m_bands.Count == 0) bands.m_bands.Add(new SizerBand(bands, 100));
    }

    public void BeginInit() { m_init++; }
    /// <summary>At the end of initialization each child takes its cell from the designer layout.</summary>
    public void EndInit() {
      if (m_init > 0 && --m_init == 0) {
        int[] ys = Grid.Rows.Edges(m_border), xs = Grid.Columns.Edges(m_border);
        foreach (Control c in Controls) Cell(c, xs, ys);
      }
      PerformLayout();
    }

    protected override void OnControlRemoved(ControlEventArgs e) { m_cells.Remove(e.Control); base.OnControlRemoved(e); }
    protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); PerformLayout(); }

    /// <summary>Each child is stretched over its cell.</summary>
    protected override void OnLayout(LayoutEventArgs e) {
      base.OnLayout(e);
      if (m_init > 0) return;
      int[] ys = Grid.Rows.Edges(m_border), xs = Grid.Columns.Edges(m_border);
      foreach (Control c in Controls) {
        Point cell = Cell(c, xs, ys);
        c.SetBounds(xs[cell.X], ys[cell.Y], xs[cell.X + 1] - xs[cell.X] - m_splitter, ys[cell.Y + 1] - ys[cell.Y] - m_splitter);
      }
    }

    /// <summary>A child keeps the cell its centre was in when it was first placed (at EndInit, or its first layout).</summary>
    Point Cell(Control c, int[] xs, int[] ys) {
      Point cell;
      if (!m_cells.TryGetValue(c, out cell)) {
        Point mid = new Point(c.Left + c.Width / 2, c.Top + c.Height / 2);
        cell = new Point(Find(xs, mid.X), Find(ys, mid.Y));
        m_cells[c] = cell;
      }
      return cell;
    }

    static int Find(int[] edges, int v) {
      for (int i = 0; i < edges.Length - 2; i++) if (v < edges[i + 1]) return i;
      return edges.Length - 2;
    }
  }
}

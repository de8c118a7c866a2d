// Stand-in for ComponentOne C1Chart (commercial WinForms chart library): the C1Chart control. It keeps the data
// and settings the code gives it and paints them with GDI+ (XY lines/symbols, bars, pies, axes, labels, legend).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1Chart {
  public class C1Chart : UserControl, ISupportInitialize {
    internal RectangleF m_plot;
    int m_init;
    string m_propBag; bool m_antiAlias = true;
    readonly List<KeyValuePair<PointF, double>> m_sectors = new List<KeyValuePair<PointF, double>>();
    RectangleF m_pieRect;

    public C1Chart() {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
      ChartArea = new AreaSettings(this); ChartGroups = new GroupList(this); ChartLabels = new ChartLabels(this);
      Header = new TitleSettings(this); Legend = new Legend(this); Interaction = new InteractionSettings(this);
    }

    public AreaSettings ChartArea { get; private set; }
    public GroupList ChartGroups { get; private set; }
    public ChartLabels ChartLabels { get; private set; }
    public TitleSettings Header { get; private set; }
    public Legend Legend { get; private set; }
    public InteractionSettings Interaction { get; private set; }
    public bool UseDoubleBuffer { get { return DoubleBuffered; } set { DoubleBuffered = value; } }
    public bool UseAntiAlias { get { return m_antiAlias; } set { m_antiAlias = value; Changed(); } }

    /// <summary>
    /// Chart settings as text: one "Path=Value" a line, the path naming properties from the chart down
    /// (e.g. "ChartGroups.Group0.ChartType=Pie", "Legend.Visible=True"). The text is kept as given.
    /// </summary>
    public string PropBag {
      get { return m_propBag; }
      // Unlike C1Chart, whose PropBag holds the chart's own serialized XML layout, this setter
      // reads only "Path=Value" lines. It resolves each path through TypeDescriptor property
      // lookups from the chart down. A line that fails to resolve or convert is written to the
      // trace and skipped, so the remaining lines still apply.
      set {
        m_propBag = value;
        foreach (string line in (value ?? "").Split('\n')) {
          int eq = line.IndexOf('=');
          if (eq <= 0) continue;
          try {
            string[] path = line.Substring(0, eq).Trim().Split('.');
            object target = this;
            for (int i = 0; i < path.Length - 1; i++) target = TypeDescriptor.GetProperties(target)[path[i]].GetValue(target);
            PropertyDescriptor pd = TypeDescriptor.GetProperties(target)[path[path.Length - 1]];
            pd.SetValue(target, pd.Converter.ConvertFromInvariantString(line.Substring(eq + 1).Trim()));
          }
          catch (Exception e) { System.Diagnostics.Trace.WriteLine("C1Chart.PropBag: '" + line.Trim() + "': " + e.Message); }
        }
        Changed();
      }
    }

    public void BeginInit() { m_init++; }
    public void EndInit() { if (m_init > 0) m_init--; Changed(); }

    /// <summary>
    /// The flags are ignored here. A plain PropertyGrid over the whole control opens in a modal
    /// form, unlike C1Chart, which shows its own property pages chosen by the flags.
    /// </summary>
    public void ShowProperties(PropertyPageFlags flags) {
      using (Form f = new Form()) {
        f.Text = Name; f.Size = new Size(420, 560);
        f.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = this });
        f.ShowDialog(FindForm());
      }
      Invalidate();
    }

    internal void Changed() {
      if (m_init > 0 || !IsHandleCreated || IsDisposed) return;
      if (InvokeRequired) BeginInvoke((MethodInvoker)Invalidate); else Invalidate();
    }

    #region scales and mapping
    internal void UpdateScales() {
      ScaleAxis(ChartArea.AxisX, 0); ScaleAxis(ChartArea.AxisY, 1); ScaleAxis(ChartArea.AxisY2, 2);
    }

    void ScaleAxis(Axis a, int id) {
      double lo = double.MaxValue, hi = double.MinValue;
      for (int gi = 0; gi < 2; gi++) {
        ChartGroup g = ChartGroups[gi];
        if (g.ChartType == Chart2DTypeEnum.Pie || (id == 1 && gi != 0) || (id == 2 && gi != 1)) continue;
        bool bar = g.ChartType == Chart2DTypeEnum.Bar;
        Dictionary<double, double> stack = new Dictionary<double, double>();
        foreach (ChartDataSeries s in g.ChartData.SeriesList) {
          if (s.Display == SeriesDisplayEnum.Hide || s.Count == 0) continue;
          if (id == 0) {
            double pad = bar ? BarSpacing(g) / 2 : 0;
            lo = Math.Min(lo, s.MinX - pad); hi = Math.Max(hi, s.MaxX + pad);
          }
          else if (bar && g.Stacked) {
            for (int i = 0; i < s.Count; i++) {
              double v; stack.TryGetValue(s.XAt(i), out v); v += s.YAt(i); stack[s.XAt(i)] = v;
              lo = Math.Min(lo, v); hi = Math.Max(hi, v);
            }
          }
          else { lo = Math.Min(lo, s.MinY); hi = Math.Max(hi, s.MaxY); }
          if (bar && id != 0) { lo = Math.Min(lo, 0); hi = Math.Max(hi, 0); }
        }
      }
      if (lo > hi || double.IsNaN(lo) || double.IsNaN(hi)) { lo = 0; hi = 10; }
      a.Scale(lo, hi);
    }

    static double BarSpacing(ChartGroup g) {
      List<double> xs = new List<double>();
      foreach (ChartDataSeries s in g.ChartData.SeriesList) for (int i = 0; i < s.Count; i++) xs.Add(s.XAt(i));
      xs.Sort();
      double d = double.MaxValue;
      for (int i = 1; i < xs.Count; i++) if (xs[i] > xs[i - 1]) d = Math.Min(d, xs[i] - xs[i - 1]);
      return d == double.MaxValue ? 1 : d;
    }

    internal float MapX(double v) { return m_plot.Left + (float)(ChartArea.AxisX.Frac(v) * m_plot.Width); }
    internal float MapY(Axis a, double v) { return m_plot.Bottom - (float)(a.Frac(v) * m_plot.Height); }

    internal void EnsureLayout() {
      if (m_plot.Width > 0) return;
      using (Bitmap b = new Bitmap(1, 1)) using (Graphics g = Graphics.FromImage(b)) DoLayout(g, ClientRectangle, false);
    }
    #endregion

    #region painting
    protected override void OnPaint(PaintEventArgs e) {
      Draw(e.Graphics, ClientRectangle);
      base.OnPaint(e);
    }

    /// <summary>Paints the whole chart into rect of any Graphics (screen, bitmap, printer).</summary>
    public void Draw(Graphics g, Rectangle rect) {
      GraphicsState state = g.Save();
      try {
        g.SmoothingMode = m_antiAlias ? SmoothingMode.AntiAlias : SmoothingMode.Default;
        if (BackColor.A > 0) using (SolidBrush b = new SolidBrush(BackColor)) g.FillRectangle(b, rect);
        DoLayout(g, rect, true);
      }
      finally { g.Restore(state); }
    }

    void DoLayout(Graphics g, Rectangle rect, bool paint) {
      UpdateScales();
      AreaSettings area = ChartArea;
      Rectangle ab = area.m_explicit ? new Rectangle(rect.X + area.m_location.X, rect.Y + area.m_location.Y, area.m_size.Width, area.m_size.Height) : rect;
      area.m_bounds = ab;
      RectangleF r = new RectangleF(ab.X + area.Margins.Left, ab.Y + area.Margins.Top,
        ab.Width - area.Margins.Left - area.Margins.Right, ab.Height - area.Margins.Top - area.Margins.Bottom);
      int hh = Header.Height(g);
      if (hh > 0 && Header.Visible) {
        if (paint && Header.Text.Length > 0)
          using (SolidBrush b = new SolidBrush(Header.Style.ForeColor))
          using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            g.DrawString(Header.Text, Header.Style.Font, b, new RectangleF(r.X, r.Y, r.Width, hh), sf);
        r.Y += hh; r.Height -= hh;
      }
      r = DoLegend(g, r, paint);
      bool pie = ChartGroups.Group0.ChartType == Chart2DTypeEnum.Pie;
      if (pie) m_plot = r; else m_plot = PlotRect(g, r);
      if (m_plot.Width < 1) m_plot.Width = 1;
      if (m_plot.Height < 1) m_plot.Height = 1;
      if (!paint) return;
      if (pie) DrawPie(g);
      else {
        DrawGrid(g, ChartArea.AxisX, true); DrawGrid(g, ChartArea.AxisY, false);
        GraphicsState st = g.Save();
        g.SetClip(m_plot, CombineMode.Intersect);
        for (int gi = 0; gi < 2; gi++) {
          ChartGroup grp = ChartGroups[gi];
          if (grp.ChartType == Chart2DTypeEnum.Bar) DrawBars(g, grp); else if (grp.ChartType == Chart2DTypeEnum.XYPlot) DrawXY(g, grp);
        }
        g.Restore(st);
        DrawAxes(g);
      }
      DrawLabels(g);
      if (area.Style.Border.BorderStyle != BorderStyleEnum.None)
        using (Pen p = new Pen(Color.Gray)) g.DrawRectangle(p, ab.X, ab.Y, ab.Width - 1, ab.Height - 1);
    }

    bool Y2Visible {
      get {
        if (!string.IsNullOrEmpty(ChartArea.AxisY2.Text)) return true;
        foreach (ChartDataSeries s in ChartGroups.Group1.ChartData.SeriesList) if (s.Count > 0) return true;
        return false;
      }
    }

    float LabelsWidth(Graphics g, Axis a) {
      float w = 0;
      foreach (KeyValuePair<double, string> t in AxisAnnos(a)) w = Math.Max(w, g.MeasureString(t.Value, a.Font).Width);
      return w;
    }

    RectangleF PlotRect(Graphics g, RectangleF r) {
      Axis x = ChartArea.AxisX, y = ChartArea.AxisY, y2 = ChartArea.AxisY2;
      float xh = x.Font.GetHeight(g);
      float left = LabelsWidth(g, y) + 8 + (string.IsNullOrEmpty(y.Text) ? 0 : y.Font.GetHeight(g) + 2);
      float right = Y2Visible ? LabelsWidth(g, y2) + 8 + (string.IsNullOrEmpty(y2.Text) ? 0 : y2.Font.GetHeight(g) + 2) : 12;
      float bottom = xh + 8 + (string.IsNullOrEmpty(x.Text) ? 0 : xh + 2);
      float top = y.Font.GetHeight(g) / 2 + 2;
      return new RectangleF(r.X + left, r.Y + top, r.Width - left - right, r.Height - top - bottom);
    }

    List<KeyValuePair<double, string>> AxisAnnos(Axis a) {
      List<KeyValuePair<double, string>> l = new List<KeyValuePair<double, string>>();
      if (a.AnnoMethod == AnnotationMethodEnum.ValueLabels) {
        foreach (ValueLabel v in a.ValueLabels)
          if (v.NumericValue >= Math.Min(a.effMin, a.effMax) && v.NumericValue <= Math.Max(a.effMin, a.effMax))
            l.Add(new KeyValuePair<double, string>(v.NumericValue, v.Text ?? ""));
      }
      else foreach (double t in a.Ticks(a.effMajor)) l.Add(new KeyValuePair<double, string>(t, a.Anno(t)));
      return l;
    }

    void DrawGrid(Graphics g, Axis a, bool vertical) {
      foreach (GridLineSettings gs in new[] { a.GridMinor, a.GridMajor }) {
        if (!gs.Visible) continue;
        double step = gs.Spacing > 0 ? gs.Spacing : gs == a.GridMajor ? a.effMajor : a.effMinor;
        using (Pen p = gs.CreatePen())
          foreach (double t in a.Ticks(step)) {
            if (vertical) { float px = MapX(t); g.DrawLine(p, px, m_plot.Top, px, m_plot.Bottom); }
            else { float py = MapY(a, t); g.DrawLine(p, m_plot.Left, py, m_plot.Right, py); }
          }
      }
    }

    void DrawAxes(Graphics g) {
      DrawAxis(g, ChartArea.AxisX, 0);
      DrawAxis(g, ChartArea.AxisY, 1);
      if (Y2Visible) DrawAxis(g, ChartArea.AxisY2, 2);
    }

    void DrawAxis(Graphics g, Axis a, int id) {
      using (Pen p = new Pen(ForeColor, Math.Max(1, a.Thickness)))
      using (Pen tp = new Pen(ForeColor))
      using (SolidBrush b = new SolidBrush(ForeColor)) {
        float fh = a.Font.GetHeight(g);
        float pos = id == 0 ? m_plot.Bottom : id == 1 ? m_plot.Left : m_plot.Right;
        if (id == 0) g.DrawLine(p, m_plot.Left, pos, m_plot.Right, pos); else g.DrawLine(p, pos, m_plot.Top, pos, m_plot.Bottom);
        float dir = id == 1 ? -1 : 1;
        if (a.TickMinor != TickMarksEnum.None && a.AnnoMethod != AnnotationMethodEnum.ValueLabels)
          foreach (double t in a.Ticks(a.effMinor)) {
            float c = id == 0 ? MapX(t) : MapY(a, t);
            if (id == 0) g.DrawLine(tp, c, pos, c, pos + 3); else g.DrawLine(tp, pos, c, pos + dir * 3, c);
          }
        float maxw = 0;
        foreach (KeyValuePair<double, string> t in AxisAnnos(a)) {
          float c = id == 0 ? MapX(t.Key) : MapY(a, t.Key);
          SizeF sz = g.MeasureString(t.Value, a.Font);
          maxw = Math.Max(maxw, sz.Width);
          if (id == 0) { g.DrawLine(tp, c, pos, c, pos + 5); g.DrawString(t.Value, a.Font, b, c - sz.Width / 2, pos + 6); }
          else { g.DrawLine(tp, pos, c, pos + dir * 5, c); g.DrawString(t.Value, a.Font, b, id == 1 ? pos - 7 - sz.Width : pos + 7, c - sz.Height / 2); }
        }
        if (string.IsNullOrEmpty(a.Text)) return;
        using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center })
          if (id == 0) g.DrawString(a.Text, a.Font, b, new RectangleF(m_plot.Left, pos + 7 + fh, m_plot.Width, fh + 4), sf);
          else {
            GraphicsState st = g.Save();
            g.TranslateTransform(id == 1 ? pos - 9 - maxw - fh : pos + 9 + maxw + fh, m_plot.Top + m_plot.Height / 2);
            g.RotateTransform(id == 1 ? -90 : 90);
            g.DrawString(a.Text, a.Font, b, new RectangleF(-m_plot.Height / 2, 0, m_plot.Height, fh + 4), sf);
            g.Restore(st);
          }
      }
    }

    void DrawXY(Graphics g, ChartGroup grp) {
      foreach (ChartDataSeries s in grp.ChartData.SeriesList) {
        if (s.Display == SeriesDisplayEnum.Hide || s.RaiseDraw(g)) continue;
        int n = s.Count;
        PointF[] pts = new PointF[n];
        for (int i = 0; i < n; i++) pts[i] = new PointF(MapX(s.XAt(i)), MapY(grp.YAxis, s.YAt(i)));
        if (s.LineStyle.Pattern != LinePatternEnum.None && s.LineStyle.Thickness > 0 && n > 1)
          using (Pen p = s.LineStyle.CreatePen()) g.DrawLines(p, pts);
        if (s.SymbolStyle.Shape != SymbolShapeEnum.None)
          foreach (PointF pt in pts) DrawSymbol(g, s.SymbolStyle, pt);
      }
    }

    internal static void DrawSymbol(Graphics g, SymbolSettings st, PointF c) {
      float h = Math.Max(1, st.Size) / 2f;
      PointF[] poly = null; bool open = false; RectangleF box = new RectangleF(c.X - h, c.Y - h, 2 * h, 2 * h);
      using (SolidBrush b = new SolidBrush(st.Color))
      using (Pen p = new Pen(st.OutlineColor, Math.Max(1, st.OutlineWidth))) {
        switch (st.Shape) {
          case SymbolShapeEnum.Dot: g.FillEllipse(b, c.X - h / 2, c.Y - h / 2, h, h); return;
          case SymbolShapeEnum.Circle: g.DrawEllipse(p, box); return;
          case SymbolShapeEnum.Box: g.FillRectangle(b, box); return;
          case SymbolShapeEnum.Square: g.DrawRectangle(p, box.X, box.Y, box.Width, box.Height); return;
          case SymbolShapeEnum.VerticalLine: g.DrawLine(p, c.X, c.Y - h, c.X, c.Y + h); return;
          case SymbolShapeEnum.HorizontalLine: g.DrawLine(p, c.X - h, c.Y, c.X + h, c.Y); return;
          case SymbolShapeEnum.Cross: g.DrawLine(p, c.X, c.Y - h, c.X, c.Y + h); g.DrawLine(p, c.X - h, c.Y, c.X + h, c.Y); return;
          case SymbolShapeEnum.DiagCross: g.DrawLine(p, c.X - h, c.Y - h, c.X + h, c.Y + h); g.DrawLine(p, c.X - h, c.Y + h, c.X + h, c.Y - h); return;
          case SymbolShapeEnum.Star:
            g.DrawLine(p, c.X, c.Y - h, c.X, c.Y + h); g.DrawLine(p, c.X - h, c.Y, c.X + h, c.Y);
            g.DrawLine(p, c.X - h * .7f, c.Y - h * .7f, c.X + h * .7f, c.Y + h * .7f); g.DrawLine(p, c.X - h * .7f, c.Y + h * .7f, c.X + h * .7f, c.Y - h * .7f); return;
          case SymbolShapeEnum.OpenTri: open = true; goto case SymbolShapeEnum.Tri;
          case SymbolShapeEnum.Tri: poly = new[] { new PointF(c.X, c.Y - h), new PointF(c.X + h, c.Y + h), new PointF(c.X - h, c.Y + h) }; break;
          case SymbolShapeEnum.OpenInvertedTri: open = true; goto case SymbolShapeEnum.InvertedTri;
          case SymbolShapeEnum.InvertedTri: poly = new[] { new PointF(c.X, c.Y + h), new PointF(c.X + h, c.Y - h), new PointF(c.X - h, c.Y - h) }; break;
          case SymbolShapeEnum.OpenDiamond: open = true; goto case SymbolShapeEnum.Diamond;
          case SymbolShapeEnum.Diamond: poly = new[] { new PointF(c.X, c.Y - h), new PointF(c.X + h, c.Y), new PointF(c.X, c.Y + h), new PointF(c.X - h, c.Y) }; break;
          default: return;
        }
        if (open) g.DrawPolygon(p, poly); else g.FillPolygon(b, poly);
      }
    }

    void DrawBars(Graphics g, ChartGroup grp) {
      List<ChartDataSeries> list = new List<ChartDataSeries>();
      foreach (ChartDataSeries s in grp.ChartData.SeriesList) if (s.Display != SeriesDisplayEnum.Hide && !s.RaiseDraw(g)) list.Add(s);
      if (list.Count == 0) return;
      Axis ya = grp.YAxis;
      float cluster = Math.Abs(MapX(BarSpacing(grp)) - MapX(0)) * Math.Max(1, Math.Min(100, grp.Bar.ClusterWidth)) / 100f;
      double origin = ya.AutoOrigin ? 0 : ya.Origin;
      origin = Math.Max(Math.Min(ya.effMin, ya.effMax), Math.Min(Math.Max(ya.effMin, ya.effMax), origin));
      Dictionary<double, double> stack = new Dictionary<double, double>();
      for (int k = 0; k < list.Count; k++) {
        ChartDataSeries s = list[k];
        float w = grp.Stacked ? cluster : cluster / list.Count;
        using (SolidBrush b = new SolidBrush(s.LineStyle.Color))
        using (Pen p = new Pen(Color.Black))
          for (int i = 0; i < s.Count; i++) {
            double x = s.XAt(i), y0 = origin, y1 = s.YAt(i);
            if (grp.Stacked) { double acc; if (stack.TryGetValue(x, out acc)) y0 = acc; y1 = y0 + s.YAt(i); stack[x] = y1; }
            float left = MapX(x) - cluster / 2 + (grp.Stacked ? 0 : k * w);
            float top = Math.Min(MapY(ya, y0), MapY(ya, y1)), h = Math.Abs(MapY(ya, y1) - MapY(ya, y0));
            g.FillRectangle(b, left, top, w, h);
            if (grp.ShowOutline) g.DrawRectangle(p, left, top, w, h);
          }
      }
    }

    /// <summary>
    /// This draws a single pie from group 0, with one slice per series sized by the sum of the
    /// absolute Y values of its points. C1Chart instead draws one pie per point index, with each
    /// series giving that pie's slice. For example, series with Y values {1,-3} and {4} give slices
    /// of 4 and 4, each half the circle, starting at the top (-90 degrees).
    /// </summary>
    void DrawPie(Graphics g) {
      m_sectors.Clear();
      List<ChartDataSeries> list = new List<ChartDataSeries>(); List<double> vals = new List<double>(); double total = 0;
      foreach (ChartDataSeries s in ChartGroups.Group0.ChartData.SeriesList) {
        double v = 0;
        for (int i = 0; i < s.Count; i++) v += Math.Abs(s.YAt(i));
        list.Add(s); vals.Add(v); total += v;
      }
      if (total <= 0) return;
      bool labels = false;
      foreach (Label l in ChartLabels.LabelsCollection) labels |= l.Visible && l.Text.Length > 0;
      float d = Math.Min(m_plot.Width, m_plot.Height) * (labels ? 0.6f : 0.9f);
      int depth3d = ChartArea.PlotArea.View3D.Depth;
      float eh = depth3d > 0 ? d * 0.6f : d, depth = depth3d > 0 ? Math.Min(depth3d, d * 0.15f) : 0;
      RectangleF pr = new RectangleF(m_plot.X + (m_plot.Width - d) / 2, m_plot.Y + (m_plot.Height - eh - depth) / 2, d, eh);
      m_pieRect = pr;
      float start = -90;
      for (int k = 0; k < list.Count; k++) {
        float sweep = (float)(360 * vals[k] / total), mid = (start + sweep / 2) * (float)Math.PI / 180;
        Color c = list[k].LineStyle.Color;
        if (sweep > 0 && list[k].Display != SeriesDisplayEnum.Hide && !list[k].RaiseDraw(g)) {
          if (depth > 0)
            using (SolidBrush db = new SolidBrush(ControlPaint.Dark(c)))
              for (float z = depth; z > 0; z -= 1) g.FillPie(db, pr.X, pr.Y + z, pr.Width, pr.Height, start, sweep);
          using (SolidBrush b = new SolidBrush(c)) g.FillPie(b, pr.X, pr.Y, pr.Width, pr.Height, start, sweep);
          if (ChartGroups.Group0.ShowOutline) using (Pen p = new Pen(Color.White)) g.DrawPie(p, pr.X, pr.Y, pr.Width, pr.Height, start, sweep);
        }
        m_sectors.Add(new KeyValuePair<PointF, double>(new PointF(pr.X + pr.Width / 2 * (1 + (float)Math.Cos(mid)),
          pr.Y + pr.Height / 2 * (1 + (float)Math.Sin(mid))), mid));
        start += sweep;
      }
    }

    static PointF CompassDir(LabelCompassEnum c) {
      switch (c) {
        case LabelCompassEnum.East: return new PointF(1, 0);
        case LabelCompassEnum.West: return new PointF(-1, 0);
        case LabelCompassEnum.South: return new PointF(0, 1);
        case LabelCompassEnum.NorthEast: return new PointF(1, -1);
        case LabelCompassEnum.NorthWest: return new PointF(-1, -1);
        case LabelCompassEnum.SouthEast: return new PointF(1, 1);
        case LabelCompassEnum.SouthWest: return new PointF(-1, 1);
        case LabelCompassEnum.Center: return new PointF(0, 0);
        default: return new PointF(0, -1);
      }
    }

    void DrawLabels(Graphics g) {
      foreach (Label l in ChartLabels.LabelsCollection) {
        if (!l.Visible || l.Text.Length == 0) continue;
        AttachMethodData ad = l.AttachMethodData;
        if (ad.GroupIndex < 0 || ad.GroupIndex > 1) continue;
        ChartGroup grp = ChartGroups[ad.GroupIndex];
        PointF anchor, dir = CompassDir(l.Compass);
        if (l.AttachMethod == AttachMethodEnum.DataIndex) {
          if (ad.SeriesIndex < 0 || ad.SeriesIndex >= grp.ChartData.SeriesList.Count) continue;
          if (grp.ChartType == Chart2DTypeEnum.Pie) {
            if (ad.SeriesIndex >= m_sectors.Count) continue;
            anchor = m_sectors[ad.SeriesIndex].Key;
            double a = m_sectors[ad.SeriesIndex].Value;
            dir = new PointF((float)Math.Cos(a), (float)Math.Sin(a));
          }
          else {
            ChartDataSeries s = grp.ChartData.SeriesList[ad.SeriesIndex];
            if (ad.PointIndex < 0 || ad.PointIndex >= s.Count) continue;
            anchor = new PointF(MapX(s.XAt(ad.PointIndex)), MapY(grp.YAxis, s.YAt(ad.PointIndex)));
          }
        }
        else anchor = new PointF(MapX(ad.X), MapY(grp.YAxis, ad.Y));
        float len = (float)Math.Sqrt(dir.X * dir.X + dir.Y * dir.Y);
        PointF p = len > 0 ? new PointF(anchor.X + dir.X / len * l.Offset, anchor.Y + dir.Y / len * l.Offset) : anchor;
        SizeF sz = g.MeasureString(l.Text, l.Style.Font);
        bool turned = l.Style.Rotation == RotationEnum.Rotate90 || l.Style.Rotation == RotationEnum.Rotate270;
        SizeF box = turned ? new SizeF(sz.Height, sz.Width) : sz;
        float ax = dir.X > 0.3f ? 1 : dir.X < -0.3f ? -1 : 0, ay = dir.Y > 0.3f ? 1 : dir.Y < -0.3f ? -1 : 0;
        PointF center = new PointF(p.X + ax * box.Width / 2, p.Y + ay * box.Height / 2);
        using (SolidBrush b = new SolidBrush(l.Style.ForeColor)) {
          if (l.Connected) using (Pen lp = new Pen(l.Style.ForeColor)) g.DrawLine(lp, anchor, p);
          GraphicsState st = g.Save();
          g.TranslateTransform(center.X, center.Y);
          g.RotateTransform((int)l.Style.Rotation * 90);
          g.DrawString(l.Text, l.Style.Font, b, -sz.Width / 2, -sz.Height / 2);
          g.Restore(st);
        }
      }
    }

    RectangleF DoLegend(Graphics g, RectangleF r, bool paint) {
      if (!Legend.Visible) return r;
      bool pie = ChartGroups.Group0.ChartType == Chart2DTypeEnum.Pie;
      List<ChartDataSeries> items = new List<ChartDataSeries>();
      for (int gi = 0; gi < 2; gi++)
        foreach (ChartDataSeries s in ChartGroups[gi].ChartData.SeriesList)
          if (s.LegendEntry && s.Display != SeriesDisplayEnum.Hide && s.Label.Length > 0 && (!pie || gi == 0)) items.Add(s);
      if (items.Count == 0) return r;
      Font f = Legend.Style.Font;
      float lh = f.GetHeight(g) + 2, sw = lh * 1.5f;
      CompassEnum cmp = Legend.Compass;
      LegendOrientationEnum o = Legend.Orientation;
      bool vertical = o == LegendOrientationEnum.Vertical || o == LegendOrientationEnum.VerticalVariableItemHeight
        || (o == LegendOrientationEnum.Auto && (cmp == CompassEnum.East || cmp == CompassEnum.West));
      float[] widths = new float[items.Count]; float w = 0, h = 0;
      for (int i = 0; i < items.Count; i++) {
        widths[i] = sw + 6 + g.MeasureString(items[i].Label, f).Width + 6;
        if (vertical) { w = Math.Max(w, widths[i]); h += lh; } else { w += widths[i]; h = lh; }
      }
      PointF at;
      switch (cmp) {
        case CompassEnum.West: at = new PointF(r.X, r.Y + (r.Height - h) / 2); r.X += w + 4; r.Width -= w + 4; break;
        case CompassEnum.North: at = new PointF(r.X + (r.Width - w) / 2, r.Y); r.Y += h + 4; r.Height -= h + 4; break;
        case CompassEnum.South: at = new PointF(r.X + (r.Width - w) / 2, r.Bottom - h); r.Height -= h + 4; break;
        default: at = new PointF(r.Right - w, r.Y + (r.Height - h) / 2); r.Width -= w + 4; break;
      }
      if (!paint) return r;
      using (SolidBrush tb = new SolidBrush(Legend.Style.ForeColor))
        for (int i = 0; i < items.Count; i++) {
          ChartDataSeries s = items[i];
          RectangleF sr = new RectangleF(at.X + 2, at.Y + 2, sw, lh - 4);
          if (pie || s.Group.ChartType == Chart2DTypeEnum.Bar) using (SolidBrush b = new SolidBrush(s.LineStyle.Color)) g.FillRectangle(b, sr);
          else {
            if (s.LineStyle.Pattern != LinePatternEnum.None) using (Pen p = s.LineStyle.CreatePen()) g.DrawLine(p, sr.Left, sr.Top + sr.Height / 2, sr.Right, sr.Top + sr.Height / 2);
            DrawSymbol(g, s.SymbolStyle, new PointF(sr.Left + sr.Width / 2, sr.Top + sr.Height / 2));
          }
          g.DrawString(s.Label, f, tb, at.X + sw + 6, at.Y + 1);
          if (vertical) at.Y += lh; else at.X += widths[i];
        }
      return r;
    }
    #endregion
  }
}

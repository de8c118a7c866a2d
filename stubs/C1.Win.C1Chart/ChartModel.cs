// Stand-in for ComponentOne C1Chart (commercial WinForms chart library), namespace C1.Win.C1Chart:
// the chart object model (area, axes, groups, series, labels, legend, header) that the project's code fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1Chart {
  /// <summary>
  /// Imitates the C1Chart object model as a tree of parts (area, axes, groups, series, labels,
  /// legend and header), each holding its owning chart so that most setters call Changed and the
  /// chart repaints. Derived values are computed on demand. Auto axis limits are refreshed through
  /// the chart's UpdateScales before they are read. A series keeps its data range cached until its
  /// data change. The enums hold only the members listed here, fewer than the library defines.
  /// </summary>
  public enum Chart2DTypeEnum { XYPlot, Bar, Pie }
  public enum SymbolShapeEnum { None, Dot, Box, Tri, Diamond, Star, VerticalLine, HorizontalLine, Cross, Circle, Square, InvertedTri, DiagCross, OpenTri, OpenDiamond, OpenInvertedTri }
  public enum LinePatternEnum { None, Solid, Dash, Dot, DashDot, DashDotDot }
  public enum CompassEnum { North, South, East, West }
  public enum LegendOrientationEnum { Auto, Horizontal, Vertical, HorizontalVariableItemWidth, VerticalVariableItemHeight }
  public enum LabelCompassEnum { North, NorthEast, East, SouthEast, South, SouthWest, West, NorthWest, Orthogonal, Radial, Auto, Center }
  public enum AttachMethodEnum { DataCoordinate, DataIndex }
  public enum RotationEnum { Rotate0, Rotate90, Rotate180, Rotate270 }
  public enum FormatEnum { General, HourMinSec }
  public enum AnnotationMethodEnum { Values, ValueLabels }
  public enum TickMarksEnum { None, Outside }
  public enum SeriesDisplayEnum { Show, Hide }
  public enum BorderStyleEnum { None, Solid }
  [Flags] public enum PropertyPageFlags { None = 0, All = 0xFFFF }

  /// <summary>A part of a chart; changing it repaints the chart.</summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public abstract class PartBase {
    internal readonly C1Chart m_chart;
    internal PartBase(C1Chart chart) { m_chart = chart; }
    protected void Changed() { if (m_chart != null) m_chart.Changed(); }
  }

  public class BorderSettings : PartBase {
    BorderStyleEnum m_style;
    internal BorderSettings(C1Chart c) : base(c) { }
    public BorderStyleEnum BorderStyle { get { return m_style; } set { m_style = value; Changed(); } }
  }

  public class TextStyle : PartBase {
    Font m_font; Color m_fore = Color.Empty; RotationEnum m_rot; BorderSettings m_border;
    internal readonly TextStyle m_parent;
    internal TextStyle(C1Chart c, TextStyle parent) : base(c) { m_parent = parent; m_border = new BorderSettings(c); }
    public Font Font {
      get { return m_font ?? (m_parent != null ? m_parent.Font : m_chart.Font); }
      set { m_font = value; Changed(); }
    }
    public Color ForeColor {
      get { return !m_fore.IsEmpty ? m_fore : m_parent != null ? m_parent.ForeColor : m_chart.ForeColor; }
      set { m_fore = value; Changed(); }
    }
    public RotationEnum Rotation { get { return m_rot; } set { m_rot = value; Changed(); } }
    public BorderSettings Border { get { return m_border; } }
  }

  public class ChartLineStyle : PartBase {
    Color m_color; LinePatternEnum m_pattern = LinePatternEnum.Solid; int m_thickness = 1;
    internal ChartLineStyle(C1Chart c, Color color) : base(c) { m_color = color; }
    public Color Color { get { return m_color; } set { m_color = value; Changed(); } }
    public LinePatternEnum Pattern { get { return m_pattern; } set { m_pattern = value; Changed(); } }
    public int Thickness { get { return m_thickness; } set { m_thickness = value; Changed(); } }
    internal Pen CreatePen() {
      Pen p = new Pen(m_color, Math.Max(1, m_thickness));
      switch (m_pattern) {
        case LinePatternEnum.Dash: p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; break;
        case LinePatternEnum.Dot: p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot; break;
        case LinePatternEnum.DashDot: p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot; break;
        case LinePatternEnum.DashDotDot: p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot; break;
      }
      return p;
    }
  }

  /// <summary>Grid lines of an axis; Spacing 0 means the axis' major unit.</summary>
  public class GridLineSettings : ChartLineStyle {
    bool m_visible; double m_spacing;
    internal GridLineSettings(C1Chart c) : base(c, Color.LightGray) { }
    public bool Visible { get { return m_visible; } set { m_visible = value; Changed(); } }
    public double Spacing { get { return m_spacing; } set { m_spacing = value; Changed(); } }
  }

  public class SymbolSettings : PartBase {
    Color m_color, m_outline; SymbolShapeEnum m_shape = SymbolShapeEnum.None; int m_outlineWidth = 1, m_size = 5;
    internal SymbolSettings(C1Chart c, Color color) : base(c) { m_color = m_outline = color; }
    public Color Color { get { return m_color; } set { m_color = value; Changed(); } }
    public Color OutlineColor { get { return m_outline; } set { m_outline = value; Changed(); } }
    public SymbolShapeEnum Shape { get { return m_shape; } set { m_shape = value; Changed(); } }
    public int OutlineWidth { get { return m_outlineWidth; } set { m_outlineWidth = value; Changed(); } }
    public int Size { get { return m_size; } set { m_size = value; Changed(); } }
  }

  public class ValueLabel {
    public double NumericValue { get; set; }
    public string Text { get; set; }
  }

  public class ValueLabelList : PartBase, IEnumerable<ValueLabel> {
    readonly List<ValueLabel> m_list = new List<ValueLabel>();
    internal ValueLabelList(C1Chart c) : base(c) { }
    public void Add(ValueLabel label) { m_list.Add(label); Changed(); }
    public void Clear() { m_list.Clear(); Changed(); }
    public int Count { get { return m_list.Count; } }
    public IEnumerator<ValueLabel> GetEnumerator() { return m_list.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
  }

  /// <summary>
  /// A chart axis. Reading Min/Max/UnitMajor/UnitMinor while the matching Auto flag is on gives the value
  /// computed from the data; setting one of them turns its Auto flag off.
  /// </summary>
  public class Axis : PartBase {
    double m_min, m_max = 1, m_origin, m_major = 1, m_minor = 0.5, m_logBase = 10;
    bool m_autoMin = true, m_autoMax = true, m_autoOrigin = true, m_autoMajor = true, m_autoMinor = true, m_log;
    string m_text, m_annoFormatString; Font m_font; int m_thickness = 1;
    FormatEnum m_annoFormat; AnnotationMethodEnum m_annoMethod; TickMarksEnum m_tickMinor = TickMarksEnum.Outside;
    internal double effMin, effMax = 1, effMajor = 1, effMinor = 0.5;
    internal Axis(C1Chart c, string name) : base(c) {
      Name = name; GridMajor = new GridLineSettings(c); GridMinor = new GridLineSettings(c); ValueLabels = new ValueLabelList(c);
    }
    public string Name { get; set; }
    public double Min { get { return m_autoMin ? Eff(ref effMin) : m_min; } set { m_min = value; m_autoMin = false; Changed(); } }
    public double Max { get { return m_autoMax ? Eff(ref effMax) : m_max; } set { m_max = value; m_autoMax = false; Changed(); } }
    public double UnitMajor { get { return m_autoMajor ? Eff(ref effMajor) : m_major; } set { m_major = value; m_autoMajor = false; Changed(); } }
    public double UnitMinor { get { return m_autoMinor ? Eff(ref effMinor) : m_minor; } set { m_minor = value; m_autoMinor = false; Changed(); } }
    /// <summary>
    /// Origin reads back the stored value even while AutoOrigin is on, so it never gives a computed
    /// origin. C1Chart instead places the origin automatically while AutoOrigin is true.
    /// </summary>
    public double Origin { get { return m_origin; } set { m_origin = value; m_autoOrigin = false; Changed(); } }
    public bool AutoMin { get { return m_autoMin; } set { if (!value && m_autoMin) m_min = Min; m_autoMin = value; Changed(); } }
    public bool AutoMax { get { return m_autoMax; } set { if (!value && m_autoMax) m_max = Max; m_autoMax = value; Changed(); } }
    public bool AutoMajor { get { return m_autoMajor; } set { if (!value && m_autoMajor) m_major = UnitMajor; m_autoMajor = value; Changed(); } }
    public bool AutoMinor { get { return m_autoMinor; } set { if (!value && m_autoMinor) m_minor = UnitMinor; m_autoMinor = value; Changed(); } }
    public bool AutoOrigin { get { return m_autoOrigin; } set { m_autoOrigin = value; Changed(); } }
    public bool IsLogarithmic { get { return m_log; } set { m_log = value; Changed(); } }
    public double LogarithmicBase { get { return m_logBase; } set { m_logBase = value; Changed(); } }
    public string Text { get { return m_text; } set { m_text = value; Changed(); } }
    public string AnnoFormatString { get { return m_annoFormatString; } set { m_annoFormatString = value; Changed(); } }
    public FormatEnum AnnoFormat { get { return m_annoFormat; } set { m_annoFormat = value; Changed(); } }
    public AnnotationMethodEnum AnnoMethod { get { return m_annoMethod; } set { m_annoMethod = value; Changed(); } }
    public TickMarksEnum TickMinor { get { return m_tickMinor; } set { m_tickMinor = value; Changed(); } }
    public Font Font { get { return m_font ?? m_chart.Font; } set { m_font = value; Changed(); } }
    public int Thickness { get { return m_thickness; } set { m_thickness = value; Changed(); } }
    public GridLineSettings GridMajor { get; private set; }
    public GridLineSettings GridMinor { get; private set; }
    public ValueLabelList ValueLabels { get; private set; }
    public void SetMinMax(double min, double max) { m_min = min; m_max = max; m_autoMin = m_autoMax = false; Changed(); }

    double Eff(ref double field) { m_chart.UpdateScales(); return field; }

    /// <summary>Computes the shown range from the data range lo..hi (auto values are rounded to the major unit).</summary>
    internal void Scale(double lo, double hi) {
      double min = m_autoMin ? lo : m_min, max = m_autoMax ? hi : m_max;
      if (m_log) {
        double b = m_logBase > 1 ? m_logBase : 10;
        if (m_autoMin) min = min > 0 ? Math.Pow(b, Math.Floor(Math.Log(min, b))) : 1;
        if (m_autoMax) max = max > 0 ? Math.Pow(b, Math.Ceiling(Math.Log(max, b))) : min * b;
        if (max <= min) max = min * b;
        effMin = min; effMax = max; effMajor = m_autoMajor ? b : m_major; effMinor = m_autoMinor ? effMajor / 2 : m_minor;
        return;
      }
      if (max <= min) {
        double d = min == 0 ? 1 : Math.Abs(min) * 0.1;
        if (m_autoMax) max = min + d; else if (m_autoMin) min = max - d; else max = min + d;
      }
      double major = m_autoMajor || m_major <= 0 || (max - min) / m_major > 100 ? Nice((max - min) / 6) : m_major;
      if (m_autoMin) min = Math.Floor(min / major + 1e-9) * major;
      if (m_autoMax) max = Math.Ceiling(max / major - 1e-9) * major;
      if (max <= min) max = min + major;
      double minor = m_autoMinor || m_minor <= 0 || (max - min) / m_minor > 500 ? major / 2 : m_minor;
      effMin = min; effMax = max; effMajor = major; effMinor = minor;
    }

    internal static double Nice(double x) {
      if (!(x > 0) || double.IsInfinity(x)) return 1;
      double p = Math.Pow(10, Math.Floor(Math.Log10(x))), f = x / p;
      return (f < 1.5 ? 1 : f < 3 ? 2 : f < 7 ? 5 : 10) * p;
    }

    /// <summary>Position of v in the shown range: 0 at Min, 1 at Max (log-aware, clamped for GDI+).</summary>
    internal double Frac(double v) {
      double lo = effMin, hi = effMax;
      if (m_log) {
        double b = m_logBase > 1 ? m_logBase : 10;
        lo = Math.Log(lo, b); hi = Math.Log(hi, b); v = v > 0 ? Math.Log(v, b) : lo - 1000;
      }
      double f = hi != lo ? (v - lo) / (hi - lo) : 0;
      return double.IsNaN(f) ? 0 : Math.Max(-1000, Math.Min(1000, f));
    }

    internal List<double> Ticks(double step) {
      List<double> t = new List<double>();
      if (m_log) {
        double b = m_logBase > 1 ? m_logBase : 10;
        for (double v = effMin; v <= effMax * 1.0000001 && t.Count < 100; v *= b) t.Add(v);
        return t;
      }
      if (!(step > 0)) return t;
      for (double k = Math.Ceiling(effMin / step - 1e-9); k * step <= effMax + step * 1e-9 && t.Count < 500; k++) t.Add(k * step);
      return t;
    }

    internal string Anno(double v) {
      if (m_annoFormat == FormatEnum.HourMinSec) {
        try { return DateTime.FromOADate(v).ToString(string.IsNullOrEmpty(m_annoFormatString) ? "HH:mm:ss" : m_annoFormatString); }
        catch (ArgumentException) { }
      }
      // no format set: as many decimals as the first two significant digits of the major step need
      if (effMajor > 0 && !m_log) v = Math.Round(v, Math.Max(0, Math.Min(15, 1 - (int)Math.Floor(Math.Log10(effMajor)))));
      return v.ToString("G10");
    }
  }

  public class MarginSettings : PartBase {
    internal MarginSettings(C1Chart c) : base(c) { Left = Top = Right = Bottom = 5; }
    /// <summary>
    /// Setting Left, Top, Right or Bottom on its own stores the value without calling Changed, so
    /// the chart does not repaint until something else changes; only SetMargins repaints. In
    /// C1Chart, a margin change redraws the chart.
    /// </summary>
    public int Left { get; set; }
    public int Top { get; set; }
    public int Right { get; set; }
    public int Bottom { get; set; }
    public void SetMargins(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; Changed(); }
  }

  public class View3D : PartBase {
    int m_depth, m_elevation;
    internal View3D(C1Chart c) : base(c) { }
    public int Depth { get { return m_depth; } set { m_depth = value; Changed(); } }
    public int Elevation { get { return m_elevation; } set { m_elevation = value; Changed(); } }
  }

  public class PlotArea : PartBase {
    internal PlotArea(C1Chart c) : base(c) { View3D = new View3D(c); }
    public View3D View3D { get; private set; }
    public Point Location { get { return Rectangle.Round(m_chart.m_plot).Location; } }
    public Size Size { get { return Rectangle.Round(m_chart.m_plot).Size; } }
  }

  /// <summary>The chart area: axes, plot area and margins. Location/Size are the last laid out ones unless set.</summary>
  public class AreaSettings : PartBase {
    internal Point m_location; internal Size m_size; internal bool m_explicit; internal Rectangle m_bounds;
    internal AreaSettings(C1Chart c) : base(c) {
      AxisX = new Axis(c, "AxisX"); AxisY = new Axis(c, "AxisY"); AxisY2 = new Axis(c, "AxisY2");
      Margins = new MarginSettings(c); PlotArea = new PlotArea(c); Style = new TextStyle(c, null);
    }
    public Axis AxisX { get; private set; }
    public Axis AxisY { get; private set; }
    public Axis AxisY2 { get; private set; }
    public MarginSettings Margins { get; private set; }
    public PlotArea PlotArea { get; private set; }
    public TextStyle Style { get; private set; }
    public Point Location { get { return m_explicit ? m_location : m_bounds.Location; } set { m_location = value; m_explicit = true; if (m_size.IsEmpty) m_size = m_bounds.Size; Changed(); } }
    public Size Size { get { return m_explicit ? m_size : m_bounds.Size; } set { m_size = value; m_explicit = true; Changed(); } }
  }

  public class BarSettings : PartBase {
    int m_clusterWidth = 50;
    internal BarSettings(C1Chart c) : base(c) { }
    public int ClusterWidth { get { return m_clusterWidth; } set { m_clusterWidth = value; Changed(); } }
  }

  public class ChartGroup : PartBase {
    Chart2DTypeEnum m_type; bool m_outline = true, m_stacked, m_use3D;
    internal readonly int m_index;
    internal ChartGroup(C1Chart c, int index) : base(c) { m_index = index; ChartData = new ChartData(this); Bar = new BarSettings(c); }
    public ChartData ChartData { get; private set; }
    public Chart2DTypeEnum ChartType { get { return m_type; } set { m_type = value; Changed(); } }
    public bool ShowOutline { get { return m_outline; } set { m_outline = value; Changed(); } }
    public bool Stacked { get { return m_stacked; } set { m_stacked = value; Changed(); } }
    public bool Use3D { get { return m_use3D; } set { m_use3D = value; Changed(); } }
    public BarSettings Bar { get; private set; }
    internal Axis YAxis { get { return m_index == 0 ? m_chart.ChartArea.AxisY : m_chart.ChartArea.AxisY2; } }
    /// <summary>Converts data coordinates of this group to pixels of the last layout; true when inside the plot area.</summary>
    public bool DataCoordToCoord(double x, double y, ref float cx, ref float cy) {
      m_chart.EnsureLayout();
      cx = m_chart.MapX(x); cy = m_chart.MapY(YAxis, y);
      RectangleF plot = m_chart.m_plot;
      return plot.Contains(cx, cy);
    }
  }

  public class GroupList : PartBase {
    readonly ChartGroup[] m_groups;
    internal GroupList(C1Chart c) : base(c) { m_groups = new[] { new ChartGroup(c, 0), new ChartGroup(c, 1) }; }
    public ChartGroup Group0 { get { return m_groups[0]; } }
    public ChartGroup Group1 { get { return m_groups[1]; } }
    public ChartGroup this[int index] { get { return m_groups[index]; } }
  }

  public class ChartData : PartBase {
    internal ChartData(ChartGroup g) : base(g.m_chart) { SeriesList = new SeriesList(g); }
    public SeriesList SeriesList { get; private set; }
  }

  public class SeriesList : PartBase, IEnumerable<ChartDataSeries> {
    static readonly Color[] s_palette = { Color.DarkBlue, Color.DarkRed, Color.DarkGreen, Color.DarkOrange, Color.Purple, Color.Teal, Color.Olive, Color.Brown };
    readonly List<ChartDataSeries> m_list = new List<ChartDataSeries>();
    readonly ChartGroup m_group;
    internal SeriesList(ChartGroup g) : base(g.m_chart) { m_group = g; }
    public ChartDataSeries AddNewSeries() {
      ChartDataSeries s = new ChartDataSeries(m_group, s_palette[m_list.Count % s_palette.Length]);
      m_list.Add(s); Changed(); return s;
    }
    public void Remove(ChartDataSeries s) { m_list.Remove(s); Changed(); }
    public void Clear() { m_list.Clear(); Changed(); }
    public int IndexOf(ChartDataSeries s) { return m_list.IndexOf(s); }
    public int Count { get { return m_list.Count; } }
    public ChartDataSeries this[int index] { get { return m_list[index]; } }
    public IEnumerator<ChartDataSeries> GetEnumerator() { return m_list.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
  }

  /// <summary>One coordinate (X or Y) of a series.</summary>
  public class CoordinateList {
    readonly ChartDataSeries m_series; internal readonly List<double> m_values = new List<double>();
    internal CoordinateList(ChartDataSeries s) { m_series = s; }
    internal static double ToDouble(object v) { return v is DateTime ? ((DateTime)v).ToOADate() : Convert.ToDouble(v); }
    public int Length { get { return m_values.Count; } }
    public void Add(object value) { m_values.Add(ToDouble(value)); m_series.DataChanged(); }
    public void CopyDataIn(object array) {
      m_values.Clear();
      if (array is IEnumerable) foreach (object v in (IEnumerable)array) m_values.Add(ToDouble(v));
      m_series.DataChanged();
    }
    public void CopyTo(Array array, int index) {
      for (int i = 0; i < m_values.Count; i++) array.SetValue(Convert.ChangeType(m_values[i], array.GetType().GetElementType()), index + i);
    }
    public object this[int index] { get { return m_values[index]; } set { m_values[index] = ToDouble(value); m_series.DataChanged(); } }
  }

  /// <summary>The series' points as PointF values (X and Y together).</summary>
  public class PointList {
    readonly ChartDataSeries m_s;
    internal PointList(ChartDataSeries s) { m_s = s; DataType = typeof(PointF); }
    public Type DataType { get; set; }
    public int Length {
      get { return m_s.Count; }
      set {
        foreach (List<double> l in new[] { m_s.X.m_values, m_s.Y.m_values }) {
          if (l.Count > value) l.RemoveRange(value, l.Count - value);
          while (l.Count < value) l.Add(0);
        }
        m_s.DataChanged();
      }
    }
    public object this[int index] {
      get { return new PointF((float)m_s.X.m_values[index], (float)m_s.Y.m_values[index]); }
      set { PointF p = (PointF)value; m_s.X.m_values[index] = p.X; m_s.Y.m_values[index] = p.Y; m_s.DataChanged(); }
    }
    public void Add(PointF p) {
      int n = m_s.Count;
      m_s.X.m_values.RemoveRange(n, m_s.X.m_values.Count - n); m_s.Y.m_values.RemoveRange(n, m_s.Y.m_values.Count - n);
      m_s.X.m_values.Add(p.X); m_s.Y.m_values.Add(p.Y); m_s.DataChanged(p.X, p.Y);
    }
    public void Clear() { m_s.X.m_values.Clear(); m_s.Y.m_values.Clear(); m_s.DataChanged(); }
  }

  public class DrawSeriesEventArgs : EventArgs {
    public DrawSeriesEventArgs(ChartDataSeries series, Graphics graphics) { Series = series; Graphics = graphics; }
    public ChartDataSeries Series { get; private set; }
    public Graphics Graphics { get; private set; }
    public bool Cancel { get; set; }
  }
  public delegate void DrawSeriesEventHandler(object sender, DrawSeriesEventArgs e);

  public class ChartDataSeries : PartBase {
    string m_label = ""; bool m_legendEntry = true; SeriesDisplayEnum m_display;
    double m_minX, m_maxX, m_minY, m_maxY; bool m_rangeValid;
    internal ChartDataSeries(ChartGroup g, Color color) : base(g.m_chart) {
      Group = g; LineStyle = new ChartLineStyle(g.m_chart, color); SymbolStyle = new SymbolSettings(g.m_chart, color);
      X = new CoordinateList(this); Y = new CoordinateList(this); PointData = new PointList(this);
    }
    public ChartGroup Group { get; private set; }
    public ChartLineStyle LineStyle { get; private set; }
    public SymbolSettings SymbolStyle { get; private set; }
    public CoordinateList X { get; private set; }
    public CoordinateList Y { get; private set; }
    public PointList PointData { get; private set; }
    public string Label { get { return m_label; } set { m_label = value ?? ""; Changed(); } }
    public bool LegendEntry { get { return m_legendEntry; } set { m_legendEntry = value; Changed(); } }
    public SeriesDisplayEnum Display { get { return m_display; } set { m_display = value; Changed(); } }
    public string TooltipText { get; set; }
    public string TooltipTextLegend { get; set; }
    public object Tag { get; set; }
    public event DrawSeriesEventHandler Draw;
    public double MinX { get { Range(); return m_minX; } }
    public double MaxX { get { Range(); return m_maxX; } }
    public double MinY { get { Range(); return m_minY; } }
    public double MaxY { get { Range(); return m_maxY; } }

    internal int Count { get { return Math.Min(X.m_values.Count, Y.m_values.Count); } }
    internal double XAt(int i) { return X.m_values[i]; }
    internal double YAt(int i) { return Y.m_values[i]; }
    internal void DataChanged() { m_rangeValid = false; Changed(); }
    internal void DataChanged(double x, double y) {
      if (m_rangeValid) {
        if (Count == 1) { m_minX = m_maxX = x; m_minY = m_maxY = y; }
        else { m_minX = Math.Min(m_minX, x); m_maxX = Math.Max(m_maxX, x); m_minY = Math.Min(m_minY, y); m_maxY = Math.Max(m_maxY, y); }
      }
      Changed();
    }
    void Range() {
      if (m_rangeValid) return;
      int n = Count;
      m_minX = m_minY = n > 0 ? double.MaxValue : double.NaN; m_maxX = m_maxY = n > 0 ? double.MinValue : double.NaN;
      for (int i = 0; i < n; i++) {
        double x = XAt(i), y = YAt(i);
        if (x < m_minX) m_minX = x; if (x > m_maxX) m_maxX = x; if (y < m_minY) m_minY = y; if (y > m_maxY) m_maxY = y;
      }
      m_rangeValid = true;
    }
    /// <summary>Raises Draw; true when a handler drew the series itself.</summary>
    internal bool RaiseDraw(Graphics g) {
      if (Draw == null) return false;
      DrawSeriesEventArgs e = new DrawSeriesEventArgs(this, g);
      Draw(m_chart, e);
      return e.Cancel;
    }
  }

  public class AttachMethodData : PartBase {
    int m_group, m_series, m_point; double m_x, m_y;
    internal AttachMethodData(C1Chart c) : base(c) { }
    public int GroupIndex { get { return m_group; } set { m_group = value; Changed(); } }
    public int SeriesIndex { get { return m_series; } set { m_series = value; Changed(); } }
    public int PointIndex { get { return m_point; } set { m_point = value; Changed(); } }
    public double X { get { return m_x; } set { m_x = value; Changed(); } }
    public double Y { get { return m_y; } set { m_y = value; Changed(); } }
  }

  public class Label : PartBase {
    AttachMethodEnum m_attach; string m_text = ""; LabelCompassEnum m_compass = LabelCompassEnum.North; bool m_connected, m_visible = true; int m_offset;
    internal Label(C1Chart c, TextStyle defaultStyle) : base(c) { AttachMethodData = new AttachMethodData(c); Style = new TextStyle(c, defaultStyle); }
    public AttachMethodEnum AttachMethod { get { return m_attach; } set { m_attach = value; Changed(); } }
    public AttachMethodData AttachMethodData { get; private set; }
    public string Text { get { return m_text; } set { m_text = value ?? ""; Changed(); } }
    public LabelCompassEnum Compass { get { return m_compass; } set { m_compass = value; Changed(); } }
    public bool Connected { get { return m_connected; } set { m_connected = value; Changed(); } }
    public int Offset { get { return m_offset; } set { m_offset = value; Changed(); } }
    public bool Visible { get { return m_visible; } set { m_visible = value; Changed(); } }
    public TextStyle Style { get; private set; }
  }

  public class LabelList : PartBase, IEnumerable<Label> {
    readonly List<Label> m_list = new List<Label>(); readonly ChartLabels m_owner;
    internal LabelList(ChartLabels owner) : base(owner.m_chart) { m_owner = owner; }
    public Label AddNewLabel() { Label l = new Label(m_chart, m_owner.DefaultLabelStyle); m_list.Add(l); Changed(); return l; }
    public void Clear() { m_list.Clear(); Changed(); }
    public int Count { get { return m_list.Count; } }
    public Label this[int index] { get { return m_list[index]; } }
    public IEnumerator<Label> GetEnumerator() { return m_list.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
  }

  public class ChartLabels : PartBase {
    internal ChartLabels(C1Chart c) : base(c) { DefaultLabelStyle = new TextStyle(c, null); LabelsCollection = new LabelList(this); }
    public TextStyle DefaultLabelStyle { get; private set; }
    public LabelList LabelsCollection { get; private set; }
  }

  /// <summary>The chart header. An empty Size means "as tall as the text"; a set height of 0 hides it.</summary>
  public class TitleSettings : PartBase {
    string m_text = ""; Size m_size; bool m_visible = true;
    internal TitleSettings(C1Chart c) : base(c) { Style = new TextStyle(c, null); }
    public string Text { get { return m_text; } set { m_text = value ?? ""; Changed(); } }
    public bool Visible { get { return m_visible; } set { m_visible = value; Changed(); } }
    public TextStyle Style { get; private set; }
    public Size Size {
      get { return m_size.IsEmpty ? new Size(m_chart.Width, Height(null)) : m_size; }
      set { m_size = value; Changed(); }
    }
    internal int Height(Graphics g) {
      if (!m_size.IsEmpty) return m_size.Height;
      if (!m_visible || m_text.Length == 0) return 0;
      return (int)Math.Ceiling(g != null ? Style.Font.GetHeight(g) : Style.Font.GetHeight()) + 4;
    }
  }

  public class Legend : PartBase {
    CompassEnum m_compass = CompassEnum.East; bool m_visible; LegendOrientationEnum m_orientation;
    internal Legend(C1Chart c) : base(c) { Style = new TextStyle(c, null); }
    public CompassEnum Compass { get { return m_compass; } set { m_compass = value; Changed(); } }
    public bool Visible { get { return m_visible; } set { m_visible = value; Changed(); } }
    public LegendOrientationEnum Orientation { get { return m_orientation; } set { m_orientation = value; Changed(); } }
    public TextStyle Style { get; private set; }
  }

  /// <summary>Mouse interaction settings; kept as given (the project pans and zooms with its own controllers).</summary>
  public class InteractionSettings : PartBase {
    internal InteractionSettings(C1Chart c) : base(c) { RotateData = ScaleData = TranslationData = ZoomData = "AxesXY;None;None"; }
    public bool Enabled { get; set; }
    public string RotateData { get; set; }
    public string ScaleData { get; set; }
    public string TranslationData { get; set; }
    public string ZoomData { get; set; }
  }
}

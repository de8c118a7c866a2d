/*
 * A user control that hosts a C1Chart and draws each added ellipse as a filled, rotated shape in
 * place of the chart's normal series body. AddEllipse creates a one-point series in group 0 and
 * stores the ellipse's geometry in the series Tag. It hooks OnDataSeriesDraw to that series and
 * attaches a label by series index. While the chart paints, the handler turns data units into
 * pixels, builds the ellipse path, applies rotation, scaling and translation, fills it and marks
 * the series as drawn. Title, position, legend and label settings are passed on to the inner
 * chart, or kept as defaults for labels created later.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.C1Chart;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.controls.chart.axes;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart {
  /// <summary>
  /// Диаграмма облака, множества еллипсов.
  /// </summary>
  [ToolboxItem(false)]
  public class CloudsCtrl : UserControl, IClouds, ILegends, ILabels, IPaintContent {
    protected C1.Win.C1Chart.C1Chart m_Clouds;  // Диаграмма облака, множества еллипсов.

    /// <summary>
    /// Wraps m_Clouds, so it can only be built after InitializeComponent has created the chart; the
    /// Axes property exposes it.
    /// </summary>
    protected Axes m_Axes;

    private System.ComponentModel.Container components = null;    // Components object.
    
    #region Component Designer generated code
    ///
    /// <summary>
    /// Требуется для инициализации InitializeComponent.
    /// </summary>
    ///
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager __designerLayout = new System.ComponentModel.ComponentResourceManager(typeof(CloudsCtrl));
      this.m_Clouds = new C1.Win.C1Chart.C1Chart();
      ((System.ComponentModel.ISupportInitialize)(this.m_Clouds)).BeginInit();
      this.SuspendLayout();
      //       
      // m_Clouds
      //       
      this.m_Clouds.BackColor = System.Drawing.Color.White;
      this.m_Clouds.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_Clouds.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
      this.m_Clouds.Location = new System.Drawing.Point(0, 0);
      this.m_Clouds.Name = "m_Clouds";
      this.m_Clouds.PropBag = __designerLayout.GetString("m_Clouds.PropBag");
      this.m_Clouds.Size = new System.Drawing.Size(560, 336);
      this.m_Clouds.TabIndex = 0;
      this.m_Clouds.UseDoubleBuffer = true;
      //      
      // CloudsCtrl
      //      
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.m_Clouds);
      this.Enabled = false;
      this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.Name = "CloudsCtrl";
      this.Size = new System.Drawing.Size(560, 336);
      ((System.ComponentModel.ISupportInitialize)(this.m_Clouds)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #region Variables
    /// <summary>
    /// Copied into each label when AddEllipse creates it, so changing these later leaves existing
    /// labels as they are.
    /// </summary>
    private bool m_DefaultLabelsVisible = true;
    private int m_DefaultLabelsOffset = 20;
    #endregion

    #region Constructors and Destructors

    
    /// <summary>
    /// InitializeComponent must run first because it creates m_Clouds. Clearing both groups and all
    /// labels means the first AddEllipse gets series index 0 and label index 0, and from then on
    /// every label index matches its series index.
    /// </summary>
    public CloudsCtrl() {
      InitializeComponent();

      m_Axes = new Axes(m_Clouds);

      // Удалим серии графика.
      m_Clouds.ChartGroups.Group0.ChartData.SeriesList.Clear();
      m_Clouds.ChartGroups.Group1.ChartData.SeriesList.Clear();

      // Удаляем подписи. Добавлять буду при добавлении сектора.
      m_Clouds.ChartLabels.LabelsCollection.Clear();
    }

    /// <summary>
    /// Chains to the default constructor, so the chart exists before its header, location and size
    /// are set.
    /// </summary>
    public CloudsCtrl(string title, int x, int y, int width, int height)
      : this() {
      m_Clouds.Header.Text = title;

      this.Location = new Point(x, y);
      this.Size = new Size(width, height);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }
    #endregion

    #region Realize IPaintContent

    /// <summary>
    /// Sets anti-aliasing on the chart and leaves it on, then renders the whole chart into the
    /// given Graphics and rectangle.
    /// </summary>
    public void PaintContent(Graphics g, Rectangle rect) {
      m_Clouds.UseAntiAlias = true;
      m_Clouds.Draw(g, rect);
    }

    #endregion

    /// <summary>
    /// Center (x, y) in data units, half-axes a and b in X data units, and rotation angle in
    /// degrees. OnDataSeriesDraw reads all of these from the series Tag.
    /// </summary>
    private class Ellipse {
      public double x;
      public double y;
      public double a;
      public double b;
      public double angle;
      public Color color;

      public Ellipse(double x, double y, double a, double b, double angle, Color color) {
        this.x = x;
        this.y = y;
        this.a = a;
        this.b = b;
        this.angle = angle;
        this.color = color;
      }
    }

    /// <summary>
    /// Holds only Ellipse objects, because Add accepts nothing else; the indexer's cast therefore
    /// returns the stored item, and an index out of range throws from ArrayList.
    /// </summary>
    private class Ellipses : IEnumerable {
      private ArrayList arr;

      public Ellipses() {
        arr = new ArrayList();
      }

      public void Add(Ellipse e) {
        arr.Add(e);
      }

      public void Remove(Ellipse e) {
        arr.Remove(e);
      }

      public void RemoveAt(Int32 index) {
        arr.RemoveAt(index);
      }

      public Int32 Count() {
        return arr.Count;
      }

      public void Clear() {
        arr.Clear();
      }

      #region IEnumerable Members
      public IEnumerator GetEnumerator() {
        return arr.GetEnumerator();
      }
      #endregion

      public Ellipse this[int index] {
        get {
          return (arr[index] as Ellipse);
        }
      }
    }

    #region #custoum drawing
    /// <summary>
    /// The draw handler for every series created by AddEllipse. It measures how many pixels one
    /// data unit spans on each axis and sizes the ellipse in X pixels. It then squashes or
    /// stretches the ellipse vertically by the Y/X pixel ratio. Rotation, that scale and the move
    /// to the center are all applied by one matrix.
    /// </summary>
    private void OnDataSeriesDraw(object sender, DrawSeriesEventArgs e) {
      // Серия, объекты графика.
      ChartDataSeries series = e.Series;
      Graphics g = e.Graphics;

      // Some variables
      ChartGroup group = series.Group;
      float x1 = 0, x2 = 1, y1 = 0, y2 = 1;

      // Convert chart data coordinates (0, 0) and (1, 1) to graphic coordinates
      group.DataCoordToCoord(0.0, 0.0, ref x1, ref y1);
      group.DataCoordToCoord(1.0, 1.0, ref x2, ref y2);

      // Get the size of a coordinate cell
      float cellWidth = (x2 - x1);
      float cellHeight = (y2 - y1);

      // Example: if (0,0) maps to pixel (50,300) and (1,1) to (150,200), cellWidth is 100,
      // cellHeight is -100 and heightFactor is -1, which flips the path vertically.
      float heightFactor = (cellHeight / cellWidth);

      // Extract the element
      Ellipse ell = (Ellipse)series.Tag;
      // A zero half-axis returns before Cancel is set, so the chart draws that series its own way.
      // The cast assumes Tag was set by AddEllipse.
      if (ell.a == 0 || ell.b == 0) return;

      // Set the brush color
      SolidBrush brush = new SolidBrush(ell.color);


      // Construct the path for drawing.
      GraphicsPath path = new GraphicsPath();
      // Maps the angle into [-90, 90]; for example, 200 becomes 20 and 100 becomes -80. An ellipse
      // turned by 180 degrees looks the same, so the shape does not change.
      float deg = (float)(Math.IEEERemainder(ell.angle, 180));

      float a, b;
      a = (float)ell.a * cellWidth;
      // Both half-axes use cellWidth; the vertical correction comes later from heightFactor in the
      // matrix.
      b = (float)ell.b * cellWidth;

      // Centered on the origin so the rotation turns the ellipse about its own center.
      path.AddEllipse(-a, -b, 2.0f * a, 2.0f * b);

      // Use a matrix to apply rotation and translation of path.
      float xg=0;
      float yg=0;

      group.DataCoordToCoord(ell.x, ell.y, ref xg, ref yg);

      // Each call prepends, so points are rotated first, then scaled by heightFactor, then moved
      // to (xg, yg). With a negative heightFactor, the flip reverses the on-screen direction of
      // the rotation.
      Matrix matrix = new Matrix();
      matrix.Translate(xg, yg);
      matrix.Scale(1, heightFactor);
      matrix.Rotate(deg);

      path.Transform(matrix);

      // Do the actual filling
      g.FillPath(brush, path);

      // Indicate that the body has been drawn.
      e.Cancel = true;
    }
    #endregion

    #region ICloud Members

    public String Title {
      get { return m_Clouds.Header.Text; }
      set { m_Clouds.Header.Text = value; }
    }

    public Font TitleFont {
      get { return m_Clouds.Header.Style.Font; }
      set { m_Clouds.Header.Style.Font = value; }
    }

    /// <summary>
    /// The float is truncated to whole pixels; the header width stays as it is.
    /// </summary>
    public float TitleHeight {
      get { return m_Clouds.Header.Size.Height; }
      set { m_Clouds.Header.Size = new Size(m_Clouds.Header.Size.Width, (int)value); }
    }

    /// <summary>
    /// Truncated to an int on set, like Y and the explicit Width and Height.
    /// </summary>
    public float X {
      get { return this.Location.X; }
      set { this.Location = new Point((int)value, this.Location.Y); }
    }

    public float Y {
      get { return this.Location.Y; }
      set { this.Location = new Point(this.Location.X, (int)value); }
    }

    float IVisualElement.Width {
      get { return this.Width; }
      set { this.Width = (int)value; }
    }

    float IVisualElement.Height {
      get { return this.Size.Height; }
      set { this.Height = (int)value; }
    }

    /// <summary>
    /// Добавление эллипса.
    /// </summary>
    public Int32 AddEllipse(double x, double y, double a, double b, double gamma, Color color, string text) {
      // Each call adds one series with one point at the ellipse center, the Ellipse in its Tag,
      // and the custom draw handler. It also adds one label bound to that series' point 0. The
      // return value is the series index, and gamma is the rotation in degrees.
      ChartGroup group = m_Clouds.ChartGroups.Group0;
      ChartData data = group.ChartData;
      ChartDataSeries sr = data.SeriesList.AddNewSeries();

      sr.Tag = new Ellipse(x, y, a, b, gamma, color);

      #region Setup data
      sr.LineStyle.Color = color;
      sr.Label = text;
      
      // This point is what the DataIndex label below attaches to.
      sr.X.Add(x);
      sr.Y.Add(y);

      sr.Draw += new DrawSeriesEventHandler(OnDataSeriesDraw);
      #endregion

      #region Setup labels
      C1.Win.C1Chart.Label chartLabel = m_Clouds.ChartLabels.LabelsCollection.AddNewLabel();
      chartLabel.AttachMethod = AttachMethodEnum.DataIndex;

      chartLabel.AttachMethodData.GroupIndex = 0;
      chartLabel.AttachMethodData.PointIndex = 0;
      // Binds the label to the new series; PointIndex 0 is its only point.
      chartLabel.AttachMethodData.SeriesIndex = data.SeriesList.IndexOf(sr);

      chartLabel.Text = text;
      chartLabel.Compass = LabelCompassEnum.East;
      chartLabel.Connected = true;
      chartLabel.Offset = m_DefaultLabelsOffset;
      chartLabel.Visible = m_DefaultLabelsVisible;
      // Read at creation time, so a later change to DefaultFont leaves this label's font
      // unchanged.
      chartLabel.Style.Font = (this as ILabels).DefaultFont;
      #endregion

      return data.SeriesList.IndexOf(sr);
    }

    public TorreNia.LanveMex.methods.core.presentation.script.interfaces.IAxes Axes {
      get { return m_Axes; }
    }

    public ILegends Legends {
      get { return this as ILegends; }
    }

    public ILabels Labels {
      get { return this as ILabels; }
    }

    #endregion

    #region ILegends Members

    /// <summary>
    /// Translates between the library's enum and the interface's enum in both directions through
    /// Convert helpers.
    /// </summary>
    TorreNia.LanveMex.methods.core.presentation.script.interfaces.LegendCompassEnum ILegends.Compass {
      get { return Convert.CompassConvert(m_Clouds.Legend.Compass); }
      set { m_Clouds.Legend.Compass = Convert.CompassConvert(value); }
    }

    Font ILegends.Font {
      get { return m_Clouds.Legend.Style.Font; }
      set { m_Clouds.Legend.Style.Font = value; }
    }

    bool ILegends.Visible {
      get { return m_Clouds.Legend.Visible; }
      set { m_Clouds.Legend.Visible = value; }
    }

    TorreNia.LanveMex.methods.core.presentation.script.interfaces.LegendOrientationEnum ILegends.Orientation {
      get { return Convert.LegendOrientationConvert(m_Clouds.Legend.Orientation); }
      set { m_Clouds.Legend.Orientation = Convert.LegendOrientationConvert(value); }
    }

    #endregion

    #region ILabels Members

    /// <summary>
    /// Used only by AddEllipse for labels added after the change.
    /// </summary>
    int ILabels.DefaultOffset {
      get { return m_DefaultLabelsOffset; }
      set { m_DefaultLabelsOffset = value; }
    }

    bool ILabels.DefaultVisible {
      get { return m_DefaultLabelsVisible; }
      set { m_DefaultLabelsVisible = value; }
    }

    /// <summary>
    /// This is the chart-wide default label style; AddEllipse also copies it into each new label.
    /// </summary>
    Font ILabels.DefaultFont {
      get { return m_Clouds.ChartLabels.DefaultLabelStyle.Font; }
      set { m_Clouds.ChartLabels.DefaultLabelStyle.Font = value; }
    }

    /// <summary>
    /// The index is a label index, which equals the series index returned by AddEllipse. Each
    /// access makes a new wrapper around the same chart label.
    /// </summary>
    ILabel ILabels.this[int index] {
      get { return new CostomLabel(m_Clouds.ChartLabels.LabelsCollection[index]); }
    }

    /// <summary>
    /// Exposes only the text; writes go straight to the chart label.
    /// </summary>
    private class CostomLabel : ILabel {
      private C1.Win.C1Chart.Label m_Label;

      public CostomLabel(C1.Win.C1Chart.Label label) {
        m_Label = label;
      }

      string ILabel.Text {
        get { return m_Label.Text; }
        set { m_Label.Text = value; }
      }
    }

    #endregion

    #region IVisualElemen Members

    /// <summary>
    /// Maps to the control's own Name.
    /// </summary>
    string IVisualElement.Name {
        get { return this.Name; }
        set { this.Name = value; }
    }

    #endregion
  }
}

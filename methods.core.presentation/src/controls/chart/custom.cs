/*
 * Adapts a C1Chart control and a set of report components to the script interfaces, and lists the
 * script files of a method. ChartCtrl adds series to two chart groups, either from arrays or from
 * a function sampled over a range. It keeps the combined data range per axis so that
 * time-annotated axes can pick a format. BarChartCtrl reuses the same path with bar rendering.
 * StandardExternalScriptEnumerator builds one handler per matching file in a folder at
 * construction and picks a default. ReportElementWrapper and ShapeWrapper expose report control
 * geometry in the document's metric unit and convert to and from the library's internal unit on
 * every access.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart {
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  
  using C1.Win.C1Chart;

  using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
  using log4net;
  using LinePatternEnum = TorreNia.LanveMex.methods.core.presentation.script.interfaces.LinePatternEnum;
  using LegendOrientationEnum = TorreNia.LanveMex.methods.core.presentation.script.interfaces.LegendOrientationEnum;
  using Convert = TorreNia.LanveMex.methods.core.presentation.script.Convert;
  
  /// <summary>
  /// Series added through AddChart go to group 0 and widen the Y range. Series added through
  /// AddSecondChart go to group 1 and widen the Y2 range. Both kinds widen the shared X range.
  /// </summary>
  public class ChartCtrl : C1Chart, IChart, IVisualElement, IPaintContent {
    /// <summary>
    /// Built in the constructor. It must exist before any series is added, because
    /// UpdateGlobalMinMax reads its axes and calls their time format update.
    /// </summary>
    protected Axes m_Axes;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.ComponentModel.IContainer components;
    
    /// <summary>
    /// Both handlers are created with the control and bound to mouse buttons at the end of the
    /// constructor: the left button pans and the right button zooms.
    /// </summary>
    private ChartCtrlMouseController m_ZoomController = new ChartCtrlMouseZoomController();
    private ChartCtrlMouseController m_PanController = new ChartCtrlMousePanController();
    /// <summary>
    /// Running data ranges over every series added from arrays. The X range is shared by both
    /// groups, minMaxY collects group 0 and minMaxY2 collects every other group.
    /// </summary>
    private AxisMinMax minMaxX = new AxisMinMax();
    private AxisMinMax minMaxY = new AxisMinMax();
    private AxisMinMax minMaxY2 = new AxisMinMax();
    private ILog log = LogManager.GetLogger(typeof(ChartCtrl));
    
    public ChartCtrl() {
      // Runs first, so the component settings (interaction, double buffering, resources) are in
      // place before the margins, groups and labels are reset below.
      InitializeComponent();
      // убираем расположенные по умолчанию отступы
      ChartArea.Margins.SetMargins(0, 0, 0, 0);
      Margin = new System.Windows.Forms.Padding(0);
      Padding = new System.Windows.Forms.Padding(0);

      m_Axes = new Axes(this);

      // сброс количества графиков я типа по умолчанию
      ChartGroups.Group0.ChartData.SeriesList.Clear();
      // The default series of both groups are removed and both groups are switched to XY plots. A
      // new chart therefore starts empty, and each Add call creates the first series of its group.
      ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
      ChartGroups.Group1.ChartData.SeriesList.Clear();
      ChartGroups.Group1.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
      
      // сброс количества меток
      ChartLabels.LabelsCollection.Clear();

      // Панорамирование, Зумирование
      m_PanController.Attach(this, MouseButtons.Left);
      m_ZoomController.Attach(this, MouseButtons.Right);
    }
    /// <summary>
    /// Runs the full default setup first, then sets the header text, the position and the size in
    /// pixels.
    /// </summary>
    public ChartCtrl(string title, int x, int y, int width, int height) : this() {
      Header.Text = title;      
      Location = new Point(x, y);
      Size = new Size(width, height);
    }
    /// <summary>
    /// Disposes the component container, which owns the tooltip, before passing control to the
    /// chart's own cleanup.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if( disposing ) {
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    /// <summary>
    /// Reads group 0 only but writes both groups, so the two groups share one chart type when it is
    /// set through here.
    /// </summary>
    public C1.Win.C1Chart.Chart2DTypeEnum ChartType {
      get {
        return ChartGroups[0].ChartType;
      }
      set {
        ChartGroups.Group0.ChartType = ChartGroups.Group1.ChartType = value;
      }
    }
    public bool AllowInteraction {
      get {
        return Interaction.Enabled;
      }
      set {
        Interaction.Enabled = value;
      }
    }

    /// <summary>
    /// первый график (привязан к левой оси)
    /// </summary>
    public IChartDataSeries AddChart(double[] x, double[] y, Color color) {
      return AddChartInternal(ChartGroups.Group0, x, y, color);
    }
    /// <summary>
    /// второй график (привязан к правой оси)
    /// </summary>
    public IChartDataSeries AddSecondChart(double[] x, double[] y, Color color) {
      return AddChartInternal(ChartGroups.Group1, x, y, color);
    }

    /// <summary>
    /// Creates a label in the chart's collection and places it at the data point (DataX, DataY).
    /// Styling is applied in the ChartLabelWrapper constructor, so the returned wrapper already has
    /// small rotated text to the west of the point.
    /// </summary>
    public IChartLabel AddLabel(double DataX, double DataY, string text) {
      ChartLabelWrapper wrapper
      = new ChartLabelWrapper(ChartLabels.LabelsCollection.AddNewLabel());

      wrapper.X = DataX; wrapper.Y = DataY;
      wrapper.Text = text;

      return wrapper;
    }
    
    /// <summary>
    /// Shared path for AddChart and AddSecondChart. It validates the arrays, adds a series to the
    /// given group with one colour for line, symbol and outline, copies the data in, then widens
    /// the running ranges from the series' own minima and maxima.
    /// </summary>
    protected virtual IChartDataSeries AddChartInternal(ChartGroup grp, object x, object y, Color color) {
      ChartData data     = grp.ChartData;
      
      // Validation runs before AddNewSeries, so mismatched or non-array input throws without
      // leaving an empty series in the group.
      CheckArraysDimensions(x, y);

      ChartDataSeries ser = data.SeriesList.AddNewSeries();
      ser.LineStyle.Color              = color;
      ser.SymbolStyle.Color            = color;
      ser.SymbolStyle.OutlineColor     = color;
      // No markers are drawn, so the series appears as a line only.
      ser.SymbolStyle.Shape            = SymbolShapeEnum.None;

      ser.X.CopyDataIn(x);
      ser.Y.CopyDataIn(y);

      // ser.Group is the grp passed in, so the group of the series decides whether the Y range or
      // the Y2 range is updated.
      UpdateGlobalMinMax(ser.Group, ser.MinX, ser.MaxX, ser.MinY, ser.MaxY);

      return new ChartDataSeriesWrapper(ser);
    }
    
    /// <summary>
    /// Widens the shared X range, then widens the Y range for group 0 or the Y2 range for any other
    /// group. After each update, an axis annotated as time gets its format string recalculated from
    /// the new span. Example: a series over X 0..10 followed by one over 5..20 leaves minMaxX at
    /// 0..20, so the span is 20.
    /// </summary>
    protected void UpdateGlobalMinMax(ChartGroup chartGroup, double minX, double maxX, double minY, double maxY) {
      minMaxX.Update(minX, maxX);
      if (ScaleAnnoTypes.Time == m_Axes.X.ScaleAnnoType) {
        m_Axes.m_X.UpdateTimeFormatString(minMaxX.span);
      }
      if (ChartGroups.Group0 == chartGroup) {
        minMaxY.Update(minY, maxY);
        if (ScaleAnnoTypes.Time == m_Axes.Y.ScaleAnnoType) {
          m_Axes.m_Y.UpdateTimeFormatString(minMaxY.span);
        }
      } else {
        minMaxY2.Update(minY, maxY);
        if (ScaleAnnoTypes.Time == m_Axes.Y2.ScaleAnnoType) {
          m_Axes.m_Y2.UpdateTimeFormatString(minMaxY2.span);
        }
      }
    }
    
    /// <summary>
    /// Accepts only two one-dimensional System.Array values with identical lower and upper bounds;
    /// element types are not checked. Example: double[5] with double[5] passes (bounds 0..4 each).
    /// double[5] with double[4] throws because the upper bounds are 4 and 3. A null or non-array
    /// argument reaches the last throw.
    /// </summary>
    internal static void CheckArraysDimensions(object x, object y) {
      if(x is Array && y is Array) {
        Array ax = (Array)x;
        Array ay = (Array)y;
        if(1 != ax.Rank || 1 != ay.Rank)
          throw new ArgumentException("Массивы x и y должны быть одномерными!");

        // Both bounds are compared, not just the lengths, so an index that is valid in x is also
        // valid in y when BarChartCtrl walks them from the lower bound.
        if(ax.GetUpperBound(0) != ay.GetUpperBound(0) || ax.GetLowerBound(0) != ay.GetLowerBound(0))
          throw new ArgumentException("Размеры массивов x, y не совпадают!");
      }
      else {
        throw new ArgumentException("Параметры x и y должны быть массивами (System.Array)!");
      }
    }

    /// <summary>
    /// первый график (привязан к левой оси)
    /// </summary>
    public IChartDataSeries AddChartFX(FX f, double from, double to, double step, Color color) {
      return AddChartFXInternal(ChartGroups.Group0, f, from, to, step, color);
    }
    /// <summary>
    /// второй график (привязан к правой оси)
    /// </summary>
    public IChartDataSeries AddSecondChartFX(FX f, double from, double to, double step, Color color) {
      return AddChartFXInternal(ChartGroups.Group1, f, from, to, step, color);
    }
    
    /// <summary>
    /// Samples f at from, from+step, from+2*step and so on while the argument stays at or below to,
    /// and adds each pair to a new series in the given group. Example: from 0, to 1, step 0.5 gives
    /// X values 0, 0.5, 1 and Y values f(0), f(0.5), f(1). If from is above to, the series stays
    /// empty.
    /// </summary>
    protected virtual IChartDataSeries AddChartFXInternal(ChartGroup grp, FX f, double from, double to, double step, Color color) {
      ChartData data     = grp.ChartData;

      ChartDataSeries ser = data.SeriesList.AddNewSeries();
      ser.LineStyle.Color              = color;
      ser.SymbolStyle.Color            = color;
      ser.SymbolStyle.OutlineColor     = color;
      ser.SymbolStyle.Shape            = SymbolShapeEnum.None;

      for (double arg = from; arg <= to; arg += step) {
        ser.X.Add(arg);
        ser.Y.Add(f(arg));
      }

      return new ChartDataSeriesWrapper(ser);
    }

    /// <summary>
    /// Returns a new adapter on each call. Every adapter wraps the same C1 Legend, so settings made
    /// through any of them apply to the chart.
    /// </summary>
    public ILegends Legends {
      get {
        return new ILegendsImp(Legend);
      }
    }
    public IAxes Axes {
      get {return m_Axes;}
    }

    /// <summary>
    /// Covers the X and Y axes only. The getter reports true when either axis shows its major grid,
    /// so it can read true while one axis is hidden.
    /// </summary>
    public bool MajorGrid {
      get
      {
        return ChartArea.AxisX.GridMajor.Visible ||
               ChartArea.AxisY.GridMajor.Visible;
      }
      set
      {
        ChartArea.AxisX.GridMajor.Visible = value;
        ChartArea.AxisY.GridMajor.Visible = value;
      }
    }
    /// <summary>
    /// Follows the same rules as MajorGrid for the minor grid. The chained assignment sets both
    /// axes to one value.
    /// </summary>
    public bool MinorGrid {
      get
      {
        return ChartArea.AxisX.GridMinor.Visible ||
               ChartArea.AxisY.GridMinor.Visible;
      }
      set
      {
        ChartArea.AxisX.GridMinor.Visible =
        ChartArea.AxisY.GridMinor.Visible = value;
      }
    }
    public IChartAnnotation AddAnnotation(double x, double y, string Text, System.Drawing.Font Font) {
      throw new System.Exception("The method or operation is not implemented.");
    }
    public string Title {
      get {
        return Header.Text;
      }
      set {
        Header.Text = value;
      }
    }
    public System.Drawing.Font TitleFont {
      get {
        return Header.Style.Font;
      }
      set {
        Header.Style.Font = value;
      }
    }
    /// <summary>
    /// The float height is truncated to whole pixels, so 20.9 becomes 20. The header width is kept.
    /// </summary>
    public float TitleHeight {
      get {
        return Header.Size.Height;
      }
      set {
        Header.Size = new Size(Header.Size.Width, (int)value);
      }
    }

    /// <summary>
    /// Running minimum and maximum for one axis. globalMin starts at Double.MaxValue and globalMax
    /// at Double.MinValue, the most negative double, so the first Update replaces both. Example:
    /// Update(2, 5) then Update(1, 4) leaves 1 and 5, giving a span of 4.
    /// </summary>
    private class AxisMinMax {
      public double globalMin = Double.MaxValue;
      public double globalMax = Double.MinValue;
      public void Update(double maybeMin, double maybeMax) {
        if (maybeMin < globalMin) globalMin = maybeMin;
        if (maybeMax > globalMax) globalMax = maybeMax;
      }
      public double span {
        get {return globalMax - globalMin;}
      }
    }

    #region implementation

    /// <summary>
    /// The position setters truncate the float to a whole pixel, so 10.7 gives 10, and they keep
    /// the other coordinate unchanged.
    /// </summary>
    public float X {
      get {
        return Location.X;
      }
      set {
        Location = new System.Drawing.Point((int)value, Location.Y);
      }
    }
    public float Y {
      get {
        return Location.Y;
      }
      set {
        Location = new System.Drawing.Point(Location.X, (int)value);
      }
    }
    /// <summary>
    /// The explicit interface members map the float sizes to the integer control properties by
    /// truncation.
    /// </summary>
    float IVisualElement.Width {
      get {
        return Width;
      }
      set {
        Width = (int)value;
      }
    }
    float IVisualElement.Height {
      get {
        return Size.Height;
      }
      set {
        Height = (int)value;
      }
    }
    string IVisualElement.Name {
      get {
        return Name;
      }
      set {
        Name = value;
      }
    }
    #endregion
    /// <summary>
    /// Renders the chart into a Graphics and rectangle supplied by the caller, for drawing it
    /// outside the control's own painting. Anti-aliasing is switched on first and stays on
    /// afterwards.
    /// </summary>
    public void PaintContent(System.Drawing.Graphics g, System.Drawing.Rectangle rect) {
      UseAntiAlias = true;
      this.Draw(g, rect);
    }

    /// <summary>
    /// Creates the container that owns the tooltip, enables double buffering and the built-in
    /// interaction settings, and applies the stored resources and PropBag string. BeginInit and
    /// EndInit bracket the changes so the chart applies them together.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartCtrl));
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.Color.White;
      this.CausesValidation = false;
      this.DoubleBuffered = true;
      resources.ApplyResources(this, "$this");
      this.Interaction.Enabled = true;
      this.Interaction.RotateData = "AxesXY;None;None";
      this.Interaction.ScaleData = "AxesXY;Control;Right";
      this.Interaction.TranslationData = "AxesXY;None;None";
      this.Interaction.ZoomData = "AxesXY;Alt;Left";
      this.Name = "ChartCtrl";
      this.PropBag = resources.GetString("$this.PropBag");
      this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.UseDoubleBuffer = true;
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Adapter from ILegends to a C1 Legend. Compass and orientation go through Convert in both
    /// directions; font and visibility pass straight through.
    /// </summary>
    private class ILegendsImp: ILegends {
      Legend legend;
      public ILegendsImp(Legend legend) {this.legend = legend;}

      LegendCompassEnum ILegends.Compass {
        get { return Convert.CompassConvert(legend.Compass);}
        set { legend.Compass = Convert.CompassConvert(value);}
      }

      System.Drawing.Font ILegends.Font {
        get { return legend.Style.Font; }
        set { legend.Style.Font = value; }
      }

      bool ILegends.Visible {
        get { return legend.Visible;}
        set { legend.Visible = value;}
      }

      LegendOrientationEnum ILegends.Orientation {
        get { return Convert.LegendOrientationConvert(legend.Orientation); }
        set { legend.Orientation = Convert.LegendOrientationConvert(value); }
      }
    }
    /// <summary>
    /// Adapter returned by every Add method. It holds the live C1 series, so changes made through
    /// it after the add still restyle the drawn series. Title maps to the series label.
    /// </summary>
    internal class ChartDataSeriesWrapper : IChartDataSeries {
      private ChartDataSeries m_chartDataSeries;
      internal ChartDataSeriesWrapper(ChartDataSeries chartDataSeries) {
        m_chartDataSeries = chartDataSeries;
      }
      
      public string Title {
              get { return m_chartDataSeries.Label; }
              set { m_chartDataSeries.Label = value; }
      }
      public bool LegendEntry {
              get { return m_chartDataSeries.LegendEntry; }
              set { m_chartDataSeries.LegendEntry = value; }
      }
      public LinePatternEnum LinePattern {
              get { return Convert.FromC1LinePattern(m_chartDataSeries.LineStyle.Pattern); }
              set { m_chartDataSeries.LineStyle.Pattern = Convert.ToC1LinePattern(value); }
      }
      public int LineThickness {
              get { return m_chartDataSeries.LineStyle.Thickness; }
              set { m_chartDataSeries.LineStyle.Thickness = value; }
      }
      public Color LineColor {
              get { return m_chartDataSeries.LineStyle.Color; }
              set { m_chartDataSeries.LineStyle.Color = value; }
      }
      public PointShapeEnum PointShape {
              get { return Convert.FromC1PointShape(m_chartDataSeries.SymbolStyle.Shape); }
              set { m_chartDataSeries.SymbolStyle.Shape = Convert.ToC1PointShape(value); }
      }
      public int PointOutlineWidth {
              get { return m_chartDataSeries.SymbolStyle.OutlineWidth; }
              set { m_chartDataSeries.SymbolStyle.OutlineWidth = value; }
      }
      public int PointSize {
              get { return m_chartDataSeries.SymbolStyle.Size; }
              set { m_chartDataSeries.SymbolStyle.Size = value; }
      }
      public Color PointColor {
              get { return m_chartDataSeries.SymbolStyle.Color; }
              set { m_chartDataSeries.SymbolStyle.Color = value; }
      }
      public Color PointOutlineColor {
              get { return m_chartDataSeries.SymbolStyle.OutlineColor; }
              set { m_chartDataSeries.SymbolStyle.OutlineColor = value; }
      }
    }
    /// <summary>
    /// Adapter for chart labels. Its constructor applies the default style that every label created
    /// by AddLabel gets.
    /// </summary>
    private class ChartLabelWrapper: IChartLabel {
      private C1.Win.C1Chart.Label m_label;
      public ChartLabelWrapper(C1.Win.C1Chart.Label label) {
        m_label = label;
        
        // Labels are pinned to data coordinates of group 0, so the X and Y values below are in
        // that group's axis units.
        m_label.AttachMethod = AttachMethodEnum.DataCoordinate;
        m_label.AttachMethodData.GroupIndex = 0;  // к специфичному графику или нет
        // Keeps the current font family but forces 8 point regular text, rotated 270 degrees and
        // placed west of the anchor point.
        System.Drawing.Font f = new System.Drawing.Font(m_label.Style.Font.FontFamily, 8, System.Drawing.FontStyle.Regular);
        m_label.Style.Font = f;
        m_label.Style.Rotation = RotationEnum.Rotate270;

        m_label.Compass = LabelCompassEnum.West;
        m_label.Visible         = true;
      }
      public double X {
        get { return m_label.AttachMethodData.X; }
        set { m_label.AttachMethodData.X = value; }
      }
      public double Y {
        get { return m_label.AttachMethodData.Y; }
        set { m_label.AttachMethodData.Y = value; }
      }
      public string Text {
        get { return m_label.Text; }
        set { m_label.Text = value; }
      }
      public Color TextColor {
        get { return m_label.Style.ForeColor; }
        set { m_label.Style.ForeColor = value; }
      }
      /// <summary>
      /// Compass and rotation values are translated between the script enums and the C1 enums by
      /// the converter classes, in both directions.
      /// </summary>
      public TorreNia.LanveMex.methods.core.presentation.script.interfaces.Compass TextPosition {
        get { return ChartCompassConverter.C1CompassToTorreNiaCompass(m_label.Compass); }
        set { m_label.Compass = ChartCompassConverter.TorreNiaCompassToC1Compass(value); }
      }
      public Rotation Rotation {
        get { return ChartRotationConverter.C1RotationToTorreNiaRotation(this.m_label.Style.Rotation); }
        set { this.m_label.Style.Rotation = ChartRotationConverter.TorreNiaRotationToC1Rotation(value); }
      }
    }
  }
  
  /********* implementation of bar chart *********/

  public class BarChartCtrl : ChartCtrl, IBarChart, IChart, IVisualElement {
    /// <summary>
    /// Both groups are switched to bars without outlines. The titled constructor repeats this
    /// because it chains to the titled base constructor, which resets the groups to XY plots.
    /// </summary>
    public BarChartCtrl(): base() {
      ChartGroups.Group0.ChartType = ChartGroups.Group1.ChartType = Chart2DTypeEnum.Bar;
      ChartGroups.Group0.ShowOutline = ChartGroups.Group1.ShowOutline = false;
    }
    
    /// <summary>
    /// created by controller
    /// </summary>
    public BarChartCtrl(string title, int x, int y, int width, int height) : base(title, x, y, width, height) {
      ChartGroups.Group0.ChartType = ChartGroups.Group1.ChartType = Chart2DTypeEnum.Bar;
      ChartGroups.Group0.ShowOutline = ChartGroups.Group1.ShowOutline = false;
    }

    /// <summary>
    /// Runs the same check as the base method, then copies the arrays element by element from the
    /// lower to the upper bound of x and reads y at the same index. Because CheckArraysDimensions
    /// guarantees identical bounds, arrays that do not start at zero also work. The range update
    /// then follows as in the base method.
    /// </summary>
    protected override IChartDataSeries AddChartInternal(ChartGroup grp, object x, object y, Color color) {
      ChartData data = grp.ChartData;

      ChartCtrl.CheckArraysDimensions(x, y);
      
      // These casts cannot fail, because the check above throws for anything that is not an Array.
      System.Array ax = (System.Array)x;
      System.Array ay = (System.Array)y;
      
      ChartDataSeries ser = data.SeriesList.AddNewSeries();

      for(int i = ax.GetLowerBound(0); i <= ax.GetUpperBound(0); i++) {
        ser.X.Add(ax.GetValue(i));
        ser.Y.Add(ay.GetValue(i));

        ser.LineStyle.Color              = color;
        ser.SymbolStyle.Color            = color;
        ser.SymbolStyle.OutlineColor     = color;
      }

      UpdateGlobalMinMax(ser.Group, ser.MinX, ser.MaxX, ser.MinY, ser.MaxY);

      return new ChartDataSeriesWrapper(ser);
    }
    /// <summary>
    /// Samples f at the same arguments as the base method and colours the series the same way.
    /// </summary>
    protected override IChartDataSeries AddChartFXInternal(ChartGroup grp, FX f, double from, double to, double step, Color color) {
      ChartData data = grp.ChartData;

      ChartDataSeries ser = data.SeriesList.AddNewSeries();

      for (double arg = from; arg <= to; arg += step) {
        ser.X.Add(arg);
        ser.Y.Add(f(arg));

        ser.LineStyle.Color              = color;
        ser.SymbolStyle.Color            = color;
        ser.SymbolStyle.Shape            = SymbolShapeEnum.None;
        ser.SymbolStyle.OutlineColor     = color;
      }

      return new ChartDataSeriesWrapper(ser);
    }

    /// <summary>
    /// Reads the cluster width of group 0 and writes it to both groups, keeping the bar widths
    /// equal.
    /// </summary>
    public int BarWidth {
      get {
        return ChartGroups.Group0.Bar.ClusterWidth;
      }
      set {
        ChartGroups.Group0.Bar.ClusterWidth = ChartGroups.Group1.Bar.ClusterWidth = value;
      }
    }

    /// <summary>
    /// BarChartCtrl lists IVisualElement again, so Name is mapped to the control name here as well.
    /// </summary>
    string IVisualElement.Name {
      get {
        return Name;
      }
      set {
        Name = value;
      }
    }
  }
}

namespace TorreNia.LanveMex.methods.core.presentation.script.standard {
  using System.Collections.Generic;
  using System.IO;
  using TorreNia.LanveMex.methods.core.presentation.script;
  using log4net;

  /// <summary>Стандартный способ организации возможности представления различных
  /// скриптов для одной и той же методики</summary>
  /// <remarks>предполагается, что для одного метода существуют текстовые файлы скриптов,
  /// находящиеся в одной и той же папке. Имеется возможность задать отличный от остальных 
  /// скриптов файл, который будет не сменяем (коммерческий)
  /// </remarks>
  public class StandardExternalScriptEnumerator : IStandardScriptEnumerator {
    /// <summary>
    /// All handlers found at construction, in the order GetFiles returned them. The set is not
    /// refreshed afterwards.
    /// </summary>
    IScriptHandler[] m_scripts;
    /// <summary>
    /// Default handler: the last file whose handler reports IsDefault, otherwise the first file, or
    /// null when the folder has no matching files.
    /// </summary>
    IScriptHandler   m_DefScript;
    string m_directory_name = string.Empty;
    string m_method_id = string.Empty;
    
    /// <summary>
    /// Scans directory_name once for files matching the filter taken from the string resources, and
    /// wraps each one in a StandardExternalScriptHandler. DirectoryInfo.GetFiles throws if the
    /// folder is missing, so construction fails in that case.
    /// </summary>
    public StandardExternalScriptEnumerator(string method_id, string directory_name) {
      m_directory_name = directory_name;
      m_method_id = method_id;

      DirectoryInfo di = new DirectoryInfo(m_directory_name);

      FileInfo[] fi = di.GetFiles(strings.default_script_file_filter_string);

      List<IScriptHandler> list = new List<IScriptHandler>(fi.Length);

      foreach(FileInfo f in fi) {
        IScriptHandler script;
        script = new StandardExternalScriptHandler(f.FullName);

        // A later default overwrites an earlier one, so with several default files the last one
        // enumerated wins.
        if(script.IsDefault) 
          m_DefScript = script;

        list.Add(script);
      }

      m_scripts = list.ToArray();
      
      // When no file is marked as default, a warning is logged with the method id, the folder and
      // the fallback file name, or the Unknown string when there are no files.
      if(null == m_DefScript) {
        log4net.LogManager.GetLogger(this.GetType()).Warn(
        string.Format(strings.default_script_not_defined_or_not_found, 
        m_method_id, m_directory_name, 
        m_scripts.Length > 0 ? m_scripts[0].FileName : strings.Unknown));
        
        // Falls back to the first file; with no files, DefaultScript stays null.
        if(m_scripts.Length > 0)
          m_DefScript = m_scripts[0];
      }
    }

    #region IStandardScriptEnumerator Members

    /// <summary>
    /// возвращает скрипт, идентифицируемый указанным идентификатором
    /// </summary>
    /// <param name="id">идентификатор скрипта</param>
    /// <returns>экземпляр IScriptHandler</returns>
    public IScriptHandler GetScriptById(string id) {
      // Linear search comparing Id with ==; the first match wins and no match returns null.
      foreach (IScriptHandler s in m_scripts) {
        if(s.Id == id) 
          return s;  
      }
      
      return null;
    }

    /// <summary>
    /// Returns the internal array itself, not a copy, so callers share it with GetScriptById.
    /// </summary>
    public IScriptHandler[] AllScripts {
      get {
        return m_scripts;
      }
    }

    public IScriptHandler DefaultScript {
      get {
        return m_DefScript;
      }
    }
    #endregion
  }
}

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements {
  using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
  
  using PerpetuumSoft.Framework.Drawing;
  using PerpetuumSoft.Reporting.DOM;

  using System.Drawing;
  using System.Collections.Generic;
  
  /// <summary>
  /// Обертка над компонентами отображения отчета. Предоставляет программный интерфейс к ним.
  /// </summary>
  public class ReportElementWrapper : IVisualElement, IReportControl {
    /// <summary>
    /// The wrapped report control; every geometry read and write goes through it.
    /// </summary>
    protected ReportControl m_Control;
    /// <summary>
    /// Fallback metric unit used when the control has no document. It is centimetres until a
    /// constructor finds a document.
    /// </summary>
    protected Unit m_MetricsUnit = Unit.Centimeter;
    
    public ReportElementWrapper(ReportControl control) {
      m_Control = control;
    }
    
    /// <summary>
    /// An explicit document takes precedence over the control's own document. When both are null,
    /// the centimetre default stays.
    /// </summary>
    public ReportElementWrapper(ReportControl control, Document document) : this(control) {
      Document docToUse = document;
      if (docToUse == null) docToUse = m_Control.Document;
      if (docToUse != null) m_MetricsUnit = docToUse.MetricUnit; // may be null on startup
    }

    /// <summary>
    /// Position and size are set only after the chained constructor has resolved the unit, because
    /// each setter converts from that unit.
    /// </summary>
    public ReportElementWrapper(ReportControl control, float x, float y, float width, float height, Document document) : this(control, document) {
      X = x;Y = y;Width = width;Height = height;
    }

    
    #region IReportControl Members

    /// <summary>
    /// Заголовок (подпись) компонента.
    /// </summary>
    public virtual string Title {
      get { throw new System.NotImplementedException("Свойство 'Title' не реализовано."); }
      set { throw new System.NotImplementedException("Свойство 'Title' не реализовано."); }
    }

    /// <summary>
    /// Шрифт подписи компонента.
    /// </summary>
    public virtual System.Drawing.Font TitleFont {
      get { throw new System.NotImplementedException("Свойство 'TitleFont' не реализовано."); }
      set { throw new System.NotImplementedException("Свойство 'TitleFont' не реализовано."); }
    }

    /// <summary>
    /// Высота подписи компонента.
    /// </summary>
    public virtual float TitleHeight {
      get { throw new System.NotImplementedException("Свойство 'TitleHeight' не реализовано."); }
      set { throw new System.NotImplementedException("Свойство 'TitleHeight' не реализовано."); }
    }

    #endregion

    #region IVisualElement Members

    public virtual string Name {
      get { return m_Control.Name;}
      set { m_Control.Name = value;}
    }
    
    /// <summary>
    /// Getters convert from the library's internal unit to the document unit and setters convert
    /// the other way, each keeping the other coordinate unchanged. Example: with a centimetre
    /// document, setting Width to 2 stores 2 cm expressed in internal units, and reading Width
    /// gives 2 back up to float rounding.
    /// </summary>
    public virtual float X {
      get { return this.back_convert((float)m_Control.Location.X); }
      set { m_Control.Location = new PerpetuumSoft.Framework.Drawing.Vector(this.convert(value), m_Control.Location.Y); }
    }

    public virtual float Y {
      get { return this.back_convert((float)m_Control.Location.Y); }
      set { m_Control.Location = new PerpetuumSoft.Framework.Drawing.Vector(m_Control.Location.X, this.convert(value)); }
    }

    public virtual float Width {
      get { return this.back_convert((float)m_Control.Size.Width); }
      set { m_Control.Size = new PerpetuumSoft.Framework.Drawing.Vector(this.convert(value), m_Control.Size.Height); }
    }
    public virtual float Height {
      get { return this.back_convert((float)m_Control.Size.Height); }
      set { m_Control.Size = new PerpetuumSoft.Framework.Drawing.Vector(m_Control.Size.Width, this.convert(value)); }
    }
    
    internal float back_convert(float val) {
      return this.back_convert(val, Unit.InternalUnit);
    }

    /// <summary>
    /// Converts from source to the document's current unit. The live document is preferred over the
    /// cached unit, so a unit change on the document is picked up on the next call.
    /// </summary>
    internal float back_convert(float val, Unit source) {
      Unit target; 
      if(null != m_Control.Document) // just because it is set to null at times..
        target = m_Control.Document.MetricUnit;
      else 
        target = m_MetricsUnit; // пытаемся обойтись без
  
      return (float)Unit.Convert(val, source, target);
    }

    internal float convert(float val) {
      return this.convert(val, Unit.InternalUnit);
    }
    
    internal PointF convert(PointF val) {
      return new PointF(this.convert(val.X, Unit.InternalUnit), this.convert(val.Y, Unit.InternalUnit));
    }

    internal SizeF convert(SizeF val) {
      return new SizeF(this.convert(val.Width, Unit.InternalUnit), this.convert(val.Height, Unit.InternalUnit));
    }
    
    /// <summary>
    /// Mirror of back_convert: the document unit is the source and target is the unit the value
    /// ends up in.
    /// </summary>
    internal float convert(float val, Unit target) {
      Unit source; 
      if(null != m_Control.Document) // just because it is set to null at times..
        source = m_Control.Document.MetricUnit;
      else 
        source = m_MetricsUnit; // пытаемся обойтись без

      return (float)Unit.Convert(val, source, target);
    }
    internal PerpetuumSoft.Framework.Drawing.Vector convert(PerpetuumSoft.Framework.Drawing.Vector vector) {
      return this.convert(vector, Unit.InternalUnit);
    }

    /// <summary>
    /// Vector variant. The vector's own ConvertUnits does the work, with the same choice of source
    /// unit.
    /// </summary>
    internal PerpetuumSoft.Framework.Drawing.Vector convert(PerpetuumSoft.Framework.Drawing.Vector vector, Unit target)
    {
      Unit source; 
      if(null != m_Control.Document) // just because it is set to null at times..
        source = m_Control.Document.MetricUnit;
      else 
        source = m_MetricsUnit; // пытаемся обойтись без

      return vector.ConvertUnits(source, target);
    }
    #endregion
    
    public ReportControl GetControl() {
      return m_Control;
    }
  }

  /// <summary>
  /// Report shape wrapper. Each fill method replaces the whole Fill of the shape with a new one, so
  /// only the last call counts.
  /// </summary>
  public class ShapeWrapper : ReportElementWrapper, IShape, IVisualElement {
    protected Shape m_ShapeControl;
    
    public ShapeWrapper(Shape control) : base(control) {m_ShapeControl = control;}
    public ShapeWrapper(Shape control, float x, float y, float width, float height, Document doc) 
      : base(control, x, y, width, height, doc) {m_ShapeControl = control;}

    #region IShape Members

    public void SolidFill(System.Drawing.Color foreColor) {
      this.m_ShapeControl.Fill = new SolidFill(foreColor);
    }

    public void LinearGradientFill(System.Drawing.Color startColor, System.Drawing.Color endColor, float angle) {
      // The angle is widened to double for the library.
      this.m_ShapeControl.Fill = new LinearGradientFill(startColor, endColor, (double) angle);
    }

    public void HatchFill(System.Drawing.Color foreColor, System.Drawing.Color backColor, System.Drawing.Drawing2D.HatchStyle hstyle) {
      this.m_ShapeControl.Fill = new HatchFill(foreColor, backColor, hstyle);
    }

    #endregion
  }
}

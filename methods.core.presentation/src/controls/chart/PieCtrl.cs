/*
 * A pie chart control that is itself a C1Chart; each sector is one series in group 0 whose single
 * point's Y holds the sector value. AddSector creates that series and a label bound to it, using
 * the stored default offset and visibility and the chart's default label font. Because the
 * constructor clears all series and labels, sector, series and label indexes stay aligned.
 * GetSectorPercent sums the values of every series, and the 3D properties read and write the plot
 * area's View3D depth and elevation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.C1Chart;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart {
  /// <summary>
  /// Keeps the control out of the designer toolbox.
  /// </summary>
  [ToolboxItem(false)]
  public class PieCtrl : C1Chart, IPie, ILegends, ILabels, IPaintContent {
    private System.ComponentModel.Container components = null;    // Components object.

    private bool m_DefaultLabelsVisible = true;
    private int m_DefaultLabelsOffset = 20;

    public PieCtrl() {
      // Must run before InitializeComponent, because WinForms rejects a transparent BackColor
      // unless this style is set.
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      InitializeComponent();

      // Удалим серии графика.
      ChartGroups.Group0.ChartData.SeriesList.Clear();
      ChartGroups.Group1.ChartData.SeriesList.Clear();

      // Удаляем подписи. Добавлять буду при добавлении сектора.
      ChartLabels.LabelsCollection.Clear();
    }

    public PieCtrl(string title, int x, int y, int width, int height)
      : this() {
      Header.Text = title;

      this.Location = new Point(x, y);
      this.Size = new Size(width, height);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    #region IChart measure itself

    /// <summary>
    /// Returns this control itself, for callers that need the chart type directly.
    /// </summary>
    public C1.Win.C1Chart.C1Chart PieControl {
      get { return this; }
    }

    public string Title {
      get  { return Header.Text; }
      set  { Header.Text = value; }
    }

    public System.Drawing.Font TitleFont {
      get { return Header.Style.Font; }
      set { Header.Style.Font = value; }
    }

    public float TitleHeight {
      get { return Header.Size.Height; }
      set { Header.Size = new Size(Header.Size.Width, (int)value); }
    }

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

    #endregion

    #region IPie Members

    /// <summary>
    /// Adds one series with a single point and one label attached to that point, and returns the
    /// series index. The same index is also the label's index.
    /// </summary>
    public int AddSector(double Value, string text, Color color) {
      ChartGroup group = ChartGroups[0];
      ChartData data = group.ChartData;
      ChartDataSeries sr = data.SeriesList.AddNewSeries();

      sr.PointData.Length = 1;
      // X is fixed at 1; only Y carries the sector value, narrowed to float.
      sr.PointData[0] = new PointF(1.0f, (float)Value);
      sr.LineStyle.Color = color;
      sr.Label = text;

      C1.Win.C1Chart.Label chartLabel = ChartLabels.LabelsCollection.AddNewLabel();
      chartLabel.AttachMethod = AttachMethodEnum.DataIndex;
      
      AttachMethodData attachMethod = chartLabel.AttachMethodData;
      attachMethod.GroupIndex = 0;
      attachMethod.PointIndex = 0;
      attachMethod.SeriesIndex = data.SeriesList.IndexOf(sr);

      chartLabel.Text = text;
      chartLabel.Compass = LabelCompassEnum.East;
      chartLabel.Connected = true;
      chartLabel.Offset = m_DefaultLabelsOffset;
      chartLabel.Visible = m_DefaultLabelsVisible;
      chartLabel.Style.Font = (this as ILabels).DefaultFont;

      return data.SeriesList.IndexOf(sr);
    }

    /// <summary>
    /// Counts every series in group 0, which is one per AddSector call.
    /// </summary>
    public Int32 SectorCount {
      get { return ChartGroups[0].ChartData.SeriesList.Count; }
    }

    /// <summary>
    /// Divides the indexed sector's value by the sum of every sector's value. Example: values 10,
    /// 30 and 60 give 100 × 30 / 100 = 30 for index 1. If every value is 0, the result is NaN.
    /// </summary>
    public double GetSectorPercent(int index) { 
      ChartGroup group = ChartGroups[0];
      ChartData data = group.ChartData;

      if(index < 0 || index >= data.SeriesList.Count)
        throw new ArgumentOutOfRangeException("Необходимо добавить хотя бы один сектор.");

      double ss, sum;      
      PointF point = (PointF)data.SeriesList[index].PointData[0];
      ss = point.Y;
      sum = 0;
      
      foreach(ChartDataSeries serie in data.SeriesList)
        sum += ((PointF)serie.PointData[0]).Y;
        
      return 100.0 * ss / sum;
    }

    /// <summary>
    /// Any nonzero depth reads as true. Setting true replaces a depth chosen through Depth3D with
    /// 20.
    /// </summary>
    public bool Is3D {
      get { return (ChartArea.PlotArea.View3D.Depth == 0 ? false : true); }
      set {
        if(value)
          ChartArea.PlotArea.View3D.Depth = 20;
        else
          ChartArea.PlotArea.View3D.Depth = 0;
      }
    }    
    public Int32 Depth3D {
      get { return ChartArea.PlotArea.View3D.Depth; }
      set { ChartArea.PlotArea.View3D.Depth = value; }
    }
    /// <summary>
    /// Maps to the View3D elevation.
    /// </summary>
    public Int32 Angle3D {
      get { return ChartArea.PlotArea.View3D.Elevation; }
      set { ChartArea.PlotArea.View3D.Elevation = value; }
    }
    #endregion

    public ILegends Legends {
      get { return this as ILegends; }
    }

    public ILabels Labels {
      get { return this as ILabels; }
    }
   
    #region IPaintContent Members

    /// <summary>
    /// Renders the whole chart into an external Graphics and rectangle, leaving anti-aliasing
    /// switched on afterwards.
    /// </summary>
    public void PaintContent(Graphics g, Rectangle rect) {
      UseAntiAlias = true; // вот не помню почему приходится так делать.
      this.Draw(g, rect);
    }

    #endregion  

    #region ILegends Members

    /// <summary>
    /// Translates between library and interface enums through Convert helpers.
    /// </summary>
    TorreNia.LanveMex.methods.core.presentation.script.interfaces.LegendCompassEnum ILegends.Compass {
      get { return Convert.CompassConvert(Legend.Compass); }
      set { Legend.Compass = Convert.CompassConvert(value); }
    }

    Font ILegends.Font {
      get { return Legend.Style.Font; }
      set { Legend.Style.Font = value; }
    }

    bool ILegends.Visible {
      get { return Legend.Visible; }
      set { Legend.Visible = value; }
    }

    TorreNia.LanveMex.methods.core.presentation.script.interfaces.LegendOrientationEnum ILegends.Orientation {
      get { return Convert.LegendOrientationConvert(Legend.Orientation); }
      set { Legend.Orientation = Convert.LegendOrientationConvert(value); }
    }

    #endregion

    #region ILabels Members

    /// <summary>
    /// Applied only to labels that AddSector creates after the change.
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
    /// Chart-wide default label style; AddSector also copies it into each new label.
    /// </summary>
    Font ILabels.DefaultFont {
      get { return ChartLabels.DefaultLabelStyle.Font; }
      set { ChartLabels.DefaultLabelStyle.Font = value; }
    }

    /// <summary>
    /// A label index, equal to the sector index; a new wrapper is made on each access.
    /// </summary>
    ILabel ILabels.this[int index] {
      get { return new CostomLabel(ChartLabels.LabelsCollection[index]); }
    }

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

    #region Код автогенерации Windows Form Designer
    /// <summary>
    /// Restores the chart's designer-saved settings from the resource string, then sets the
    /// transparent background, double buffering, the disabled state, the font and the default size.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager __designerLayout = new System.ComponentModel.ComponentResourceManager(typeof(PieCtrl));
      
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();

      //      
      // PieCtrl
      //                      
      this.PropBag = __designerLayout.GetString("$this.PropBag");
      this.BackColor = Color.Transparent;
      this.DoubleBuffered = true;
            
      this.Enabled = false;
      this.Font = new Font("Arial", (float)12, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
      this.Name = "PieCtrl";
      this.Size = new Size(528, 350);
      
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
    }

    #region IVisualElement Members

    /// <summary>
    /// Uses base.Name so the explicit interface member maps to the control's own Name.
    /// </summary>
    string IVisualElement.Name {
        get { return base.Name; }
        set { base.Name = value; }
    }

    #endregion

    #endregion
  }
}

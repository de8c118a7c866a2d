/*
 * Exposes the X, Y and Y2 axes of a C1Chart through the IAxes and IAxis interfaces. Axes holds one
 * nested Axis wrapper per chart axis, created in the constructor. Scale type and annotation type
 * go through those wrappers, while limits, labels, fonts, grid units and thicknesses are read and
 * written straight on the ChartArea axes. Each Axis wrapper turns the interface's scale type into
 * the chart's logarithmic flag and picks a time format string from a data span. It also remembers
 * the axis title while the axis shows time, so it can restore the title on return to numeric
 * annotation.
 */
using System;
using log4net;
using TorreNia.LanveMex.common.verification;
using System.Globalization;

using C1.Win.C1Chart;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart {
  /// <summary>
  /// Управляет осями X, Y и Y2 графика. Предоставляет свойства для получения/установки параметров этих осей.
  /// Реализует интерфейс IAxes
  /// </summary>
  public class Axes : IAxes {

    #region Fields

    protected C1Chart m_Chart;

    internal Axis m_X;
    internal Axis m_Y;
    internal Axis m_Y2;


    #endregion

    #region Ctor
    /// <summary>
    /// A null chart throws ArgumentNullException before any field is set; each wrapper keeps the
    /// axis object that ChartArea returns at this moment.
    /// </summary>
    public Axes(C1Chart chart) {

      if (chart == null) {
        throw new ArgumentNullException();
      }

      m_Chart = chart;

      m_X = new Axis(m_Chart.ChartArea.AxisX);
      m_Y = new Axis(m_Chart.ChartArea.AxisY);
      m_Y2 = new Axis(m_Chart.ChartArea.AxisY2);

    }//ctor
    #endregion

    #region IAxes Implementation
    #region Axis accessors
    /// <summary>
    /// X, Y and Y2 return the nested wrappers; the flat properties below bypass them and read the
    /// ChartArea axes on each access.
    /// </summary>
    public IAxis X {
      get {
        return m_X;
      }
    }

    public IAxis Y {
      get {
        return m_Y;
      }
    }

    public IAxis Y2 {
      get {
        return m_Y2;
      }
    }
    #endregion

    /// <summary>
    /// Routing through m_X rather than the chart axis means that enabling a logarithmic scale also
    /// sets base 10.
    /// </summary>
    public ScaleTypes XScaleType {
      get {
        return m_X.ScaleType;
      }
      set {
        m_X.ScaleType = value;
      }
    }

    public ScaleAnnoTypes XScaleAnnoType {
      get {
        return m_X.ScaleAnnoType;
      }
      set {
        m_X.ScaleAnnoType = value;
      }
    }

    public ScaleTypes YScaleType {
      get {
        return m_Y.ScaleType;
      }
      set {
        m_Y.ScaleType = value;
      }
    }

    /// <summary>
    /// Write-only; the chained assignments give all three axes the same AutoMajor and AutoMinor
    /// value.
    /// </summary>
    public bool AutoMajorMinor {
      set {

        m_Chart.ChartArea.AxisX.AutoMajor =
        m_Chart.ChartArea.AxisY.AutoMajor =
        m_Chart.ChartArea.AxisY2.AutoMajor = value;

        m_Chart.ChartArea.AxisX.AutoMinor =
        m_Chart.ChartArea.AxisY.AutoMinor =
        m_Chart.ChartArea.AxisY2.AutoMinor = value;
      }
    }

    public Double Xmin {
      get {
        return m_Chart.ChartArea.AxisX.Min;
      }
      set {
        m_Chart.ChartArea.AxisX.Min = value;
      }
    }

    public Double Xmax {
      get {
        return m_Chart.ChartArea.AxisX.Max;
      }
      set {
        m_Chart.ChartArea.AxisX.Max = value;
      }
    }

    public double XOrigin {
      set {
        m_Chart.ChartArea.AxisX.Origin = value;
      }
    }
    public Double Ymin {
      get {
        return m_Chart.ChartArea.AxisY.Min;
      }
      set {
        m_Chart.ChartArea.AxisY.Min = value;
      }
    }

    public Double Ymax {
      get {
        return m_Chart.ChartArea.AxisY.Max;
      }
      set {
        m_Chart.ChartArea.AxisY.Max = value;
      }
    }

    public double YOrigin {
      set {
        m_Chart.ChartArea.AxisY.Origin = value;
      }
    }

    public string XLabel {
      set {
        m_Chart.ChartArea.AxisX.Text = value;
      }
    }

    public Font XFont {
      get { return m_Chart.ChartArea.AxisX.Font; }
      set { m_Chart.ChartArea.AxisX.Font = value; }
    }

    public int XThickness {
      set { m_Chart.ChartArea.AxisX.Thickness = value; }
    }

    public string YLabel {
      set {
        m_Chart.ChartArea.AxisY.Text = value;
      }
    }

    public Font YFont {
      get { return m_Chart.ChartArea.AxisY.Font; }
      set { m_Chart.ChartArea.AxisY.Font = value; }
    }

    public int YThickness {
      set { m_Chart.ChartArea.AxisY.Thickness = value; }
    }

    public Double MajorX {
      get {
        return m_Chart.ChartArea.AxisX.UnitMajor;
      }
      set {
        m_Chart.ChartArea.AxisX.UnitMajor = value;
      }
    }

    /// <summary>
    /// The grid style is cast to ChartLineStyle to reach Thickness; every grid thickness setter
    /// here uses the same cast.
    /// </summary>
    public int XMajorThickness {
      set {
        ((ChartLineStyle)m_Chart.ChartArea.AxisX.GridMajor).Thickness = value;
      }
    }

    public Double MinorX {
      get {
        return m_Chart.ChartArea.AxisX.UnitMinor;
      }
      set {
        m_Chart.ChartArea.AxisX.UnitMinor = value;
      }
    }

    public int XMinorThickness {
      set {
        ((ChartLineStyle)m_Chart.ChartArea.AxisX.GridMinor).Thickness = value;
      }
    }

    // y grid

    public Double MajorY {
      get {
        return m_Chart.ChartArea.AxisY.UnitMajor;
      }
      set {
        m_Chart.ChartArea.AxisY.UnitMajor = value;
      }
    }

    public int YMajorThickness {
      set {
        ((ChartLineStyle)m_Chart.ChartArea.AxisY.GridMajor).Thickness = value;
      }
    }

    public Double MinorY {
      get {
        return m_Chart.ChartArea.AxisY.UnitMinor;
      }
      set {
        m_Chart.ChartArea.AxisY.UnitMinor = value;
      }
    }

    public int YMinorThickness {
      set {
        ((ChartLineStyle)m_Chart.ChartArea.AxisY.GridMinor).Thickness = value;
      }
    }
    #endregion

    #region Nested classes

    public class Axis : IAxis {
      protected C1.Win.C1Chart.Axis m_Axis;

      private log4net.ILog log = LogManager.GetLogger(typeof(Axis));


      #region Ctor
      public Axis(C1.Win.C1Chart.Axis axis) {
        if (axis == null) {
          throw new System.ArgumentNullException();
        }

        m_Axis = axis;
      }
      #endregion

      #region IAxis
      /// <summary>
      /// Only Logarithmic turns the flag on; any other value gives a linear axis. The base is reset
      /// to 10 on every switch to logarithmic.
      /// </summary>
      public ScaleTypes ScaleType {
        get {
          return m_Axis.IsLogarithmic ? ScaleTypes.Logarithmic : ScaleTypes.Linear;
        }
        set {
          m_Axis.IsLogarithmic = (value == ScaleTypes.Logarithmic);

          if (m_Axis.IsLogarithmic) {
            m_Axis.LogarithmicBase = 10;
          }
        }
      }

      /// <summary>
      /// Thresholds are strict comparisons in days. Above 1 day gives days with hours:minutes,
      /// above 1/24 gives hours:minutes:seconds, above 1/1440 gives minutes:seconds, and anything
      /// else gives seconds with a fraction. For example, 0.5 fails the first test but passes 0.5
      /// &gt; 0.0417, so HH:mm:ss is chosen; a span of exactly 1 also lands there. Each branch also
      /// overwrites the axis title.
      /// </summary>
      internal void UpdateTimeFormatString(double span) {
        log.DebugFormat(StringsVerifier.LoggedDebugString("UpdateTimeFormatSTring: data span is {0} (days)."), span); // span in days

        double days_in_day = 1;
        double days_in_hour = days_in_day / 24.0;
        double days_in_minute = days_in_hour / 60.0;

        if (days_in_day < span) {
          Set_DD_HH_MMTimeFormat();
        }
        else if (days_in_hour < span) {
          Set_HH_MM_SS_TimeFormat();
        }
        else if (days_in_minute < span) {
          Set_MM_SS_DateTimeFormat();
        }
        else {
          Set_SS_DateTimeFormat();
        }
      }

      /// <summary>
      /// Holds the axis title saved when switching to time annotation. Null means nothing is saved,
      /// and a null title is stored as empty so that the later restore still happens.
      /// </summary>
      string OldScaleLabel;

      /// <summary>
      /// Read once when the type is initialized, so the seconds format uses the decimal separator
      /// of the UI culture at that moment.
      /// </summary>
      static readonly string
        decimal_separator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

      private void Set_SS_DateTimeFormat() {
        m_Axis.AnnoFormatString = "ss" + decimal_separator + "fF";
        m_Axis.Text = ChartCtrlStrings.DateTimeAxisLabel_ss_s;
        log.Debug("Set_SS_DateTimeFormat()");
      }

      private void Set_MM_SS_DateTimeFormat() {
        m_Axis.AnnoFormatString = "mm:ss";
        m_Axis.Text = ChartCtrlStrings.DateTimeAxisLabel_mm_ss;
        log.Debug("Set_MM_SS_DateTimeFormat()");
      }

      private void Set_HH_MM_SS_TimeFormat() {
        m_Axis.AnnoFormatString = "HH:mm:ss";
        m_Axis.Text = ChartCtrlStrings.DateTimeAxisLabel_HH_mm_ss;
        log.Debug("Set_HH_MM_SS_DateTimeFormat()");
      }

      private void Set_DD_HH_MMTimeFormat() {
        m_Axis.AnnoFormatString = "dd " + ChartCtrlStrings.DaysAbbr + ", HH:mm";
        m_Axis.Text = ChartCtrlStrings.DateTimeAxisLabel_D_HH_mm;
        log.Debug("Set_DD_HH_MM_SS_DateTimeFormat()");
      }

      /// <summary>
      /// Only this chart format is reported as Time; the getter maps General and every other format
      /// to Numeric.
      /// </summary>
      const C1.Win.C1Chart.FormatEnum c1TimeFormatValue = FormatEnum.HourMinSec;

      public ScaleAnnoTypes ScaleAnnoType {
        get {
          switch (m_Axis.AnnoFormat) {
            case FormatEnum.General:
              return ScaleAnnoTypes.Numeric;

            case c1TimeFormatValue:
              return ScaleAnnoTypes.Time;

            default:
              return ScaleAnnoTypes.Numeric;
          }
        }
        set {
          switch (value) {
            // Values other than Time and Numeric leave the axis unchanged.
            default: break;
            case ScaleAnnoTypes.Time:

              // Runs only when the axis is not already in time format. The title is saved before
              // UpdateTimeFormatString because that call overwrites it, and the 0.0 span selects
              // the seconds format. The saved title is kept from the first switch until a return
              // to Numeric.
              if (m_Axis.AnnoFormat != c1TimeFormatValue) {
                if (this.OldScaleLabel == null) {
                  this.OldScaleLabel = m_Axis.Text;
                  if (OldScaleLabel == null) OldScaleLabel = string.Empty;
                }
                UpdateTimeFormatString(0.0);

                if (m_Axis.AnnoFormat != c1TimeFormatValue) m_Axis.AnnoFormat = c1TimeFormatValue;

              }
              break;

            case ScaleAnnoTypes.Numeric:

              // Numeric always resets the format to General, then restores the saved title once
              // and clears it, so the next switch to time saves the title again.
              m_Axis.AnnoFormat = FormatEnum.General;

              if (this.OldScaleLabel != null) {
                m_Axis.Text = this.OldScaleLabel;
                this.OldScaleLabel = null;
              }

              break;
          }
        }
      }

      #region Axis parameter handlers
      public Double Min {
        set { m_Axis.Min = value; }
      }

      public Double Max {
        set { m_Axis.Max = value; }
      }

      public double Origin {
        set { m_Axis.Origin = value; }
      }

      public string Text {
        set { m_Axis.Text = value; }
      }

      public Font TextFont {
        get { return m_Axis.Font; }
        set { m_Axis.Font = value; }
      }

      public int Thickness {
        set { m_Axis.Thickness = value; }
      }

      public Double Major {
        set { m_Axis.UnitMajor = value; }
      }

      public int MajorThickness {
        set { ((ChartLineStyle)m_Axis.GridMajor).Thickness = value; }
      }

      public Double Minor {
        set { m_Axis.UnitMinor = value; }
      }

      public int MinorThickness {
        set { ((ChartLineStyle)m_Axis.GridMinor).Thickness = value; }
      }

      /// <summary>
      /// The first call switches the axis to value-label annotation and hides minor ticks. Every
      /// call appends one label, and nothing here removes earlier ones, so repeating a value adds a
      /// second label.
      /// </summary>
      public void AddValueLabel(double Value, string Label) {
        if (m_Axis.AnnoMethod != AnnotationMethodEnum.ValueLabels) m_Axis.AnnoMethod = AnnotationMethodEnum.ValueLabels;
        if (m_Axis.TickMinor != C1.Win.C1Chart.TickMarksEnum.None) m_Axis.TickMinor = TickMarksEnum.None;

        ValueLabel labela = new ValueLabel();
        labela.NumericValue = Value;
        labela.Text = Label;

        m_Axis.ValueLabels.Add(labela);
      }
      #endregion
      #endregion
    }
    #endregion
  }//class
}//namespace

/*
 * Gives script code an IRadar that forwards to the radar painter held by a report component,
 * checking widths and data before passing them on.
 */
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using PerpetuumSoft.Reporting.DOM;
using System.Drawing;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements {
  public class RadarWrapper : DrawControlWrapper, IRadar {
    private IRadar m_Radar;

    #region IRadar impl

    public RadarWrapper(ReportControlComponentWrapper control, float x, float y, float width, float height, PerpetuumSoft.Reporting.DOM.Document doc)
      : base(control, x, y, width, height, doc) {

      // Null if the component's DrawControl is not an IRadar, in which case every member below
      // throws.
      m_Radar = control.DrawControl as IRadar;
    }

    #region properties

    public double AxisWidth {
      get {
        return m_Radar.AxisWidth;
      }

      set {
        // Accepted only in the open range from 0 to 2 + Width/100; with Width 250 the limit is
        // 4.5. Values outside it are dropped silently, and GraphWidth uses the same rule.
        if ((value > 0) && (value < 2 + m_Radar.Width / 100f))
          m_Radar.AxisWidth = value;
      }
    }

    public Color AxisColor {
      get {
        return m_Radar.AxisColor;
      }

      set {
        m_Radar.AxisColor = value;
      }
    }

    public Color RadarBackColor {
      get {
        return m_Radar.RadarBackColor;
      }

      set {
        m_Radar.RadarBackColor = value;
      }
    }

    public Color GraphColor {
      get {
        return m_Radar.GraphColor;
      }

      set {
        m_Radar.GraphColor = value;
      }
    }

    public double GraphWidth {
      get {
        return m_Radar.GraphWidth;
      }

      set {
        if ((value > 0) && (value < 2 + m_Radar.Width / 100f))
          m_Radar.GraphWidth = value;
      }
    }

    public int[] Data {
      set {
        // Only arrays of exactly 8 values are passed on; others are ignored, and a null array
        // throws.
        if (value.Length == 8)
          m_Radar.Data = value;
      }
    }

    #endregion

    #endregion IRadar impl
  }
}

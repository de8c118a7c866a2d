/*
 * A report box that draws its content by delegating to an IPaintContent object, and draws a red
 * cross over its area when none is set. When the report is rendered, a new instance is created and
 * given this one's properties, including the same DrawControl reference. The new instance is then
 * positioned and added to the production page.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Framework.Drawing;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.controls {
  public class ReportControlComponentWrapper : Box {
    protected IPaintContent m_DrawControl;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public ReportControlComponentWrapper() {
    }

    #region properties
    [Category("Data")]
    public IPaintContent DrawControl {
      get { return m_DrawControl; }
      set { m_DrawControl = value; }
    }
    #endregion

    #region overrides
    /// <summary>
    /// init method
    /// </summary>
    public override void InitNew() {
      StyleName = "Normal";
      Border = new Border(new BorderLine(LineStyle.Solid, Color.Black, 1.0));
    }

    protected override void PaintContent
          (PaintArguments args, RectangleF contentRectangle) {

      Graphics g = args.Graphics;

      // The content rectangle is cut to whole numbers by the int casts, so an X of 10.7 becomes
      // 10; the quality settings stay on the Graphics after the call.
      if (m_DrawControl != null) {
        VectorRectangle r = ContentRectangle;

        g.CompositingQuality = CompositingQuality.HighQuality;
        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
        g.SmoothingMode = SmoothingMode.AntiAlias;

        m_DrawControl.PaintContent(
          g,
          new Rectangle((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height)
        );
      }
      else {
        VectorRectangle r = ContentRectangle;
        Pen redPen = new Pen(Color.Red, 10);
        g.DrawLine(redPen, r.TopLeft, r.BottomRight);
        g.DrawLine(redPen, r.TopRight, r.BottomLeft);

        redPen.Dispose();
      }
    }

    /// <summary>
    /// production must be a ReportControlComponentWrapper; otherwise the as cast yields null and
    /// the assignment throws NullReferenceException.
    /// </summary>
    protected override void PopulateProperties(ReportControl production) {
      base.PopulateProperties(production);
      ReportControlComponentWrapper prod = production as ReportControlComponentWrapper;
      prod.DrawControl = DrawControl;
    }

    public override void Render() {
      ReportControlComponentWrapper production = new ReportControlComponentWrapper();
      PopulateProperties(production);
      RenderLocation(production);
      base.Engine.ProductionPage.Controls.Add(production);
    }
    #endregion
  }//class
}//namespace

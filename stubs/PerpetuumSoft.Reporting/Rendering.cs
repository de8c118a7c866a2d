// Stand-in for PerpetuumSoft Reporting (commercial report engine), namespaces PerpetuumSoft.Reporting.Rendering and
// PerpetuumSoft.Reporting.Components: the report generator that renders a template document into a production
// document, paints its pages to images with GDI+ and prints them through PrintDocument.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using PerpetuumSoft.Framework.Drawing;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Rendering;

namespace PerpetuumSoft.Reporting.Rendering {
  public interface IRenderSite {
    event EventHandler CancelRender;
    void DocumentCompleted(Document document);
    void HandleException(Exception e);
    void ProgressEnd();
    void ProgressStart();
    void ShowError(Exception e);
    void ShowProgress(string state, string subState);
  }

  /// <summary>The state of a running render: the page that production controls go to.</summary>
  public class RenderingEngine {
    [ThreadStatic] static RenderingEngine s_current;
    internal static RenderingEngine Current { get { return s_current; } set { s_current = value; } }
    public Page ProductionPage { get; internal set; }
  }

  internal static class PageRenderer {
    /// <summary>Paints the page to a bitmap of the given resolution (white paper, controls at their places).</summary>
    internal static Bitmap Render(Page page, float dpi) {
      float k = dpi / 96f;
      Bitmap b = new Bitmap(Math.Max(1, (int)Math.Round(page.Size.X * k)), Math.Max(1, (int)Math.Round(page.Size.Y * k)));
      b.SetResolution(96, 96);
      using (Graphics g = Graphics.FromImage(b)) {
        g.Clear(Color.White);
        g.ScaleTransform(k, k);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
        foreach (ReportControl c in page.Controls) c.PaintAt(g);
      }
      b.SetResolution(dpi, dpi);
      return b;
    }
  }
}

namespace PerpetuumSoft.Reporting.Components {
  public class ReportGenerator : Component {
    Document m_template;

    /// <summary>The document to render; setting a new one drops the rendered document.</summary>
    public Document Template { get { return m_template; } set { m_template = value; Document = null; } }
    /// <summary>The rendered (production) document.</summary>
    public Document Document { get; set; }
    public bool IsPrepared { get { return Document != null; } }

    /// <summary>Renders the template page by page: each control of a template page makes its production copies.</summary>
    public Document RenderDocument(IRenderSite site) {
      Document t = m_template ?? new Document();
      Document doc = new Document { Name = t.Name, MetricUnit = t.MetricUnit, Imports = t.Imports, CommonScript = t.CommonScript, ScriptLanguage = t.ScriptLanguage, StyleSheet = t.StyleSheet };
      bool cancel = false;
      EventHandler onCancel = delegate { cancel = true; };
      if (site != null) { site.CancelRender += onCancel; site.ProgressStart(); }
      RenderingEngine engine = new RenderingEngine();
      RenderingEngine.Current = engine;
      try {
        for (int i = 0; i < t.Pages.Count && !cancel; i++) {
          if (site != null) site.ShowProgress("Rendering", string.Format("page {0} of {1}", i + 1, t.Pages.Count));
          Page page = t.Pages[i].CopyLayout();
          doc.Pages.Add(page);
          engine.ProductionPage = page;
          foreach (ReportControl c in new System.Collections.Generic.List<ReportControl>(t.Pages[i].Controls)) c.Render();
        }
        if (site != null) site.DocumentCompleted(doc);
      }
      catch (Exception e) {
        if (site == null) throw;
        site.HandleException(e);
      }
      finally {
        RenderingEngine.Current = null;
        if (site != null) { site.ProgressEnd(); site.CancelRender -= onCancel; }
      }
      return doc;
    }

    /// <summary>Prints the rendered document (or the template rendered now) one page image a sheet.</summary>
    public void Print(PrinterSettings settings) {
      Document doc = Document ?? RenderDocument(null);
      if (doc.Pages.Count == 0) return;
      int index = 0;
      using (PrintDocument pd = new PrintDocument()) {
        pd.PrinterSettings = settings;
        pd.DocumentName = doc.Name;
        pd.QueryPageSettings += delegate(object s, QueryPageSettingsEventArgs e) {
          e.PageSettings.Landscape = doc.Pages[index].Orientation == PageOrientation.Landscape;
        };
        pd.PrintPage += delegate(object s, PrintPageEventArgs e) {
          Page page = doc.Pages[index];
          using (Bitmap b = PageRenderer.Render(page, 200))
            e.Graphics.DrawImage(b, -e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY,
              (float)(page.Size.X / 96 * 100), (float)(page.Size.Y / 96 * 100));
          e.HasMorePages = ++index < doc.Pages.Count;
        };
        pd.Print();
      }
    }
  }
}

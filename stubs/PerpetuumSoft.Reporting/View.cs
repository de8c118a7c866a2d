// Stand-in for PerpetuumSoft Reporting (commercial report engine), namespace PerpetuumSoft.Reporting.View:
// the preview window - the rendered pages as pictures in a scrolling viewer with print, export and zoom commands
// (ShowSave and the other Show* settings name buttons this stand-in does not have; they are kept only).
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Rendering;

namespace PerpetuumSoft.Reporting.View {
  public class ReportViewer : UserControl {
    readonly ReportGenerator m_generator;
    readonly FlowLayoutPanel m_pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray };
    readonly ToolStrip m_tools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
    float m_zoom = 1;

    public ReportViewer(ReportGenerator generator) {
      m_generator = generator;
      m_tools.Items.Add(new ToolStripButton("Print...", null, delegate { PrintWithDialog(); }));
      m_tools.Items.Add(new ToolStripButton("Export...", null, delegate { ExportWithDialog(); }));
      m_tools.Items.Add(new ToolStripSeparator());
      m_tools.Items.Add(new ToolStripButton("Zoom -", null, delegate { Zoom(m_zoom / 1.25f); }));
      m_tools.Items.Add(new ToolStripButton("Zoom +", null, delegate { Zoom(m_zoom * 1.25f); }));
      Controls.Add(m_pages); Controls.Add(m_tools);
      ShowDesigner = ShowFind = ShowRefresh = ShowOpen = false;
      ShowPages();
    }

    public bool ShowDesigner { get; set; }
    public bool ShowFind { get; set; }
    public bool ShowRefresh { get; set; }
    public bool ShowOpen { get; set; }
    public bool ShowSave { get; set; }

    Document Document { get { return m_generator.Document ?? (m_generator.Document = m_generator.RenderDocument(null)); } }

    void ShowPages() {
      foreach (Control c in m_pages.Controls) { PictureBox pb = c as PictureBox; if (pb != null && pb.Image != null) pb.Image.Dispose(); }
      m_pages.Controls.Clear();
      foreach (Page page in Document.Pages) {
        Bitmap b = PageRenderer.Render(page, 96 * m_zoom);
        m_pages.Controls.Add(new PictureBox { Image = b, Size = b.Size, Margin = new Padding(12), BorderStyle = BorderStyle.FixedSingle });
      }
    }

    void Zoom(float zoom) { m_zoom = Math.Max(0.25f, Math.Min(4, zoom)); ShowPages(); }

    internal void PrintWithDialog() {
      using (PrintDialog d = new PrintDialog { PrinterSettings = new PrinterSettings(), UseEXDialog = true })
        if (d.ShowDialog(this) == DialogResult.OK) m_generator.Print(d.PrinterSettings);
    }

    internal void ExportWithDialog() {
      using (SaveFileDialog d = new SaveFileDialog { Filter = "PDF (*.pdf)|*.pdf|Rich Text Format (*.rtf)|*.rtf|HTML (*.html)|*.html", FileName = Document.Name }) {
        if (d.ShowDialog(this) != DialogResult.OK) return;
        ExportFilter f = d.FilterIndex == 2 ? new Export.Rtf.RtfExportFilter() : d.FilterIndex == 3 ? (ExportFilter)new Export.Html.HtmlExportFilter() : new Export.Pdf.PdfExportFilter();
        using (f) f.Export(Document, d.FileName, false);
      }
    }
  }

  public class PreviewForm : Form {
    readonly MenuStrip m_menu = new MenuStrip();

    public PreviewForm(ReportGenerator generator) {
      Text = generator.Document != null ? generator.Document.Name : "Preview";
      Size = new Size(900, 700);
      ReportViewer = new ReportViewer(generator) { Dock = DockStyle.Fill };
      ToolStripMenuItem file = new ToolStripMenuItem("File");
      file.DropDownItems.Add("Print...", null, delegate { ReportViewer.PrintWithDialog(); });
      file.DropDownItems.Add("Export...", null, delegate { ReportViewer.ExportWithDialog(); });
      file.DropDownItems.Add("Close", null, delegate { Close(); });
      m_menu.Items.Add(file);
      Controls.Add(ReportViewer); Controls.Add(m_menu);
      MainMenuStrip = m_menu;
    }

    public ReportViewer ReportViewer { get; private set; }
    public bool ShowMenu { get { return m_menu.Visible; } set { m_menu.Visible = value; } }
  }
}

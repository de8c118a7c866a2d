// Stand-in for PerpetuumSoft Reporting (commercial report engine): the export filters (namespaces
// PerpetuumSoft.Reporting.Components, .Export.Pdf, .Export.Rtf, .Export.Html). Each writes the rendered pages,
// as page pictures, into a real file of its format.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Rendering;

namespace PerpetuumSoft.Reporting.Components {
  public abstract class ExportFilter : Component {
    /// <summary>Writes the document to fileName; with showDialog the user may change the name first (or cancel).</summary>
    public void Export(Document document, string fileName, bool showDialog) {
      if (showDialog)
        using (SaveFileDialog d = new SaveFileDialog { FileName = fileName, Filter = FileFilter }) {
          if (d.ShowDialog() != DialogResult.OK) return;
          fileName = d.FileName;
        }
      using (FileStream fs = File.Create(fileName)) Write(document, fs);
    }
    internal abstract string FileFilter { get; }
    internal abstract void Write(Document document, Stream output);

    internal static byte[] Encode(Page page, float dpi, ImageFormat format) {
      using (Bitmap b = PageRenderer.Render(page, dpi))
      using (MemoryStream ms = new MemoryStream()) {
        if (format == ImageFormat.Jpeg) {
          EncoderParameters ep = new EncoderParameters(1);
          ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
          ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
          b.Save(ms, codec, ep);
        }
        else b.Save(ms, format);
        return ms.ToArray();
      }
    }
    internal static string Num(double v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }
  }
}

namespace PerpetuumSoft.Reporting.Export.Pdf {
  using PerpetuumSoft.Reporting.Components;

  /// <summary>PDF 1.4, one JPEG page picture a page. EmbedFonts is kept; the text is in the pictures.</summary>
  public class PdfExportFilter : ExportFilter {
    public bool EmbedFonts { get; set; }
    internal override string FileFilter { get { return "PDF (*.pdf)|*.pdf"; } }
    internal override void Write(Document document, Stream output) {
      int n = document.Pages.Count, objects = 2 + 3 * n;
      long[] offsets = new long[objects + 1];
      Action<string> put = s => { byte[] b = Encoding.ASCII.GetBytes(s); output.Write(b, 0, b.Length); };
      put("%PDF-1.4\n");
      offsets[1] = output.Position; put("1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
      StringBuilder kids = new StringBuilder();
      for (int i = 0; i < n; i++) kids.Append(3 + 3 * i).Append(" 0 R ");
      offsets[2] = output.Position; put("2 0 obj\n<< /Type /Pages /Kids [" + kids + "] /Count " + n + " >>\nendobj\n");
      for (int i = 0; i < n; i++) {
        Page page = document.Pages[i];
        string w = Num(page.Size.X / 96 * 72), h = Num(page.Size.Y / 96 * 72);
        int po = 3 + 3 * i, co = po + 1, io = po + 2;
        byte[] jpeg = Encode(page, 150, ImageFormat.Jpeg);
        int pw, ph;
        using (Image img = Image.FromStream(new MemoryStream(jpeg))) { pw = img.Width; ph = img.Height; }
        string content = "q " + w + " 0 0 " + h + " 0 0 cm /Im0 Do Q\n";
        offsets[po] = output.Position;
        put(po + " 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + w + " " + h + "] /Resources << /XObject << /Im0 " + io + " 0 R >> >> /Contents " + co + " 0 R >>\nendobj\n");
        offsets[co] = output.Position;
        put(co + " 0 obj\n<< /Length " + content.Length + " >>\nstream\n" + content + "endstream\nendobj\n");
        offsets[io] = output.Position;
        put(io + " 0 obj\n<< /Type /XObject /Subtype /Image /Width " + pw + " /Height " + ph + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length " + jpeg.Length + " >>\nstream\n");
        output.Write(jpeg, 0, jpeg.Length);
        put("\nendstream\nendobj\n");
      }
      long xref = output.Position;
      StringBuilder sb = new StringBuilder("xref\n0 " + (objects + 1) + "\n0000000000 65535 f \n");
      for (int i = 1; i <= objects; i++) sb.Append(offsets[i].ToString("D10")).Append(" 00000 n \n");
      sb.Append("trailer\n<< /Size " + (objects + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
      put(sb.ToString());
    }
  }
}

namespace PerpetuumSoft.Reporting.Export.Rtf {
  using PerpetuumSoft.Reporting.Components;

  /// <summary>RTF, one section a page holding the page as a PNG picture; Accuracy is its resolution in dots per millimetre.</summary>
  public class RtfExportFilter : ExportFilter {
    public RtfExportFilter() { Accuracy = 5; }
    public float Accuracy { get; set; }
    internal override string FileFilter { get { return "Rich Text Format (*.rtf)|*.rtf"; } }
    internal override void Write(Document document, Stream output) {
      StreamWriter w = new StreamWriter(output, Encoding.ASCII);
      w.Write("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\n");
      float dpi = Math.Max(50, Math.Min(300, Accuracy * 25.4f));
      for (int i = 0; i < document.Pages.Count; i++) {
        Page page = document.Pages[i];
        int tw = (int)(page.Size.X / 96 * 1440), th = (int)(page.Size.Y / 96 * 1440), mx = tw / 50, my = th / 50;
        byte[] png = Encode(page, dpi, ImageFormat.Png);
        if (i > 0) w.Write("\\sect");
        w.Write("\\sectd\\pgwsxn" + tw + "\\pghsxn" + th + "\\marglsxn" + mx + "\\margrsxn" + mx + "\\margtsxn" + my + "\\margbsxn0"
          + (page.Orientation == PageOrientation.Landscape ? "\\lndscpsxn" : "") + "\n\\pard\\plain{\\pict\\pngblip\\picw" + Math.Round(page.Size.X * dpi / 96) + "\\pich" + Math.Round(page.Size.Y * dpi / 96)
          + "\\picwgoal" + (tw - 2 * mx) + "\\pichgoal" + (th - 2 * my) + "\n");
        for (int j = 0; j < png.Length; j++) { w.Write(png[j].ToString("x2")); if (j % 64 == 63) w.Write('\n'); }
        w.Write("}\\par\n");
      }
      w.Write("}\n");
      w.Flush();
    }
  }
}

namespace PerpetuumSoft.Reporting.Export.Html {
  using PerpetuumSoft.Reporting.Components;

  public enum ExportMode { OnePage }

  /// <summary>HTML: all pages in one file (OnePage), each an embedded PNG picture.</summary>
  public class HtmlExportFilter : ExportFilter {
    public ExportMode ExportMode { get; set; }
    internal override string FileFilter { get { return "HTML (*.html;*.htm)|*.html;*.htm"; } }
    internal override void Write(Document document, Stream output) {
      StreamWriter w = new StreamWriter(output, new UTF8Encoding(false));
      string title = System.Net.WebUtility.HtmlEncode(document.Name ?? "");
      w.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + title + "</title></head>\n<body style=\"background:#888;margin:0\">\n");
      for (int i = 0; i < document.Pages.Count; i++) {
        Page page = document.Pages[i];
        w.Write("<div style=\"margin:12px auto;width:" + Num(page.Size.X) + "px\"><img alt=\"" + title + " " + (i + 1) + "\" width=\"" + Num(page.Size.X)
          + "\" height=\"" + Num(page.Size.Y) + "\" style=\"display:block;background:#fff\" src=\"data:image/png;base64,"
          + Convert.ToBase64String(Encode(page, 192, ImageFormat.Png)) + "\"></div>\n");
      }
      w.Write("</body></html>\n");
      w.Flush();
    }
  }
}

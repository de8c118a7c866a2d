// Stand-in for PerpetuumSoft Reporting (commercial report engine), namespace PerpetuumSoft.Reporting.DOM:
// the report document - pages holding controls (boxes, pictures, shapes, WinForms controls, page header/footer) that
// paint themselves with GDI+ in internal units (1/96 inch) relative to their own top-left corner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using PerpetuumSoft.Framework.Drawing;
using PerpetuumSoft.Reporting.Rendering;

namespace PerpetuumSoft.Reporting.DOM {
  public enum ScriptLanguage { CSharp, VisualBasicNET, Custom }
  public enum PageOrientation { Portrait, Landscape }
  public enum PictureSizeMode { Normal, Stretch }

  /// <summary>A report style sheet, kept as the XML it was read from.</summary>
  public class StyleSheet {
    public StyleSheet(XmlElement source) { Source = source; }
    public XmlElement Source { get; private set; }
  }

  public class Document {
    public Document() { Pages = new PageCollection(this); MetricUnit = Unit.Centimeter; Name = "Document"; }
    public string Name { get; set; }
    public PageCollection Pages { get; private set; }
    public string Imports { get; set; }
    public string CommonScript { get; set; }
    public ScriptLanguage ScriptLanguage { get; set; }
    public Unit MetricUnit { get; set; }
    public StyleSheet StyleSheet { get; set; }
  }

  public class PageCollection : IEnumerable<Page> {
    readonly Document m_doc; readonly List<Page> m_pages = new List<Page>();
    internal PageCollection(Document doc) { m_doc = doc; }
    public void Add(Page page) { page.m_document = m_doc; m_pages.Add(page); }
    public int IndexOf(Page page) { return m_pages.IndexOf(page); }
    public int Count { get { return m_pages.Count; } }
    public Page this[int index] { get { return m_pages[index]; } }
    public IEnumerator<Page> GetEnumerator() { return m_pages.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return m_pages.GetEnumerator(); }
  }

  public class ReportControlCollection : IEnumerable<ReportControl> {
    readonly ReportContainer m_owner; readonly List<ReportControl> m_list = new List<ReportControl>();
    internal ReportControlCollection(ReportContainer owner) { m_owner = owner; }
    public void Add(ReportControl control) { control.m_parent = m_owner; m_list.Add(control); }
    public int Count { get { return m_list.Count; } }
    public ReportControl this[int index] { get { return m_list[index]; } }
    public IEnumerator<ReportControl> GetEnumerator() { return m_list.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
  }

  /// <summary>
  /// A control of a report page. Rendering a template makes a production copy of each control
  /// (PopulateProperties, RenderLocation) on the production page of the rendering engine.
  /// </summary>
  public class ReportControl {
    static readonly List<Type> s_registered = new List<Type>();
    internal ReportContainer m_parent;

    public ReportControl() { InitNew(); }
    public static void RegisterControlType(Type type) { lock (s_registered) if (!s_registered.Contains(type)) s_registered.Add(type); }
    public string Name { get; set; }
    public string StyleName { get; set; }
    public Vector Location { get; set; }
    public Vector Size { get; set; }
    public virtual Document Document { get { return m_parent != null ? m_parent.Document : null; } }
    protected RenderingEngine Engine { get { return RenderingEngine.Current; } }

    /// <summary>Sets the defaults of a newly made control.</summary>
    public virtual void InitNew() { }
    public virtual void Render() { Engine.ProductionPage.Controls.Add(Produce()); }
    protected virtual void PopulateProperties(ReportControl production) {
      production.Name = Name; production.StyleName = StyleName; production.Size = Size;
    }
    protected void RenderLocation(ReportControl production) { production.Location = Location; }
    internal ReportControl Produce() {
      ReportControl p = (ReportControl)Activator.CreateInstance(GetType());
      PopulateProperties(p); RenderLocation(p);
      return p;
    }

    /// <summary>Paints the control with the origin at its top-left corner.</summary>
    internal virtual void Paint(Graphics g) { }
    internal void PaintAt(Graphics g) {
      GraphicsState st = g.Save();
      try { g.TranslateTransform((float)Location.X, (float)Location.Y); Paint(g); }
      finally { g.Restore(st); }
    }
  }

  /// <summary>A control that holds other controls, placed relative to it.</summary>
  public class ReportContainer : ReportControl {
    public ReportContainer() { Controls = new ReportControlCollection(this); }
    public ReportControlCollection Controls { get; private set; }
    protected override void PopulateProperties(ReportControl production) {
      base.PopulateProperties(production);
      foreach (ReportControl c in Controls) ((ReportContainer)production).Controls.Add(c.Produce());
    }
    internal override void Paint(Graphics g) { foreach (ReportControl c in Controls) c.PaintAt(g); }
  }

  public class PageHeader : ReportContainer { }
  public class PageFooter : ReportContainer { }

  /// <summary>A page: A4 portrait with 1 cm margins unless set; controls are placed from the page's top-left corner.</summary>
  public class Page : ReportContainer {
    internal Document m_document; PageOrientation m_orientation;
    public Page() {
      double cm = Unit.Convert(1, Unit.Centimeter, Unit.InternalUnit);
      Size = new Vector(21 * cm, 29.7 * cm); Margins = new Margins(cm, cm, cm, cm);
    }
    public override Document Document { get { return m_document; } }
    public Margins Margins { get; set; }
    /// <summary>Changing the orientation swaps the page's width and height.</summary>
    public PageOrientation Orientation {
      get { return m_orientation; }
      set {
        if (value != m_orientation && (Size.X > Size.Y) != (value == PageOrientation.Landscape)) Size = new Vector(Size.Y, Size.X);
        m_orientation = value;
      }
    }
    internal Page CopyLayout() {
      Page p = new Page { Name = Name, Size = Size, Location = Location };
      p.Margins = new Margins(Margins.Top, Margins.Bottom, Margins.Left, Margins.Right);
      p.m_orientation = m_orientation;
      return p;
    }
  }

  /// <summary>A control with a border around its content.</summary>
  public class Box : ReportControl {
    public Border Border { get; set; }
    public VectorRectangle ContentRectangle {
      get { double b = Border != null ? Border.Width : 0; return new VectorRectangle(b, b, Math.Max(0, Size.X - 2 * b), Math.Max(0, Size.Y - 2 * b)); }
    }
    protected virtual void PaintContent(PaintArguments args, RectangleF contentRectangle) { }
    protected override void PopulateProperties(ReportControl production) { base.PopulateProperties(production); ((Box)production).Border = Border; }
    internal override void Paint(Graphics g) {
      VectorRectangle r = ContentRectangle;
      GraphicsState st = g.Save();
      try { PaintContent(new PaintArguments(g), new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height)); }
      finally { g.Restore(st); }
      PaintBorder(g);
    }
    internal virtual void PaintBorder(Graphics g) {
      if (Border == null || Border.Width <= 0) return;
      float w = (float)Border.Width;
      using (Pen p = Border.Line.CreatePen()) g.DrawRectangle(p, w / 2, w / 2, (float)Size.X - w, (float)Size.Y - w);
    }
  }

  public class Picture : Box {
    public Image Image { get; set; }
    public PictureSizeMode SizeMode { get; set; }
    public ContentAlignment ImageAlign { get; set; }
    protected override void PopulateProperties(ReportControl production) {
      base.PopulateProperties(production);
      Picture p = (Picture)production; p.Image = Image; p.SizeMode = SizeMode; p.ImageAlign = ImageAlign;
    }
    protected override void PaintContent(PaintArguments args, RectangleF r) {
      if (Image == null) return;
      Graphics g = args.Graphics;
      g.SetClip(r, CombineMode.Intersect);
      if (SizeMode == PictureSizeMode.Stretch) { g.DrawImage(Image, r); return; }
      float w = Image.Width * 96f / Image.HorizontalResolution, h = Image.Height * 96f / Image.VerticalResolution;
      string a = ImageAlign.ToString();
      float x = a.EndsWith("Left") ? r.X : a.EndsWith("Right") ? r.Right - w : r.X + (r.Width - w) / 2;
      float y = a.StartsWith("Top") ? r.Y : a.StartsWith("Bottom") ? r.Bottom - h : r.Y + (r.Height - h) / 2;
      g.DrawImage(Image, x, y, w, h);
    }
  }

  /// <summary>A WinForms control (made from ControlTypeName) painted into the report as a picture of itself.</summary>
  public class WinFormsControl : Box {
    System.Windows.Forms.Control m_control;
    public string ControlTypeName { get; set; }
    public string GenerateScript { get; set; }
    public System.Windows.Forms.Control Control {
      get {
        if (m_control == null && !string.IsNullOrEmpty(ControlTypeName)) {
          Type t = Type.GetType(ControlTypeName);
          foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) if (t == null) t = asm.GetType(ControlTypeName);
          if (t != null) m_control = (System.Windows.Forms.Control)Activator.CreateInstance(t);
        }
        return m_control;
      }
    }
    protected override void PopulateProperties(ReportControl production) {
      base.PopulateProperties(production);
      WinFormsControl p = (WinFormsControl)production; p.ControlTypeName = ControlTypeName; p.GenerateScript = GenerateScript; p.m_control = Control;
    }
    protected override void PaintContent(PaintArguments args, RectangleF r) {
      System.Windows.Forms.Control c = Control;
      if (c == null || r.Width < 1 || r.Height < 1) return;
      c.Size = new System.Drawing.Size((int)r.Width, (int)r.Height);
      using (Bitmap b = new Bitmap(c.Width, c.Height)) {
        c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
        args.Graphics.DrawImage(b, r);
      }
    }
  }

  /// <summary>A figure (ShapeStyle) filled with Fill; the border line outlines the figure.</summary>
  public class Shape : Box {
    public ShapeBase ShapeStyle { get; set; }
    public Fill Fill { get; set; }
    protected override void PopulateProperties(ReportControl production) {
      base.PopulateProperties(production);
      Shape p = (Shape)production; p.ShapeStyle = ShapeStyle; p.Fill = Fill;
    }
    internal override void Paint(Graphics g) {
      if (ShapeStyle == null) return;
      RectangleF r = new RectangleF(0, 0, (float)Size.X, (float)Size.Y);
      using (GraphicsPath path = ShapeStyle.CreatePath(r)) {
        if (Fill != null) using (Brush b = Fill.CreateBrush(r)) g.FillPath(b, path);
        using (Pen p = Border != null && Border.Width > 0 ? Border.Line.CreatePen() : new Pen(Color.Black)) g.DrawPath(p, path);
      }
    }
  }
}

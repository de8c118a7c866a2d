/*
 * ISection is the contract for one section, and TrackerBar draws the public SectionCollection as
 * adjacent colored strips. Each strip takes GetSize() percent of the client width or height and
 * shows its text centered. A mouse press within 2 pixels of a boundary between strips captures the
 * mouse and records the two neighboring sections. Dragging with the left button then turns each
 * pixel step into a percentage, passes it to SectionCollection.InflateSection, repaints and raises
 * SectionsChanged. Min and Max are validated and stored, but drawing and dragging do not read
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// SectionCollection casts every ISection to its own nested Section, so that is the only
    /// implementation that works with this control.
    /// </summary>
    public interface ISection : System.IComparable
    {
        double GetLowerBound();
        double GetUpperBound();
        void SetBounds(double dLower, double dUpper);
        double GetSize();
        string GetText();
        void SetText(string strText);
        Color GetColor();
        void SetColor(Color color);
        /// <summary>
        /// Returns whatever object was passed to AddSection, so callers can map a section back to
        /// their own data.
        /// </summary>
        object GetTag();
    }

    public class TrackerBar : System.Windows.Forms.Control
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public enum BarStyle
        {
            Horizontal = 0,
            Vertical
        }

        public delegate void SectionsChangedDelegate(TrackerBar sender);

        /// <summary>
        /// True from a mouse press on a boundary until the mouse is released.
        /// </summary>
        bool bTracking = false;
        /// <summary>
        /// A public field: changes made straight through it do not repaint. AddSection and
        /// ResetSections call Invalidate themselves.
        /// </summary>
        public SectionCollection Sections = new SectionCollection();

        private BarStyle m_Style = BarStyle.Horizontal;
        private int m_Min = 0;
        private int m_Max = 99;

        public TrackerBar()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Together, these flags have the control paint itself, do all painting in WM_PAINT and
            // draw into a back buffer, which avoids flicker while strips are dragged.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public event SectionsChangedDelegate SectionsChanged;

        #region Properties
        public BarStyle Orientation
        {
            get
            {
                return m_Style;
            }
            set
            {
                m_Style = value;
                Invalidate();
            }
        }

        /// <summary>
        /// A value above Max is silently dropped. For example, moving the range 0–99 to 200–300 by
        /// setting Min first fails, so set Max first or use SetRange.
        /// </summary>
        public int Min
        {
            get
            {
                return m_Min;
            }
            set
            {
                if (value > this.Max)
                    return;
                m_Min = value;
                Invalidate();
            }
        }

        public int Max
        {
            get
            {
                return m_Max;
            }
            set
            {
                if (value < Min)
                    return;
                m_Max = value;
                Invalidate();
            }
        }
        #endregion Properties

        #region Methods

        private void InitializeComponent()
        {
            this.Resize += new System.EventHandler(this.OnResize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            switch (Orientation)
            {
                case BarStyle.Horizontal:
                    DrawHorizontalBar(pe.Graphics);
                    break;
                case BarStyle.Vertical:
                    DrawVerticalBar(pe.Graphics);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Strip widths are truncated to whole pixels, so a 300-pixel bar split 33.33/33.33/33.33
        /// gives 99 pixels per strip and leaves 3 pixels unpainted at the end. The border pen is 2
        /// + 300/20 = 17 pixels wide, using integer division.
        /// </summary>
        private void DrawHorizontalBar(Graphics g)
        {
            Rectangle boundsRect = ClientRectangle;
            Point ptStart = new Point(boundsRect.Left, boundsRect.Top);
            Pen penBorder = new Pen(Brushes.Black, 2 + boundsRect.Width / 20);

            foreach (ISection section in Sections)
            {
                Brush brush = new SolidBrush(section.GetColor());
                Size sizeSection = new Size((int)(boundsRect.Width * section.GetSize() / 100.0), boundsRect.Height);
                Rectangle rSection = new Rectangle(ptStart, sizeSection);
                g.FillRectangle(brush, rSection);
                g.DrawRectangle(penBorder, rSection);

                StringFormat format = new StringFormat();
                format.Alignment = format.LineAlignment = StringAlignment.Center;
                // The font size follows the strip height, so a 36-pixel-high bar draws 20-point
                // text.
                float fontsize = rSection.Height / 1.8f;
                Font font = new Font(System.Windows.Forms.Control.DefaultFont.FontFamily, fontsize, FontStyle.Bold);
                g.DrawString(section.GetText(), font, Brushes.Black, rSection, format);

                // The next strip starts at the truncated width, matching the boundaries that
                // IsMouseOverSectionsBound computes.
                ptStart.Offset(sizeSection.Width, 0);
            }
        }

        /// <summary>
        /// Mirrors the horizontal case on the Y axis, but the pen width and font size still come
        /// from the bar's width, and the text runs vertically.
        /// </summary>
        private void DrawVerticalBar(Graphics g)
        {
            Rectangle boundsRect = ClientRectangle;
            Point ptStart = new Point(boundsRect.Left, boundsRect.Top);
            Pen penBorder = new Pen(Brushes.Black, 2 + boundsRect.Width / 20);

            foreach (ISection section in Sections)
            {
                Brush brush = new SolidBrush(section.GetColor());
                Size sizeSection = new Size(boundsRect.Width, (int)(boundsRect.Height * section.GetSize() / 100.0));
                Rectangle rSection = new Rectangle(ptStart, sizeSection);
                g.FillRectangle(brush, rSection);
                g.DrawRectangle(penBorder, rSection);

                StringFormat format = new StringFormat();
                format.Alignment = format.LineAlignment = StringAlignment.Center;
                format.FormatFlags = StringFormatFlags.DirectionVertical;
                float fontsize = rSection.Width / 1.8f;
                Font font = new Font(System.Windows.Forms.Control.DefaultFont.FontFamily, fontsize, FontStyle.Bold);
                g.DrawString(section.GetText(), font, Brushes.Black, rSection, format);

                ptStart.Offset(0, sizeSection.Height);
            }
        }

        /// <summary>
        /// Sets both limits at once, so a range can move past the old one without hitting the
        /// per-property checks. An inverted pair is ignored.
        /// </summary>
        public void SetRange(int min, int max)
        {
            if (min > max)
                return;
            m_Min = min;
            m_Max = max;
            Invalidate();
        }

        public void ResetSections()
        {
            Sections.Reset();
            Invalidate();
        }

        /// <summary>
        /// The new section takes 100/n percent and the existing sections shrink, as
        /// SectionCollection.Insert does.
        /// </summary>
        public void AddSection(string strText, Color color, object tag)
        {
            Sections.Add(SectionCollection.CreateSection(strText, color, tag));
            Invalidate();
        }

        /// <summary>
        /// Walks the n−1 inner boundaries, adding up truncated pixel extents just as the drawing
        /// code does, so hits line up with the painted edges. For example, at width 300 a first
        /// size of 50 puts the boundary at x = 150, and x values 149 to 151 count as a hit. As a
        /// side effect, it records the sections on both sides of the hit, or clears them when there
        /// is no hit.
        /// </summary>
        private bool IsMouseOverSectionsBound(Point point)
        {
            if (Sections.Count > 0)
            {
                Rectangle rBounds = ClientRectangle;
                Point ptBound = new Point(rBounds.Left, rBounds.Top);
                for (int i = 0; i < Sections.Count - 1; i++)
                {
                    if (Orientation == BarStyle.Horizontal)
                    {
                        int w = (int)(rBounds.Width * Sections[i].GetSize() / 100.0);
                        ptBound.Offset(w, 0);
                        if (point.X > ptBound.X - 2 && point.X < ptBound.X + 2)
                        {
                            NeighboringSections[0] = Sections[i];
                            NeighboringSections[1] = Sections[i + 1];
                            return true;
                        }
                    }
                    if (Orientation == BarStyle.Vertical)
                    {
                        int h = (int)(rBounds.Height * Sections[i].GetSize() / 100.0);
                        ptBound.Offset(0, h);
                        if (point.Y > ptBound.Y - 2 && point.Y < ptBound.Y + 2)
                        {
                            NeighboringSections[0] = Sections[i];
                            NeighboringSections[1] = Sections[i + 1];
                            return true;
                        }
                    }
                }
            }
            NeighboringSections[0] = NeighboringSections[1] = null;
            return false;
        }

        #endregion // Methods

        /// <summary>
        /// Index 0 holds the section before the grabbed boundary and index 1 the section after it.
        /// The array is written by the hit test and read when a drag moves.
        /// </summary>
        private ISection[] NeighboringSections = new ISection[2];
        /// <summary>
        /// The mouse position at the previous move, so each move measures only the step since then,
        /// not the distance since the press.
        /// </summary>
        private Point pointAnchor = Point.Empty;

        /// <summary>
        /// Any button can start tracking, but OnMouseMove resizes only while the left button is
        /// held.
        /// </summary>
        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (IsMouseOverSectionsBound(new Point(e.X, e.Y)))
            {
                Capture = bTracking = true;
                pointAnchor = new Point(e.X, e.Y);
            }
        }

        private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Capture = bTracking = false;
            pointAnchor = Point.Empty;
        }

        private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // While tracking, the || short-circuits and skips the hit test, so the neighbors
            // chosen on mouse down stay fixed for the whole drag.
            if (bTracking || IsMouseOverSectionsBound(new Point(e.X, e.Y)))
            {
                Cursor = (Orientation == BarStyle.Horizontal ? Cursors.VSplit : Cursors.HSplit);
            }
            else
            {
                Cursor = Cursors.Default;
            }
            // Resizes only while tracking, so a left drag that began off an edge changes no
            // sections.
            if (bTracking && e.Button == MouseButtons.Left)
            {
                bool bToUpperBound = false;
                double dIncrement = 0;
                Rectangle rBounds = ClientRectangle;
                Size size = new Size(e.X - pointAnchor.X, e.Y - pointAnchor.Y);
                pointAnchor = new Point(e.X, e.Y);
                if (Orientation == BarStyle.Horizontal)
                {
                    // The anchor has already moved, so a step taken outside the client area is
                    // dropped rather than carried into the next move.
                    if (pointAnchor.X < rBounds.Left || pointAnchor.X > rBounds.Right)
                        return;
                    // For example, on a 400-pixel bar a step of +8 pixels gives 2 percent and
                    // grows the section before the boundary. A step of −8 gives 2 percent toward
                    // the lower bound and grows the section after it.
                    dIncrement = Math.Abs((double)(size.Width * 100) / (double)rBounds.Width);
                    bToUpperBound = size.Width > 0;
                }
                else
                {
                    if (pointAnchor.Y < rBounds.Top || pointAnchor.Y > rBounds.Bottom)
                        return;
                    dIncrement = Math.Abs((double)(size.Height * 100) / (double)rBounds.Height);
                    bToUpperBound = size.Height > 0;
                }
                // InflateSection may reject the increment, but the bar still repaints and raises
                // SectionsChanged.
                Sections.InflateSection(bToUpperBound ? NeighboringSections[0] : NeighboringSections[1], dIncrement, bToUpperBound);
                Invalidate();
                OnSectionsChanged();
            }
        }

        private void OnSectionsChanged()
        {
            if (this.SectionsChanged != null)
                SectionsChanged(this);
        }

        /// <summary>
        /// Strip sizes are percentages of the client size, so any resize needs a full repaint.
        /// </summary>
        private void OnResize(object sender, System.EventArgs e)
        {
            Invalidate();
        }
    }
}

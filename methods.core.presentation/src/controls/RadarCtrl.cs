/*
 * Draws a radar chart: four axes crossing at one centre in 45-degree steps, each with nine ticks
 * and a letter at each end, a closed line through eight data values, a title strip and an optional
 * text legend. OnPaint, for the control itself, and PaintContent, for any Graphics and area, both
 * go through DrawControl. DrawControl first splits the area between legend and chart according to
 * hint_pos and then derives every size from that area. Property setters only store values in the
 * fields; nothing is redrawn until the next paint, except after a resize, which invalidates the
 * control.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

    /// <summary>
    /// Элемент управления для отображения спец. информации на экране ПО. Имеет вид радара со шкалой.
    /// </summary>
    public class RadarCtrl : Control, IRadar, IPaintContent
    {
        #region Data

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Legend text, drawn as it stands in the legend area without wrapping; the line breaks
        /// come from the embedded newlines.
        /// </summary>
        private string strHint = "T - Рассудочность\nP - Богемность\nI - Интровертированность\nS - Сенсорность\nF - Эмоциональность\nJ - Организованность\nE - Экстравертированность\nN - Интуитивность";

        /// <summary>
        /// Row n holds the two end letters of axis n, which is rotated n * 45 degrees; column 0
        /// goes on one side of the centre and column 1 on the opposite side.
        /// </summary>
        private string[,] scaleMark = new string[,] { { "E", "I" }, { "N", "S" }, { "T", "F" }, { "P", "J" } };

        /// <summary>
        /// Bold Arial at 1.1 times the default control font size, used for the axis letters.
        /// </summary>
        private Font fontScaleMark = new Font("Arial", System.Windows.Forms.Control.DefaultFont.Size * 1.1f, FontStyle.Bold);

        /// <summary>
        /// Axis pen width, starting at the system border width; ticks extend twice this value
        /// (times tickScale) to each side of an axis.
        /// </summary>
        protected double axis_width = SystemInformation.BorderSize.Width;

        protected Color axis_color = Color.Black;

        protected Color back_color = Color.Empty;

        protected Color graph_color = Color.Blue;

        /// <summary>
        /// The data line is three border widths thick by default.
        /// </summary>
        protected double graph_width = SystemInformation.BorderSize.Width * 3;

        /// <summary>
        /// Eight values, one per direction; a value of 80 reaches the end of an axis.
        /// </summary>
        protected int[] radar_data = new int[8];

        /// <summary>
        /// DrawControl also sets this to false when hint_pos is none of the four sides.
        /// </summary>
        protected bool draw_hint = true;

        /// <summary>
        /// Side that the legend takes; Left and Right give it a third of the width, Top and Bottom
        /// half the height.
        /// </summary>
        protected DockStyle hint_pos = DockStyle.Left;

        private string title = string.Empty;

        private Font title_font = new Font("Arial", 14);

        /// <summary>
        /// Pixels reserved at the top for the title; this height is also subtracted before the
        /// chart is sized.
        /// </summary>
        private float title_height = 40;

        /// <summary>
        /// Backs the Name property declared with new, kept apart from Control.Name.
        /// </summary>
        private string name = string.Empty;

        #endregion

        #region Construction

        public RadarCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Включить доп. поддержку рисования компонента
            SetStyle(ControlStyles.UserPaint, true);
            // UserPaint with AllPaintingInWmPaint does all drawing in OnPaint without a separate
            // background erase, and DoubleBuffer renders off screen first to avoid flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }

        /// <summary>
        /// Sets position, size and title directly; the style setup matches the default constructor.
        /// </summary>
        public RadarCtrl(int x, int y, int width, int height, string title)
        {
            Location = new Point(x, y);
            Size = new Size(width, height);
            Title = title;

            // Включить доп. поддержку рисования компонента
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        #endregion

        #region Override

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;

            // State is saved so the anti-aliasing settings apply only to DrawControl and are
            // restored before base.OnPaint raises the Paint event.
            System.Drawing.Drawing2D.GraphicsState gs = g.Save();

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            DrawControl(pe.Graphics, this.ClientRectangle);

            g.Restore(gs);

            base.OnPaint(pe);
        }

        /// <summary>
        /// Layout is recomputed from the client rectangle on every paint, so a resize needs only a
        /// repaint.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }

        #endregion Override

        #region  Methods

        private void DrawTitle(Graphics g)
        {
            DrawTitle(g, this.ClientRectangle);
        }

        /// <summary>
        /// Title is centred in a strip TitleHeight tall at the top of the whole area, not just the
        /// chart part; Title must not be null, since its Length is read.
        /// </summary>
        private void DrawTitle(Graphics g, Rectangle area)
        {
            StringFormat sf = new StringFormat();
            sf.LineAlignment = sf.Alignment = StringAlignment.Center;

            Rectangle rect = new Rectangle(area.Left, area.Top, area.Width, (int)this.TitleHeight);
            if (Title.Length != 0)
                g.DrawString(Title, TitleFont, SystemBrushes.ControlText, rect, sf);
        }

        private void DrawControlHint(Graphics g, Rectangle rect)
        {
            // An empty rectangle comes from the default layout case, which leaves rect_hint empty.
            if (rect.IsEmpty || !draw_hint)
                return;

            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.NoWrap;
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;

            g.DrawString(strHint, System.Windows.Forms.Control.DefaultFont, Brushes.Black, rect, sf);
        }

        private void DrawControl(Graphics g, Rectangle rect)
        {
            // Assigned on every draw, so RadarBackColor overrides any BackColor set on the control
            // directly.
            BackColor = RadarBackColor;

            Rectangle rect_hint = Rectangle.Empty;
            Rectangle rect_graph = Rectangle.Empty;

            switch (hint_pos)
            {
                case DockStyle.Left:
                    // E.g. a 300 x 240 area with the legend on the left gives a 100-pixel legend
                    // and a 200 x 240 chart area; the Right case mirrors this.
                    rect_hint = new Rectangle(rect.Left, rect.Top, rect.Width / 3, rect.Height);
                    rect_graph = new Rectangle(rect.Left + rect_hint.Width, rect.Top, rect.Width - rect_hint.Width, rect.Height);
                    break;

                case DockStyle.Right:
                    rect_hint = new Rectangle(rect.Left + rect.Width - rect.Width / 3, rect.Top, rect.Width / 3, rect.Height);
                    rect_graph = new Rectangle(rect.Left, rect.Top, rect.Width - rect_hint.Width, rect.Height);
                    break;

                case DockStyle.Top:
                    rect_hint = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height / 2);
                    rect_graph = new Rectangle(rect.Left, rect.Top + rect_hint.Height, rect.Width, rect.Height - rect_hint.Height);
                    break;

                case DockStyle.Bottom:
                    rect_hint = new Rectangle(rect.Left, rect.Top + rect.Height / 2, rect.Width, rect.Height / 2);
                    rect_graph = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height - rect_hint.Height);
                    break;

                // Covers Fill and None, which the HintPosition setter refuses, so it is reached
                // only if a subclass assigns hint_pos; clearing draw_hint keeps the legend off
                // until DrawHint is set again.
                default:
                    draw_hint = false;
                    rect_graph = rect;
                    break;
            }

            DrawControlHint(g, rect_hint);

            // Tick half-length is doubled whenever the page unit is not Display.
            int tickScale = (g.PageUnit == GraphicsUnit.Display) ? 1 : 2;
            Pen axis_pen = new Pen(AxisColor, (float)AxisWidth);
            Pen graph_pen = new Pen(GraphColor, (float)GraphWidth);

            double d = Math.Min(rect_graph.Height, rect_graph.Width);
            // The chart fits the smaller side minus the title strip, shrunk by 1.2; a 200 x 240
            // chart area with a 40-pixel title gives size (200 - 40) / 1.2 ≈ 133.3 and one_piece ≈
            // 16.7, eight intervals per axis.
            double size = (d - TitleHeight) / 1.2;
            double one_piece = size / 8;
            double center_x = rect_graph.Left + rect_graph.Width / 2.0;
            // Centre of the part below the title strip: Top + (240 - 40) / 2 + 40 = Top + 140 for
            // the example above.
            double center_y = rect_graph.Top + (rect_graph.Height - TitleHeight) / 2 + TitleHeight;
            // 45 degrees: axes at 0, 45, 90 and 135 degrees give eight directions.
            double angle = Math.PI / 4;

            // dp holds unrotated segments as [row, 0 = along axis or 1 = across, end]; point holds
            // the same segments rotated into control coordinates.
            double[,,] dp = new double[10, 2, 2];
            double[,,] point = new double[10, 2, 2];

            for (int i = 0; i < 9; i++)
            {
                // Rows 0 to 8 are ticks across the axis at -size/2 + one_piece * i, so row 4 sits
                // on the centre and rows 0 and 8 at the ends.
                dp[i, 0, 0] = -(size / 2) + one_piece * i;
                dp[i, 1, 0] = -AxisWidth * 2 * tickScale;
                dp[i, 0, 1] = -(size / 2) + one_piece * i;
                dp[i, 1, 1] = AxisWidth * 2 * tickScale;
            }
            // Row 9 is the axis itself, from -size/2 to +size/2 with no sideways offset.
            dp[9, 0, 0] = -(size / 2);
            dp[9, 1, 0] = 0;
            dp[9, 0, 1] = (size / 2);
            dp[9, 1, 1] = 0;

            // The title uses the full area, not the chart part.
            DrawTitle(g, rect);

            for (int n = 0; n < 4; n++)
            {
                for (int i = 0, ticks_since_label = 1; i < 10; i++)
                {
                    // Rotates each segment by 45 * n degrees; the sine terms for y are subtracted
                    // because screen y grows downward, so n = 2 gives a vertical axis.
                    point[i, 0, 0] = center_x + dp[i, 0, 0] * Math.Cos(angle * n) + dp[i, 1, 0] * Math.Sin(angle * n);
                    point[i, 1, 0] = center_y - dp[i, 0, 0] * Math.Sin(angle * n) + dp[i, 1, 0] * Math.Cos(angle * n);
                    point[i, 0, 1] = center_x + dp[i, 0, 1] * Math.Cos(angle * n) + dp[i, 1, 1] * Math.Sin(angle * n);
                    point[i, 1, 1] = center_y - dp[i, 0, 1] * Math.Sin(angle * n) + dp[i, 1, 1] * Math.Cos(angle * n);


                    g.DrawLine(axis_pen, (int)point[i, 0, 0], (int)point[i, 1, 0], (int)point[i, 0, 1], (int)point[i, 1, 1]);

                    SizeF strSize = g.MeasureString(scaleMark[n, 0], System.Windows.Forms.Control.DefaultFont);
                    // Letters sit beyond the axis ends, pushed out by their measured width or
                    // height, on opposite sides of the centre.
                    g.DrawString(scaleMark[n, 0], fontScaleMark, SystemBrushes.ControlText, (int)(center_x - strSize.Width / 2 - (size / 2 + strSize.Width) * Math.Cos(angle * n)), (int)(center_y - strSize.Height / 2 - (size / 2 + strSize.Height) * Math.Sin(angle * n)));
                    g.DrawString(scaleMark[n, 1], fontScaleMark, SystemBrushes.ControlText, (int)(center_x - strSize.Width / 2 + (size / 2 + strSize.Width) * Math.Cos(angle * n)), (int)(center_y - strSize.Height / 2 + (size / 2 + strSize.Width) * Math.Sin(angle * n)));
                    // Value labels go only on axis 2, the vertical one, at ticks 5 to 8 above the
                    // centre.
                    if (n == 2 && i > 4 && i < 9)
                    {
                        // A label is skipped while ticks are closer than ten border widths;
                        // ticks_since_label grows so the next one is checked against a longer distance.
                        if (SystemInformation.BorderSize.Width * 10 < one_piece * ticks_since_label++)
                        {
                            // With a border width of 1 the threshold is 10 pixels; if one_piece is
                            // 6, tick 5 is skipped (6 < 10), tick 6 is labelled (12 > 10), and so
                            // on for every second tick.
                            ticks_since_label = 1;
                            // Ticks 5 to 8 are labelled 20, 40, 60 and 80, each drawn one font
                            // height above its tick, which lies one_piece * (i - 4) above the
                            // centre.
                            int str = (i - 4) * 20;
                            g.DrawString(str.ToString(), System.Windows.Forms.Control.DefaultFont, SystemBrushes.ControlText, (float)center_x, (float)(center_y - one_piece * (i - 4) - System.Windows.Forms.Control.DefaultFont.Height));
                        }
                    }
                }
            }

            //отрисовка графа
            if (radar_data != null)
            {
                // Nine points for eight values: the last repeats the first so DrawLines closes the
                // shape.
                Point[] gr_line = new Point[9];
                for (int i = 0; i < 8; i++)
                {
                    // Radius is value * size / 160, so 80 gives size / 2, the axis end, and 20
                    // gives one_piece, matching the labels; with size 133.3 a value of 40 lies
                    // 33.3 pixels out.
                    double z = radar_data[i] * size / 160;
                    // Value i lies at 180 + 45 * i degrees: i = 0 is left of the centre, i = 2
                    // straight up, i = 4 to the right.
                    gr_line[i] = new Point((int)(center_x + z * Math.Cos(angle * i + System.Math.PI)), (int)(center_y + z * Math.Sin(angle * i + System.Math.PI)));
                }
                gr_line[8] = gr_line[0];
                // рисуем чету
                g.DrawLines(graph_pen, gr_line);
            }
        }

        /// <summary>
        /// Draws onto the caller's Graphics and area with the same layout as OnPaint but without
        /// its anti-aliasing setup or state save.
        /// </summary>
        public void PaintContent(Graphics g, Rectangle rect)
        {
            DrawControl(g, rect);
        }

        #endregion Methods

        #region  Properties

        public double AxisWidth
        {
            get
            {
                return axis_width;
            }
            set
            {
                // Accepts only 0 < value < 2 + Width / 100, where Width is the float property; a
                // 250-pixel control allows values below 4.5, and anything else is ignored without
                // notice.
                if (value > 0 && value < 2 + this.Width / 100)
                    axis_width = value;
            }
        }

        public Color AxisColor
        {
            get
            {
                return axis_color;
            }
            set
            {
                axis_color = value;
            }
        }

        public Color RadarBackColor
        {
            get
            {
                return back_color;
            }
            set
            {
                back_color = value;
            }
        }

        public Color GraphColor
        {
            get
            {
                return graph_color;
            }
            set
            {
                graph_color = value;
            }
        }

        public double GraphWidth
        {
            get
            {
                return graph_width;
            }
            set
            {
                // Same range rule as AxisWidth.
                if (value > 0 && value < 2 + this.Width / 100)
                    graph_width = value;
            }
        }

        public int[] Data
        {
            set
            {
                // Arrays of any other length are ignored; the array itself is stored, not copied,
                // so later changes to it show on the next paint. A null value throws.
                if (value.Length == 8)
                    radar_data = value;
            }
        }

        public bool DrawHint
        {
            set
            {
                draw_hint = value;
            }
        }

        public DockStyle HintPosition
        {
            set
            {
                // Fill and None are ignored, keeping the previous position.
                if (value == DockStyle.Fill || value == DockStyle.None)
                    return;
                hint_pos = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public Font TitleFont
        {
            get
            {
                return title_font;
            }
            set
            {
                title_font = value;
            }
        }

        public float TitleHeight
        {
            get
            {
                return title_height;
            }
            set
            {
                title_height = value;
            }
        }

        /// <summary>
        /// X and Y expose Location as float; the setters truncate, e.g. 10.7 becomes 10.
        /// </summary>
        public float X
        {
            get
            {
                return this.Location.X;
            }
            set
            {
                Location = new System.Drawing.Point((int)value, this.Location.Y);
            }
        }

        public float Y
        {
            get
            {
                return this.Location.Y;
            }
            set
            {
                Location = new System.Drawing.Point(this.Location.X, (int)value);
            }
        }

        /// <summary>
        /// Hides Control.Width with a float version; code holding a Control reference still sees
        /// the int property. The setter truncates.
        /// </summary>
        public new float Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = (int)value;
            }
        }

        public new float Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = (int)value;
            }
        }

        /// <summary>
        /// Hides Control.Name with a separate value, so setting it leaves Control.Name unchanged.
        /// </summary>
        public new string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        #endregion
    }
}

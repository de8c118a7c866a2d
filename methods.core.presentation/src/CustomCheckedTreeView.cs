/*
 * Owner-draws the text of a WinForms tree view so that chosen nodes can be drawn as if they had no
 * check box. OnDrawNode asks the CheckNodeNeedsCheckBox callback about each node and hands the
 * node to DoDrawNode. DoDrawNode either shifts the text left over the check-box space or draws it
 * at its usual place, and it paints the selection and focus marks itself. Dotted hierarchy lines
 * and plus/minus boxes come from DrawTreeLines only when DrawMode is OwnerDrawAll. Separate
 * helpers measure node text and hide the tool tip that InitializeComponent creates.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Drawing.Text;

    using log4net;

    using TorreNia.LanveMex.methods.core.presentation.script.controls.interfaces;

    /// <summary>
    /// Tree view whose node text is repainted by this class; the pixel offsets below are fixed
    /// numbers and do not follow the font size.
    /// </summary>
    internal class CustomCheckedTreeView : TreeView
    {
        #region  Private Fields

        /// <summary>
        /// логгер
        /// </summary>
        private ILog m_log = LogManager.GetLogger(typeof(CustomCheckedTreeView));

        private System.Windows.Forms.ToolTip toolTip;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Pixels the text moves left in OwnerDrawText mode when a node is drawn without a check
        /// box.
        /// </summary>
        private readonly int CheckBoxWidth = 13;

        /// <summary>
        /// Per-level indent used only by GetNodeTextOrigin; DoDrawNode uses its own 19-pixel
        /// indent.
        /// </summary>
        private readonly int LinesAreaWidth = 12;

        private TreeNode CurrentHoverNode;

        /// <summary>
        /// Returns false for a node that should be drawn without a check box; true keeps the normal
        /// layout.
        /// </summary>
        public delegate bool CheckNodeNeedsCheckBoxDelegate(TreeNode node);

        /// <summary>
        /// Optional; while it is null, every node is drawn with the normal layout.
        /// </summary>
        public CheckNodeNeedsCheckBoxDelegate CheckNodeNeedsCheckBox;

        #endregion

        #region  Public Methods

        public CustomCheckedTreeView()
        {
            // OwnerDrawText leaves lines, expand boxes and check boxes to the system and calls
            // OnDrawNode only for the text; the OwnerDrawAll branches below run only if DrawMode
            // is changed after construction.
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
        }

        #endregion

        #region Protected Methods

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Raises the DrawNode event first, so any subscriber paints before this override draws
            // over the text area.
            base.OnDrawNode(e);

            // The callback is consulted only when assigned; a false answer selects the shifted
            // layout, and the early return keeps DrawNodeText from drawing the same text a second
            // time.
            if (CheckNodeNeedsCheckBox != null)
            {
                if (CheckNodeNeedsCheckBox(e.Node) == false)
                {
                    DoDrawNode(e, true);
                    return;
                }
            }

            DrawNodeText(e);
        }

        /// <summary>
        /// Normal layout: the text stays at the system position with no shift over the check box.
        /// </summary>
        private void DrawNodeText(DrawTreeNodeEventArgs e)
        {
            DoDrawNode(e, false);
        }

        /// <summary>
        /// Paints one node's text: works out where it starts, clears the strip to its right with
        /// the control background, fills the text box with the normal or selection color, draws the
        /// text and, for the focused node, a dotted frame.
        /// </summary>
        private void DoDrawNode(DrawTreeNodeEventArgs e, bool bRemoveCheckBox)
        {
            int LevelOffsetWidth = 19;
            int ChildrenOffsetWidth = 0;

            int DrawingLevelOffsetPosX = LevelOffsetWidth * e.Node.Level;
            // With ChildrenOffsetWidth at 0 this is always 19; a node at level 2 gets a level
            // offset of 38, so in OwnerDrawAll its text starts at Bounds.Left + 57.
            int ChildrenOffsetPosX = LevelOffsetWidth + (e.Node.Nodes.Count > 0 ? ChildrenOffsetWidth : 0);

            // если подсветка иерархии включена
            if (this.DrawMode == TreeViewDrawMode.OwnerDrawAll)
            {
                // Receives the 19-pixel child offset as the length of the horizontal branch line.
                DrawTreeLines(e, DrawingLevelOffsetPosX, ChildrenOffsetPosX);
            }

            // вязть оформление
            Font treeFont = this.Font;
            // Selected nodes use the system highlight pair; all others use the control's own
            // colors.
            Color TextColor = (e.State & TreeNodeStates.Selected) == 0 ? this.ForeColor : SystemColors.HighlightText;
            Color BackgroundColor = (e.State & TreeNodeStates.Selected) == 0 ? this.BackColor : SystemColors.Highlight;
            Brush PrintingBrush = new SolidBrush(TextColor);

            Point DrawingPoint;

            if (this.DrawMode == TreeViewDrawMode.OwnerDrawAll)
            {
                DrawingPoint = new Point(e.Bounds.Left + DrawingLevelOffsetPosX + ChildrenOffsetPosX, e.Bounds.Top);
            }
            else
            {
                // In OwnerDrawText, e.Bounds already starts at the text area; the default -1 moves
                // text one pixel right, and without a check box it moves 13 pixels left, e.g.
                // Bounds.Left 40 gives 41 or 27.
                int BoxMinusPixCount = -1;

                if (bRemoveCheckBox) BoxMinusPixCount = CheckBoxWidth;

                DrawingPoint = new Point(e.Bounds.Left - BoxMinusPixCount, e.Bounds.Top); 
            }

            StringFormat Sf = new StringFormat();

            Sf.Alignment = StringAlignment.Near;
            Sf.FormatFlags = StringFormatFlags.FitBlackBox;
            // FitBlackBox lets glyphs overhang the layout box; the measured width becomes the
            // width of the filled text box.
            SizeF StringSize = e.Graphics.MeasureString(e.Node.Text, treeFont, new PointF(DrawingPoint.X, DrawingPoint.Y), Sf);
            Rectangle RectText = new Rectangle(DrawingPoint.X, DrawingPoint.Y, (int)StringSize.Width, e.Bounds.Height - 1);
            // Strip right of the text, repainted with the plain background; its width is text
            // width + (Bounds.Left - X) + 6, so 60-pixel text gives 65 normally (offset -1) and 79
            // when shifted (offset +13), covering the distance the text moved.
            Rectangle RectTreeItem = new Rectangle(new Point(RectText.Right, RectText.Top), new Size(RectText.Size.Width + e.Bounds.Left - DrawingPoint.X + 6, RectText.Size.Height + 1));

            // Order matters: strip first, then text box, then text; doing the fills after the text
            // would paint over it.
            e.Graphics.FillRectangle(new SolidBrush(this.BackColor), RectTreeItem); // закрасить с фоном
            e.Graphics.FillRectangle(new SolidBrush(BackgroundColor), RectText); // закрасить бэк элемента
            e.Graphics.DrawString(e.Node.Text, treeFont, PrintingBrush, RectText.Location); // нарисовать текст

            // Only the focused node gets a frame; selection alone changes only the colors.
            if ((e.State & TreeNodeStates.Focused) != 0)
            {
                // 50% hatch of ForeColor and the inverted highlight color, e.g. a highlight of (0,
                // 120, 215) gives (255, 135, 40).
                Brush Hb = new HatchBrush(HatchStyle.Percent50, this.ForeColor,
                 Color.FromArgb(255, 255 - SystemColors.Highlight.R, 255 - SystemColors.Highlight.G, 255 - SystemColors.Highlight.B));

                e.Graphics.DrawRectangle(new Pen(Hb, 1), RectText);
            }
        }

        /// <summary>
        /// рисуем линии
        /// </summary>
        private void DrawTreeLines(DrawTreeNodeEventArgs e, int level_offset, int lines_area_width)
        {
            int LinePaddingLeft = e.Bounds.Height / 2 + 1; // знак [+] по центру уровня тривью
            int LineLen;
            // For the last sibling the vertical line stops at the row middle; otherwise it runs
            // the full row height to reach the next sibling, e.g. a 16-pixel row gives length 16
            // or 9.
            if (e.Node.NextNode != null) LineLen = e.Bounds.Height; else LineLen = LinePaddingLeft;

            Color LineColor = Color.FromArgb(255, 128, 128, 128);
            Color DrawingTextColor = this.ForeColor;
            Color DrawingBackgroundColor = this.BackColor;

            // линия должна быть пунктирная
            Brush PrintingBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, DrawingBackgroundColor, LineColor);

            Pen DrawingPen = new Pen(PrintingBrush, 1);

            // в этой точке начинаем рисовать линии
            Point DrawingPoint = new Point(e.Bounds.Left + level_offset + 8, e.Bounds.Top); // 8 - сделано чтобы знак [+] был по центру уровня

            Point BottomPoint = new Point(DrawingPoint.X, DrawingPoint.Y + LineLen);                // точка конца линии
            Point MiddlePoint = new Point(DrawingPoint.X, DrawingPoint.Y + LinePaddingLeft);        // в этой точке останавливаем линии
            Point RightPoint = new Point(MiddlePoint.X + lines_area_width, MiddlePoint.Y);          // точка конца "ветки" 

            // вертикальная линия
            e.Graphics.DrawLine(new Pen(PrintingBrush, 1), DrawingPoint, BottomPoint);

            // горизонтальная линия
            e.Graphics.DrawLine(new Pen(PrintingBrush, 1), MiddlePoint, RightPoint);

            // если у нас есть дочерние ветки то рисуем значок [+]
            if (e.Node.Nodes.Count > 0)
            {
                // Corners of an 8x8 box centred on the branch point; the box is drawn only for
                // nodes that have children.
                Point P1 = new Point(MiddlePoint.X - 4, MiddlePoint.Y - 4);
                Point P2 = new Point(MiddlePoint.X + 4, MiddlePoint.Y - 4);
                Point P3 = new Point(MiddlePoint.X + 4, MiddlePoint.Y + 4);
                Point P4 = new Point(MiddlePoint.X - 4, MiddlePoint.Y + 4);

                Color FirstColor = Color.FromArgb(255, 145, 145, 145);
                Color SecondColor = Color.FromArgb(255, 186, 187, 188);

                Pen DP = new Pen(FirstColor, 1);
                Pen DP2 = new Pen(SecondColor, 1);

                Color CO1 = Color.White;
                Color CO2 = Color.LightGray;

                LinearGradientBrush LGB = new LinearGradientBrush(P1, P4, CO1, CO2);

                // Dark outline first, then zero-size rectangles at the four corners in a lighter
                // gray.
                e.Graphics.DrawRectangle(DP, new Rectangle(P1, new Size(8, 8)));
                e.Graphics.DrawRectangle(DP2, new Rectangle(P1, new Size(0, 0)));
                e.Graphics.DrawRectangle(DP2, new Rectangle(P2, new Size(0, 0)));
                e.Graphics.DrawRectangle(DP2, new Rectangle(P3, new Size(0, 0)));
                e.Graphics.DrawRectangle(DP2, new Rectangle(P4, new Size(0, 0)));


                // Inner area cleared with the background, then its upper 6x4 part tinted
                // near-white.
                e.Graphics.FillRectangle(new SolidBrush(DrawingBackgroundColor), new Rectangle(new Point(P1.X + 1, P1.Y + 1), new Size(7, 7)));
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 250, 251, 251)), new Rectangle(new Point(P1.X + 1, P1.Y + 1), new Size(6, 4)));

                Color LineColor1 = Color.FromArgb(255, 75, 99, 167);

                // Minus sign: a 4-pixel horizontal stroke through the middle, drawn for every node
                // with children.
                Point minusStart = new Point(P1.X + 2, MiddlePoint.Y);
                Point minusEnd = new Point(P1.X + 6, MiddlePoint.Y);

                e.Graphics.DrawLine(new Pen(LineColor1, 1), minusStart, minusEnd);

                // Collapsed nodes also get the vertical stroke, which turns the minus into a plus.
                if (e.Node.IsExpanded == false)
                {
                    Point plusStart = new Point(P1.X + 4, P1.Y + 2);
                    Point plusEnd = new Point(P1.X + 4, P1.Y + 6);
                    e.Graphics.DrawLine(new Pen(LineColor1, 1), plusStart, plusEnd);
                }

            }
        }

        /// <summary>
        /// Hover is forwarded to the base class, which raises NodeMouseHover; the tool tip helpers
        /// are not called from here.
        /// </summary>
        protected override void OnNodeMouseHover(TreeNodeMouseHoverEventArgs e)
        {
            if (CheckNodeNeedsCheckBox != null)
            {
                if (CheckNodeNeedsCheckBox(e.Node) == false)
                {
                    base.OnNodeMouseHover(e);
                }
            }

            base.OnNodeMouseHover(e);
        }

        /// <summary>
        /// Hides a tip left from another node, then compares the estimated right edge of this
        /// node's text with the right edge of the client area.
        /// </summary>
        private void ShowToolTipIfNeeded(TreeNode treeNode)
        {
            HideOldTooltip(treeNode);

            int TextOriginX = GetNodeTextOrigin(treeNode).X;
            int NodeTextWidth = GetNodeTextWidth(treeNode);

            if (TextOriginX + NodeTextWidth >= ClientRectangle.Right)
            {
            }
        }

        /// <summary>
        /// Hides the tip only while it is active and the new node is a different object from
        /// CurrentHoverNode; needs toolTip from InitializeComponent.
        /// </summary>
        private void HideOldTooltip(TreeNode NewHoverNode)
        {
            if (toolTip.Active)
            {
                if (!object.ReferenceEquals(NewHoverNode, CurrentHoverNode))
                {
                    toolTip.Hide(this);
                }
            }
        }

        /// <summary>
        /// Measures with the control's font on a temporary Graphics released by the using block;
        /// the result is the width truncated to int.
        /// </summary>
        private int GetNodeTextWidth(TreeNode treeNode)
        {
            int ResWitdth = -1;

            using (Graphics Gp = CreateGraphics())
            {
                SizeF NodeTextSize = Gp.MeasureString(treeNode.Text, this.Font);
                ResWitdth = (int)NodeTextSize.Width;
            }

            return ResWitdth;
        }

        /// <summary>
        /// Estimates the text start from the level alone, e.g. level 1 gives Bounds.Left + 24.
        /// </summary>
        private Point GetNodeTextOrigin(TreeNode Node)
        {
            return new Point(Node.Bounds.Left + (Node.Level + 1) * LinesAreaWidth, Node.Bounds.Top);
        }

        /// <summary>
        /// Creates the tool tip inside the components container; layout is suspended and resumed
        /// with nothing changed in between.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // CustomCheckedTreeView
            // 
            this.ResumeLayout(false);

        }

        #endregion
    }
}

using System;
using System.Windows.Forms;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
    /// <summary>
    /// Пользовательский класс формы.
    /// </summary>
    public class PresentationViewFormBase : Form
    {
        /// <summary>
        /// Caption strip in form coordinates. ReSize recomputes it from the current width, so it is
        /// stale until ReSize runs after a size change.
        /// </summary>
        private Rectangle caption_rect;    // область заголовка окна
        /// <summary>
        /// All child controls go into this panel, below the caption and inside the border, so they
        /// never paint over the self-drawn frame.
        /// </summary>
        private CustomPanel container;    // вложенная панель

        private bool active;    // хранит информацию об активности формы

        /// <summary>
        /// Переопределенная панель, которая реагирует на нажатие клавиш клавиатуры.
        /// </summary>
        private class CustomPanel : Panel
        {
            /// <summary>
            /// Обработка командных комбинаций клавиш.
            /// </summary>
            /// <param name="msg">Соообщение, посылаемое окном Windows.</param>
            /// <param name="keyData">Значение свойства Keys.</param>
            /// <returns>Возвращает <see langword="true"/>, если комбинация клавиш была обработана. Иначе значение <see langword="false"/>.</returns>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData == Keys.PageUp ||
                    keyData == Keys.PageDown ||
                    keyData == Keys.Up ||
                    keyData == Keys.Down)
                {
                    // A KeyDown subscriber can claim the key by setting Handled. Otherwise it
                    // continues through normal command-key processing.
                    KeyEventArgs ke = new KeyEventArgs(keyData);
                    this.OnKeyDown(ke);
                    if (ke.Handled == true)
                        return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        private bool is_moving = false;    // окно перемещается
        private bool is_resizing_width = false;    // окно масштабируется по ширине
        private bool is_resizing_height = false;    // окно масштабируется по высоте
        private bool is_resizing_both = false;    // окно масштабируется по ширине и высоте
        private bool is_resizing_with_moving = false;    // окно масштабируется с перемещением
        private Point original_click = new Point();    // исходный щелчок
        /// <summary>
        /// Distance from the pressed point to the right or bottom edge. New width = e.X + offset,
        /// so the edge keeps the same distance from the cursor while dragging.
        /// </summary>
        private Point resize_offset = new Point();    // чувствительность к перетаскиванию мыши
        /// <summary>
        /// Width of the frame band around the caption and the panel, in pixels.
        /// </summary>
        private int margin;    // поля окна
        private bool is_closing = false;    // окно закрывается
        private Rectangle close_rect;    // область кнопки закрытия окна
        private int close_marg;    // поле для кнопки закрытия
        private bool is_maximazing = false;    // окно разворачивается
        private Rectangle maximaze_rect;    // область кнопки разворачивания окна
        private bool is_maximazed = false;    // окно развернуто
        /// <summary>
        /// Location and size saved just before maximizing. Restoring to Normal applies them again.
        /// </summary>
        private Rectangle normal_rect;    // нейтральное состояние
        /// <summary>
        /// Parent whose SizeChanged is currently subscribed, kept so the handler can be detached
        /// when the parent changes.
        /// </summary>
        private Control parent_old;    // родительский элемент управления

        /// <summary>
        /// Инициализация.
        /// </summary>
        public PresentationViewFormBase()
        {
            // The panel must exist before ReSize, which sizes it, and before the Controls
            // override, which forwards to it.
            container = new CustomPanel();
            // base.Controls is used here because this class redirects Controls to the panel.
            base.Controls.Add(container);

            base.AutoScroll = false;
            // No system frame is drawn. OnPaint draws the border, caption and buttons instead.
            base.FormBorderStyle = FormBorderStyle.None;
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);

            MouseDown += new MouseEventHandler(MouseDownHandler);
            MouseUp += new MouseEventHandler(MouseUpHandler);
            MouseMove += new MouseEventHandler(MouseMoveHandler);
            MouseLeave += new EventHandler(MouseLeaveHandler);
            Deactivate += new EventHandler(DeactivateHandler);
            GotFocus += new EventHandler(GotFocusHandler);
            Activated += new EventHandler(ActivatedHandler);
            SystemColorsChanged += new EventHandler(SystemColorChangedHandler);
            FormClosing += new FormClosingEventHandler(FormClosingHandler);
            ParentChanged += new EventHandler(ParentChangedHandler);
            SizeChanged += new EventHandler(SizeChangedHandler);
            DoubleClick += new EventHandler(DoubleClickHandler);

            // Lays out the caption, panel and buttons for the initial size. SizeChanged repeats
            // this on every later resize.
            ReSize();
        }

        /// <summary>
        /// Перерасчет размеров окна.
        /// </summary>
        private void ReSize()
        {
            // Example: a multiplier of 1 gives a 4-pixel margin on every side.
            margin = SystemInformation.BorderMultiplierFactor + 3;
            MinimumSize = SystemInformation.MinimumWindowSize;

            // The caption spans the width between the side margins and is one system caption
            // height tall, starting below the top margin.
            caption_rect = new Rectangle(margin, margin, this.Width - 2 * margin, SystemInformation.CaptionHeight);

            // The panel starts one pixel below the caption, leaving a separating line.
            container.Location = new Point(margin, caption_rect.Y + caption_rect.Height + 1);
            container.Size = new Size(this.Width - 2 * margin, this.Height - caption_rect.Height - 2 * margin - 1);

            // Button size is the system caption button height, limited to the caption height minus
            // 6, then clamped to the range 11 to the caption height.
            int button_size = SystemInformation.CaptionButtonSize.Height <= SystemInformation.CaptionHeight - 6 ? SystemInformation.CaptionButtonSize.Height : SystemInformation.CaptionHeight - 6;
            if (button_size < 11) button_size = 11;
            if (button_size > SystemInformation.CaptionHeight) button_size = SystemInformation.CaptionHeight;
            // Example: caption 23 and button 17 give a gap of 3 above and below the button.
            close_marg = (SystemInformation.CaptionHeight - button_size) / 2;
            // Example: width 300, margin 4, gap 3, button 17 put the close button at x = 276. The
            // maximize button sits one button and one gap further left, at x = 256.
            close_rect = new Rectangle(this.Width - margin - close_marg - button_size, margin + close_marg, button_size, button_size);
            maximaze_rect = new Rectangle(this.Width - margin - 2 * close_marg - 2 * button_size, margin + close_marg, button_size, button_size);
        }

        #region Окружение
        /// <summary>
        /// Установка или чтение свойства панели, которая отображает содержимое формы.
        /// </summary>
        public new Control.ControlCollection Controls
        {
            // Controls added through the form land in the inner panel, so callers lay out against
            // the panel, not the framed form.
            get { return container.Controls; }
        }

        /// <summary>
        /// Установка или чтение размера рабочей области формы.
        /// </summary>
        public new Size ClientSize
        {
            get { return container.ClientSize; }
            set 
            { 
                container.ClientSize = value;
                // The form grows by the frame and caption. Example: 200x100 with margin 4 and
                // caption 23 gives 208x131.
                this.Size = new Size(value.Width + 2 * margin, value.Height + 2 * margin + SystemInformation.CaptionHeight);
            }
        }

        /// <summary>
        /// Установка или чтение устройства Border.
        /// </summary>
        public new FormBorderStyle FormBorderStyle
        {
            // Always reports Sizable, although the real base style is None.
            get { return FormBorderStyle.Sizable; }
        }

        /// <summary>
        /// Установка или чтение свойства, которое указывает, находится ли форма в нормальном, минимизированном или максимизированном виде.
        /// </summary>
        public new FormWindowState WindowState
        {
            // Minimized is never reported, since only the maximized flag is tracked.
            get { 
                if (is_maximazed == false)
                    return FormWindowState.Normal;
                else
                    return FormWindowState.Maximized;
            }
            set {
                // Minimized is ignored. Only Normal and Maximized change anything.
                if (value == FormWindowState.Normal || value == FormWindowState.Maximized)
                {
                    if (value == FormWindowState.Maximized)
                    {

                        // Must be captured before Location and Size are overwritten, or restore
                        // would return the maximized bounds.
                        normal_rect = new Rectangle(Location, Size);

                        // A top-level form fills the screen's working area. A child form fills its
                        // parent's client area instead.
                        Rectangle r = Screen.FromControl(this).WorkingArea;
                        if (Parent != null)
						    r = Parent.ClientRectangle;
                        Location = r.Location;
                        this.Size = r.Size;

                        is_maximazed = true;
                    }
                    else
                    {
                        this.Location = normal_rect.Location;
                        this.Size = normal_rect.Size;
                        is_maximazed = false;
                    }
                    // Caption and button rectangles depend on the width, so they are rebuilt after
                    // the bounds change.
                    ReSize();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Установка или чтение свойства, которое указывает, активна ли форма или нет.
        /// </summary>
        public bool ActiveCaption
        {
            get { return active; }
            set {
                // Repaints only on a real change, so setting the same value repeatedly costs
                // nothing.
                if (active != value)
                {
                    active = value;
                    Invalidate(false);
                }
            }
        }

        /// <summary>
        /// Установка или чтение свойства, которое показывает, имеет ли контейнер возможность прокрутки его содержимого.
        /// </summary>
        public new bool AutoScroll
        {
            // Scrolling belongs to the inner panel. The form itself keeps AutoScroll off so the
            // frame never scrolls.
            get{ 
                return container.AutoScroll;
            }
            set { 
                container.AutoScroll = value;
            }
        }

        /// <summary>
        /// Установка или определение вертикального свойства прокрутки.
        /// </summary>
        public new VScrollProperties VerticalScroll
        {
            get { return container.VerticalScroll; }
        }

        /// <summary>
        /// Установка или определение горизонтального свойства прокрутки.
        /// </summary>
        public new HScrollProperties HorizontalScroll
        {
            get { return container.HorizontalScroll; }
        }

        /// <summary>
        /// Установка или чтение прямоугольника, который указывает границы отображения контрола.
        /// </summary>
        public new Rectangle ClientRectangle
        {
            get
            {
                // The panel's client area, not the whole form, matching the Controls and
                // ClientSize redirection.
                return container.ClientRectangle;
            }
        }
        #endregion

        #region Обработка событий мыши
        /// <summary>
        /// Определение положения указателя мыши относительно правой границы окна.
        /// </summary>
        /// <param name="e">Данные о событии указателя мыши.</param>
        /// <returns>Возвращает <see langword="true"/>, если указатель мыши находится на правой границе. Иначе значение <see langword="false"/>.</returns>
        private bool is_right_margin(MouseEventArgs e)
        {
            // The band is margin-1 pixels wide. Rows within one caption height of the top and
            // bottom are left to the corner and caption checks.
            return e.X >= (this.Width - (margin - 1))
                && e.Y >= SystemInformation.CaptionHeight
                && e.Y < this.Height - SystemInformation.CaptionHeight;
        }

        /// <summary>
        /// Определение положения указателя мыши относительно нижней границы окна.
        /// </summary>
        /// <param name="e">Данные о событии указателя мыши.</param>
        /// <returns>Возвращает <see langword="true"/>, если указатель мыши находится на нижней границе окна. Иначе значение <see langword="false"/>.</returns>
        private bool is_bottom_margin(MouseEventArgs e)
        {
            return e.Y >= this.Height - (margin - 1)
                && e.X >= SystemInformation.CaptionHeight
                && e.X < this.Width - SystemInformation.CaptionHeight;
        }

        /// <summary>
        /// Определение положения указателя мыши относительно правого нижнего угла окна.
        /// </summary>
        /// <param name="e">Данные о событии указателя мыши.</param>
        /// <returns>Возвращает <see langword="true"/>, если указатель мыши находится в правом нижнем углу окна. Иначе значение <see langword="false"/>.</returns>
        private bool is_right_bottom_margin(MouseEventArgs e)
        {
            // Corner zone: inside the last caption-height square and on either the right band or
            // the bottom band.
            return e.X >= (this.Width - SystemInformation.CaptionHeight)
                && e.Y >= (this.Height - SystemInformation.CaptionHeight)
                && (e.X >= (this.Width - (margin - 1)) || e.Y >= (this.Height - (margin - 1)));
        }

        /// <summary>
        /// Определение положения указателя мыши относительно верхней границы окна.
        /// </summary>
        /// <param name="e">Данные о событии указателя мыши.</param>
        /// <returns>Возвращает <see langword="true"/>, если указатель мыши находится на верхней границе. Иначе значение <see langword="false"/>.</returns>
        private bool is_upper_margin(MouseEventArgs e)
        {
            return e.Y < (margin - 1)
                && e.X >= SystemInformation.CaptionHeight
                && e.X < this.Width - SystemInformation.CaptionHeight;
        }

        /// <summary>
        /// Определение положения указателя мыши относительно левой границы окна.
        /// </summary>
        /// <param name="e">Данные о событии указателя мыши.</param>
        /// <returns>Возвращает <see langword="true"/>, если указатель мыши находится на левой границе. Иначе значение <see langword="false"/>.</returns>
        private bool is_left_margin(MouseEventArgs e)
        {
            return e.X < margin - 1
                && e.Y >= SystemInformation.CaptionHeight
                && e.Y < this.Height - SystemInformation.CaptionHeight;
        }
        #endregion

        #region Обработчики калльбэк-событий
        /// <summary>
        /// Отрисовка.
        /// </summary>
        /// <param name="e">Объект, который содержит данные о событии отрисовки.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // base.ClientRectangle is the whole form, because the public ClientRectangle returns
            // the panel's area.
            e.Graphics.FillRectangle(SystemBrushes.Control, base.ClientRectangle);
            ControlPaint.DrawBorder3D(e.Graphics, base.ClientRectangle, Border3DStyle.Raised);

            Brush caption_color, caption_text_color;
            // A child form shows as active only when it is flagged active and its top-level window
            // has focus. A top-level form only needs focus.
            if ((Parent != null && active && TopLevelControl.ContainsFocus) || (Parent == null && ContainsFocus))
            {
                caption_color = SystemBrushes.ActiveCaption;
                caption_text_color = SystemBrushes.ActiveCaptionText;
            }
            else
            {
                caption_color = SystemBrushes.InactiveCaption;
                caption_text_color = SystemBrushes.InactiveCaptionText;
            }
            e.Graphics.FillRectangle(caption_color, caption_rect);

            // The title area stops before both buttons and their gaps, so long text is cut with an
            // ellipsis instead of running under them.
            RectangleF r = new RectangleF(margin + close_marg, margin + close_marg, this.Width - 2 * margin - 2 * close_rect.Width - 4 * close_marg, SystemInformation.CaptionHeight - 2 * close_marg);
            StringFormat sf = new StringFormat();
            sf.Trimming = StringTrimming.EllipsisCharacter;
            e.Graphics.DrawString(Text, new Font(SystemFonts.CaptionFont, FontStyle.Regular), caption_text_color, r, sf);

            ControlPaint.DrawCaptionButton(e.Graphics, close_rect, CaptionButton.Close, is_closing ? ButtonState.Pushed : ButtonState.Normal);
            ControlPaint.DrawCaptionButton(e.Graphics, maximaze_rect, is_maximazed ? CaptionButton.Restore : CaptionButton.Maximize, is_maximazing ? ButtonState.Pushed : ButtonState.Normal);
        }

        /// <summary>
        /// Обработчик нажатия кнопки мыши.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Данные о событии указателя мыши.</param>
        private void MouseDownHandler(object sender, MouseEventArgs e)
        {
            // The branch order sets priority: close, maximize, caption drag, corner, right,
            // bottom, top, left. Only the first matching area starts an action.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && close_rect.Contains(e.Location))
            {
                is_closing = true;
            }
            else if ((e.Button & MouseButtons.Left) == MouseButtons.Left && maximaze_rect.Contains(e.Location))
            {
                is_maximazing = true;
            }
            else if (caption_rect.Contains(e.Location) && !is_maximazed)
            {
                is_moving = true;
                original_click.X = e.X;
                original_click.Y = e.Y;
            }
            else if (is_right_bottom_margin(e) && !is_maximazed)
            {
                is_resizing_both = true;
                Cursor = Cursors.SizeNWSE;
                // Right - Left is the width, so this offset is the distance from the click to the
                // right edge.
                resize_offset.X = Right - Left - e.X;
                resize_offset.Y = Bottom - Top - e.Y;
            }
            else if (is_right_margin(e) && !is_maximazed)
            {
                is_resizing_width = true;
                Cursor = Cursors.SizeWE;
                resize_offset.X = Right - Left - e.X;
                original_click.X = e.X;
            }
            else if (is_bottom_margin(e) && !is_maximazed)
            {
                is_resizing_height = true;
                Cursor = Cursors.SizeNS;
                resize_offset.Y = Bottom - Top - e.Y;
                original_click.Y = e.Y;
            }
            else if (!is_maximazed && is_upper_margin(e))
            {
                // Top and left edges resize and move together, because dragging them changes both
                // position and size.
                is_resizing_height = is_resizing_with_moving = true;
                Cursor = Cursors.SizeNS;
                original_click.Y = e.Y;
            }
            else if (!is_maximazed && is_left_margin(e))
            {
                is_resizing_width = is_resizing_with_moving = true;
                Cursor = Cursors.SizeWE;
                original_click.X = e.X;
            }

            // Focus after any click so the caption repaints as active and GotFocus raises the
            // form.
            Focus();
            Invalidate();
        }

        /// <summary>
        /// Обработчик отжатия кнопки мыши.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Данные о событии указателя мыши.</param>
        private void MouseUpHandler(object sender, MouseEventArgs e)
        {
            // Close only if the button is released over it. Releasing elsewhere cancels the press.
            if (is_closing == true)
            {
                is_closing = false;
                if (close_rect.Contains(e.Location))
                    Close();
            }
            else if (is_maximazing == true)
            {
                is_maximazing = false;
                if (!is_maximazed)
                    WindowState = FormWindowState.Maximized;
                else
                    WindowState = FormWindowState.Normal;
            }
            else if (is_moving == true)
            {
                is_moving = false;
            }
            else if (is_resizing_both == true)
            {
                is_resizing_both = false;
                Cursor = Cursors.Default;
            }
            else if (is_resizing_width == true)
            {
                // The moving flag is cleared as well, because left-edge resizing sets both flags.
                is_resizing_width = is_resizing_with_moving = false;
                Cursor = Cursors.Default;
            }
            else if (is_resizing_height == true)
            {
                is_resizing_height = is_resizing_with_moving = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Обработчик перемещения указателя мыши.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Данные о событии указателя мыши.</param>
        private void MouseMoveHandler(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (is_closing == true)
                {
                    // Dragging off a pressed button releases its pushed look, and MouseUp then
                    // does nothing.
                    if (!close_rect.Contains(e.Location))
                        is_closing = false;
                    Invalidate(false);
                }
                else if (is_maximazing == true)
                {
                    if (!maximaze_rect.Contains(e.Location))
                        is_maximazing = false;
                    Invalidate(false);
                }
                else if (is_moving == true)
                {
                    bool ok = false;
                    // Cursor position in parent coordinates. Moving is allowed only while the
                    // cursor stays inside the parent's client area, so the caption cannot be
                    // dragged out of reach.
                    Point test = new Point(e.Location.X + Location.X, e.Location.Y + Location.Y);
                    if (this.Parent == null)
                        ok = true;
                    if (this.Parent != null && test.X >= 0 && test.Y >= 0)
                    {
                        if (test.X < this.Parent.ClientSize.Width && test.Y < this.Parent.ClientSize.Height)
                            ok = true;
                    }
                    if (ok == true)
                        Location = new Point(Location.X + (e.X - original_click.X), Location.Y + (e.Y - original_click.Y));                }
                if (is_resizing_both == true || is_resizing_width == true)
                {
                    if (!is_resizing_with_moving)
                    {
                        bool ok = false;
                        if (this.Parent == null)
                            ok = true;
                        if (this.Parent != null)
                        {
                            // The new right edge must not pass the parent's client width. A
                            // top-level form is not limited here.
                            if (Left + e.X + resize_offset.X <= this.Parent.ClientSize.Width)
                                ok = true;
                        }
                        if (ok == true)
                            Width = e.X + resize_offset.X;
                    }
                    else
                    {
                        int dx = e.X - original_click.X;
                        // The new left must stay at zero or more and the width at least
                        // MinimumSize, otherwise the step is skipped entirely.
                        if (Left + dx >= 0)
                        {
                            if (Width - dx >= MinimumSize.Width)
                            {
                                Left += dx;
                                Width -= dx;
                            }
                        }
                    }
                    // Refresh repaints immediately instead of waiting, so the frame follows the
                    // cursor during the drag.
                    ReSize();
                    Refresh();
                }
                // This is not an else branch: a corner drag runs both the width and height steps
                // on the same move.
                if (is_resizing_both == true || is_resizing_height == true)
                {
                    if (!is_resizing_with_moving)
                    {
                        bool ok = false;
                        if (this.Parent == null)
                            ok = true;
                        if (this.Parent != null)
                        {
                            if (Top + e.Y + resize_offset.Y <= this.Parent.ClientSize.Height)
                                ok = true;
                        }
                        if (ok == true)
                            Height = e.Y + resize_offset.Y;
                    }
                    else
                    {
                        int dy = e.Y - original_click.Y;
                        if (Top + dy >= 0)
                        {
                            if (Height - dy >= MinimumSize.Height)
                            {
                                Top += dy;
                                Height -= dy;
                            }
                        }
                    }
                    ReSize();
                    Refresh();
                }
            }
            else
            {
                // With no button pressed only the cursor changes. A maximized or unfocused window
                // shows no resize cursors.
                bool is_active = !is_maximazed && TopLevelControl.ContainsFocus;
                if (is_active && is_right_bottom_margin(e))
                {
                    Cursor = Cursors.SizeNWSE;
                }
                else if (is_active && (is_right_margin(e) || is_left_margin(e)))
                {
                    Cursor = Cursors.SizeWE;
                }
                else if (is_active && (is_bottom_margin(e) || is_upper_margin(e)))
                {
                    Cursor = Cursors.SizeNS;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
            return;

        }

        /// <summary>
        /// Обработчик ухода указателя мыши.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void MouseLeaveHandler(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Обработчик каждой деактивации окна.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void DeactivateHandler(object sender, EventArgs e)
        {
            Invalidate(false);
        }

        /// <summary>
        /// Обработчик каждой активации окна.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void ActivatedHandler(object sender, EventArgs e)
        {
            Invalidate(false);
        }

        /// <summary>
        /// Обработчик перехода управления окну.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void GotFocusHandler(object sender, EventArgs e)
        {
            // Brings this form above sibling forms in the same parent, then passes focus to the
            // panel so keys reach its content.
            BringToFront();

            container.Focus();
        }

        /// <summary>
        /// Обработчик изменения цвета.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void SystemColorChangedHandler(object sender, EventArgs e)
        {
            // System metrics used by ReSize may change with the theme, so layout is rebuilt along
            // with the colours.
            ReSize();
            Invalidate();
        }

        /// <summary>
        /// Обработчик изменения родительского окна.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void ParentSizeChangedHandler(object sender, EventArgs e)
        {
            if (this != null)
            {
                // A maximized child keeps filling its parent when the parent is resized.
                if (is_maximazed)
                {
                    this.Size = new Size(Parent.ClientSize.Width, Parent.ClientSize.Height);
                    ReSize();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Обработчик закрытия окна.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void FormClosingHandler(object sender, FormClosingEventArgs e)
        {
            // Detaches from the parent so a closed form no longer reacts to the parent's resizing.
            if (Parent != null)
                Parent.SizeChanged -= new EventHandler(ParentSizeChangedHandler);
        }

        /// <summary>
        /// Обработчик смены родительского окна.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void ParentChangedHandler(object sender, EventArgs e)
        {
            // Detach from the old parent before attaching to the new one, so only one parent's
            // SizeChanged ever drives this form.
            if (parent_old != null)
                parent_old.SizeChanged -= new EventHandler(ParentSizeChangedHandler);
            if (Parent != null)
                Parent.SizeChanged += new EventHandler(ParentSizeChangedHandler);
            parent_old = Parent;
        }

        /// <summary>
        /// Обработчик изменения размера окна.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void SizeChangedHandler(object sender, EventArgs e)
        {
            ReSize();
            Invalidate();
        }

        /// <summary>
        /// Обработчик двойного щелчка мыши.
        /// </summary>
        /// <param name="sender">Источник, вызвавший событие.</param>
        /// <param name="e">Объект, который содержит данные о событии.</param>
        private void DoubleClickHandler(object sender, EventArgs e)
        {
            // Double-click anywhere on the frame toggles between maximized and normal.
            if (WindowState == FormWindowState.Normal)
                WindowState = FormWindowState.Maximized;
            else
                WindowState = FormWindowState.Normal;
        }
        #endregion
    }
}

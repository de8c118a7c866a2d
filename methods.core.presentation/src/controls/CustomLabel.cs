/*
 * A label that paints its own text with GDI+ DrawString, using a StringFormat that it keeps
 * matched to TextAlign. The same Draw method serves OnPaint and any caller that passes its own
 * Graphics and rectangle, and GetPreferredHeight measures with that same format, so the measured
 * size and the drawn text agree. Brushes are rebuilt whenever a color changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	public class CustomLabel : Label
	{
		private Brush bkBrush;
		private Brush foreBrush;
		/// <summary>
		/// A private copy of the typographic format, so changing its flags and alignment here does
		/// not touch the shared instance.
		/// </summary>
		private StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
		/// <summary>
		/// Kept in sync with TextAlign alongside stringFormat and exposed through TextFormat.
		/// </summary>
		private TextFormatFlags textFormat = TextFormatFlags.WordBreak;

		public CustomLabel()
		{
			bkBrush = new SolidBrush(this.BackColor);
			foreBrush = new SolidBrush(this.ForeColor);

			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			// Under Mono GenericTypographic is one shared object, and a painted DateTimePicker sets
			// NoWrap and MeasureTrailingSpaces on it; the copy drops them so the text still wraps.
			stringFormat.FormatFlags &= ~(StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces);
			// NoClip lets glyphs that run past the layout rectangle still be drawn.
			stringFormat.FormatFlags |= StringFormatFlags.NoClip;

			TextAlign = ContentAlignment.TopLeft;
			// TopLeft is Label's default TextAlign, so setting it again raises no change event;
			// the explicit call makes sure stringFormat gets its alignment anyway.
			OnTextAlignChanged(new EventArgs());
		}

		/// <summary>
		/// Draws into any rectangle, not only the client area; an empty rectangle draws nothing.
		/// </summary>
		public void Draw(Graphics g, Rectangle r)
		{
			if (r.IsEmpty)
			{
				return;
			}

			ILog log = LogManager.GetLogger(typeof(CustomLabel));
			log.DebugFormat(
				"Font: {0} ({1} pt), rect: ({2})", 
				this.Font.Name, 
				this.Font.Size,
				r.ToString()
				);

			RectangleF rect = new RectangleF(r.Left, r.Top, r.Width, r.Height);

			g.DrawString(this.Text, this.Font, foreBrush, rect, this.stringFormat);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			if (foreBrush != null)
			{
				foreBrush.Dispose();
			}
			// The old brush is disposed before it is replaced. It can be null here if a base
			// constructor raises this event before the field has been set.
			foreBrush = new SolidBrush(this.ForeColor);
			base.OnForeColorChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			if (bkBrush != null)
			{
				bkBrush.Dispose();
			}
			bkBrush = new SolidBrush(this.BackColor);
			base.OnBackColorChanged(e);
		}

		public StringFormat StringFormat
		{
			get { return stringFormat; }
		}

		public TextFormatFlags TextFormat
		{
			get { return textFormat; }
		}

		protected override void OnTextAlignChanged(EventArgs e)
		{
			// Both fields are reset first, so flags from an earlier alignment never carry over.
			textFormat = TextFormatFlags.WordBreak;
			stringFormat.Alignment = StringAlignment.Near;
			switch (TextAlign)
			{
				case ContentAlignment.BottomCenter:
					{
						textFormat |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
						stringFormat.Alignment = StringAlignment.Center;
						stringFormat.LineAlignment = StringAlignment.Far;
						break;
					}
				case ContentAlignment.BottomRight:
					{
						textFormat |= TextFormatFlags.Bottom | TextFormatFlags.Right;
						stringFormat.Alignment = StringAlignment.Far;
						stringFormat.LineAlignment = StringAlignment.Far;
						break;
					}
				case ContentAlignment.MiddleCenter:
					{
						textFormat |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
						stringFormat.Alignment = StringAlignment.Center;
						stringFormat.LineAlignment = StringAlignment.Center;
						break;
					}
				case ContentAlignment.MiddleRight:
					{
						textFormat |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
						stringFormat.Alignment = StringAlignment.Far;
						stringFormat.LineAlignment = StringAlignment.Center;
						break;
					}
				case ContentAlignment.TopCenter:
					{
						textFormat |= TextFormatFlags.HorizontalCenter;
						stringFormat.Alignment = StringAlignment.Center;
						stringFormat.LineAlignment = StringAlignment.Near;
						break;
					}
				case ContentAlignment.TopRight:
					{
						textFormat |= TextFormatFlags.Right;
						stringFormat.Alignment = StringAlignment.Far;
						stringFormat.LineAlignment = StringAlignment.Near;
						break;
					}
				case ContentAlignment.BottomLeft:
					{
						textFormat |= TextFormatFlags.Bottom;
						stringFormat.Alignment = StringAlignment.Near;
						stringFormat.LineAlignment = StringAlignment.Far;
						break;
					}
				case ContentAlignment.MiddleLeft:
					{
						textFormat |= TextFormatFlags.VerticalCenter;
						stringFormat.Alignment = StringAlignment.Near;
						stringFormat.LineAlignment = StringAlignment.Center;
						break;
					}
				// Covers TopLeft, and any other value, as near and near.
				default:
					{
						stringFormat.Alignment = StringAlignment.Near;
						stringFormat.LineAlignment = StringAlignment.Near;
						break;
					}
			}
			base.OnTextAlignChanged (e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Paints only the text; bkBrush is not used for painting here.
			Draw(e.Graphics, this.ClientRectangle);
		}

		public float GetPreferredHeight(float width)
		{
			// Получим графический контекст для операций рисования
			using (Graphics g = this.CreateGraphics())
			{
				// Расчитаем количество символов и количество строк
				int charactersFitted,  linesFilled;
				SizeF sizeF;
				// Width is fixed and height unlimited, so the result is the wrapped text's full
				// height for that width; the character and line counts are ignored.
				sizeF = g.MeasureString(this.Text, this.Font, new SizeF(width, float.MaxValue), this.stringFormat, out charactersFitted, out linesFilled);
				return sizeF.Height;
			}

		}

	}
}

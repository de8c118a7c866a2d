/*
 * Windows Forms control that draws a title, a conclusion text in a grey box, a row of scale
 * labels, a colour gradient bar and a marker for the current value. Title, ConclusionText and
 * State repaint on change, and the colour blend supplies both the gradient and the label
 * positions, so it must be set before the first paint. OnPaint lays everything out as fractions of
 * the client area and fits each text with a GetFontSize overload; PaintContext and PaintContent
 * render the same picture onto an outside Graphics.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	/// <summary>
	/// Элемент отображения заключения и уровня на цветовой шкале.
	/// </summary>
	public class WorkLevelCtrl : System.Windows.Forms.Control, IWorkLevel, IPaintContent, IVisualElement
	{
		private System.ComponentModel.Container components;
		private string strConclusionText	= string.Empty;
		private ColorBlend cblend;
		private string strTitle				= string.Empty;
		private float fltState;
		private Font m_TitleFont;

		public WorkLevelCtrl()
		{
			Initialize();
		}
		public WorkLevelCtrl(string title,Point location,Size size)
		{
			Initialize();
			this.strTitle = title;
			this.Location = location;
			this.Size = size;
		}

		/// <summary>
		/// User painting with double buffering suits OnPaint, which redraws the whole control every
		/// time. The bold 12-point title font is also the upper limit for the title's fitted size.
		/// </summary>
		private void Initialize()
		{
			this.m_TitleFont = new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.Point);
			this.SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.DoubleBuffer, true);
			this.UpdateStyles();
			this.Name = "WorkLevelCtrl";
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region IWorkLevel Members

		public string ConclusionText
		{
			get
			{
				return strConclusionText;
			}
			set
			{
				strConclusionText = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Write-only, and it does not invalidate, so a new blend shows only at the next repaint.
		/// OnPaint passes it to a gradient brush, so the GDI+ rules apply: positions run from 0 to
		/// 1, with one colour per position.
		/// </summary>
		public ColorBlend SetColorBlend
		{
			set
			{
				cblend = value;
			}
		}

		/// <summary>
		/// Uses the same 0 to 1 scale as the blend positions: the marker sits at the scale's left
		/// edge plus its width times State.
		/// </summary>
		public float State
		{
			get
			{
				return fltState;
			}
			set
			{
				fltState = value;
				Invalidate();
			}
		}

		public string Title
		{
			get
			{
				return strTitle;
			}
			set
			{
				strTitle = value;
				Invalidate();
			}
		}

		#endregion

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			SolidBrush brush = new SolidBrush(BackColor);
			Pen pen = new Pen(Color.Black);

			e.Graphics.FillRectangle(brush, e.ClipRectangle);
			
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			// Bands stack downward inside 5% side margins: title 20% of the height, conclusion
			// 25%, a 10% gap, labels 10%, gradient 20%, value 10%. With a 100 by 200 client area,
			// content spans x 5 to 95, the conclusion box spans y 46 to 96, the labels 116 to 136
			// and the gradient 138 to 178, and the value starts at 180.
			float	fltLeft = this.ClientRectangle.Left + ClientRectangle.Width * 0.05f, 
				fltWidth = this.ClientRectangle.Width - ClientRectangle.Width * 0.1f;
			RectangleF			rectTitle = new RectangleF(fltLeft, ClientRectangle.Top + ClientRectangle.Height*0.01f, fltWidth, ClientRectangle.Height*0.2f);
			RectangleF			rect = new RectangleF(fltLeft, rectTitle.Bottom + ClientRectangle.Height*0.02f,fltWidth, ClientRectangle.Height*0.25f);
			RectangleF			rectScale = new RectangleF(fltLeft, rect.Bottom+ClientRectangle.Height*0.1f, fltWidth, ClientRectangle.Height*0.1f);
			RectangleF			rectRange = new RectangleF(fltLeft, rectScale.Bottom+ClientRectangle.Height*0.01f, fltWidth, ClientRectangle.Height*0.2f);
			RectangleF			rectValue = new RectangleF(fltLeft, rectRange.Bottom + ClientRectangle.Height*0.01f, fltWidth, ClientRectangle.Height*0.1f);


			brush.Color = Color.Gray;
			e.Graphics.FillRectangle(brush, rect);
			e.Graphics.DrawRectangle(pen,rect.X,rect.Y,rect.Width,rect.Height);

			Font font = this.m_TitleFont;

			StringFormat	format = new StringFormat();

			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;
			format.Trimming = StringTrimming.Word;

			font = this.m_TitleFont;
			float	fltCoef = GetFontSize(strTitle, font, 
				rectTitle.Size, e.Graphics, format);

			
			// GetFontSize returns 0 for an empty string, so an empty title or conclusion is
			// skipped instead of drawn at size 0.
			if (fltCoef > 0)
			font = new Font(font.FontFamily,				
				fltCoef,
				font.Style,
				font.Unit);
	
			brush.Color = Color.Black;

			if (fltCoef > 0) e.Graphics.DrawString(strTitle,	font, brush, rectTitle, format);

			font = this.Font;
			fltCoef = GetFontSize(strConclusionText, font, rect.Size, e.Graphics, format);
			if (fltCoef > 0) font = new Font(font.FontFamily,	fltCoef,font.Style,	font.Unit);

			brush.Color = Color.Black;

			if (fltCoef > 0) e.Graphics.DrawString(strConclusionText, font, brush, rect, format);

			font = this.Font;

			format.Alignment = StringAlignment.Near; format.LineAlignment = StringAlignment.Far; 
			format.Trimming = StringTrimming.None;
			
			fltCoef = GetFontSize(cblend.Positions, font, rectScale.Size, e.Graphics, format);
			
			font = new Font(font.FontFamily,	fltCoef,font.Style, font.Unit);

			int	i;
			
			float	fltCur = rectScale.X;
			// Each label is centred on its position: for Positions[i] = 0.5 on a scale 90 wide
			// that starts at x 5, the text starts at 50 minus half its measured width.
			for (i = 0; i <= cblend.Positions.GetUpperBound(0); i++)
			{
				fltCur = rectScale.X+ rectScale.Width*cblend.Positions[i] - 
					e.Graphics.MeasureString(cblend.Positions[i].ToString(), font).Width/2;

				RectangleF	r = new RectangleF(rectScale.Location, rectScale.Size);
								
				r.X = fltCur;				
				e.Graphics.DrawString(cblend.Positions[i].ToString(), font, brush, r, format);
			}

			// The red and green given here are replaced by the blend's interpolation colours, and
			// the zero angle makes the gradient run left to right.
			LinearGradientBrush	br = new LinearGradientBrush(rectRange, Color.Red, Color.Green, 0f);
			br.InterpolationColors = cblend;

			e.Graphics.FillRectangle(br,rectRange);
            e.Graphics.DrawRectangle(pen,rectRange.X,rectRange.Y,rectRange.Width,rectRange.Height);
			
			format.LineAlignment = StringAlignment.Near;

			
			RectangleF	rectValueLabel = new RectangleF(rectValue.Location, rectValue.Size);
			
			float	fltHorPos = rectScale.X+rectScale.Width*fltState;
			rectValueLabel.X = fltHorPos - 
				e.Graphics.MeasureString(fltState.ToString(), font).Width/2;
			// The value label is centred on the marker, and its box is narrowed by the scale width
			// times State before the font is fitted.
			rectValueLabel.Size = new SizeF(
				rectValueLabel.Size.Width-rectScale.Width*fltState,
				rectValueLabel.Size.Height);

			fltCoef = GetFontSize(fltState.ToString(), font, rectValueLabel.Size, 
				e.Graphics, format);

			
			font = new Font(font.FontFamily, fltCoef);

			e.Graphics.DrawString(fltState.ToString(), font, brush, rectValueLabel, format);

			pen.StartCap = LineCap.RoundAnchor;
			pen.EndCap = LineCap.RoundAnchor;
			
			e.Graphics.DrawLine(pen,	fltHorPos, rectRange.Y,	fltHorPos, rectRange.Y + rectRange.Size.Height);

			// The frame runs from just above the conclusion box down to the bottom, leaving the
			// title outside it.
			Rectangle	trect = new Rectangle(this.ClientRectangle.X, 
				(int)(rect.Y-ClientRectangle.Height*0.01f),
				ClientRectangle.Width-1, (int)(ClientRectangle.Height-rect.Y));

			e.Graphics.DrawRectangle(new Pen(Color.Black), trect);

			brush.Dispose();
		}


		/// <summary>
		/// Grows a font from size 1 in half-point steps, measuring the string wrapped at the box
		/// width. It stops once the text no longer fits either dimension or the size passes the
		/// starting font's size, then returns the last size minus 0.5. A 12-point start gives at
		/// most 12.
		/// </summary>
		private float GetFontSize(string str, Font	font, SizeF size, Graphics g, StringFormat	format)
		{
			float	fltSourceSize = font.Size;

			if (str == "") return 0;

			SizeF	msize = new SizeF(0, 0);
			
			
			font = new Font(font.FontFamily, 1 ,
				font.Style, 
				font.Unit);
			while ((size.Width > msize.Width) && (size.Height > msize.Height)) 
			{
				msize = g.MeasureString(str, font, (int)size.Width, format);

				font = new Font(font.FontFamily, font.Size + 0.5f);

				if(font.Size > fltSourceSize)
					break;
			}

			if (font.Size <= 0.5) return 0;

			return font.Size-0.5f;
		}

		/// <summary>
		/// Works like the string overload but for the numeric scale labels. It picks the label
		/// widest at size 1 and grows in 0.1 steps while that label fits and its width times the
		/// label count stays under the box width, so the labels roughly fit side by side.
		/// </summary>
		private float GetFontSize(float[] str, Font	font, SizeF size, Graphics g, StringFormat	format)
		{
			SizeF	msize = new SizeF(0, 0);
			
			float fltSourceSize = font.Size;
			
			font = new Font(font.FontFamily, 1, font.Style,
				font.Unit);
			
			float fltBiggestWidth = 0;
			string sBiggestString = string.Empty;

			for (int i = 0; i < str.GetUpperBound(0); i++)
			{
				SizeF	fMeasSize = g.MeasureString(str[i].ToString(), font);
				
				if (fMeasSize.Width > fltBiggestWidth)
				{
					fltBiggestWidth = fMeasSize.Width;
					sBiggestString = str[i].ToString();
				}
			}

			while ((size.Width > msize.Width) && 
				(size.Height > msize.Height) &&
				(msize.Width * str.Length < size.Width)) 
			{
				msize = g.MeasureString(sBiggestString, font, (int)size.Width, format);

				font = new Font(
					font.FontFamily, (float)(font.Size + 0.1));

				if(font.Size > fltSourceSize)
					break;
			}

			if (font.Size <= 0.5) return 0;

			return font.Size - 0.5f;

		}
		/// <summary>
		/// Feeds OnPaint a made-up PaintEventArgs. The bounds only set the clip rectangle used for
		/// the background fill; layout still comes from the control's own ClientRectangle, so size
		/// the control to the target area first.
		/// </summary>
		public virtual void PaintContext(Graphics g, RectangleF bounds)
		{
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)bounds.X,(int) bounds.Y,(int) bounds.Width,(int) bounds.Height);
			PaintEventArgs e = new PaintEventArgs(g,rect);
			this.OnPaint(e);
		}

		#region IPaintContent Members

		public void PaintContent(Graphics g, Rectangle rect)
		{
			this.PaintContext(g, rect);
		}

		#endregion

		#region IVisualElement Members

		string IVisualElement.Name
		{
			get
			{
				return this.Name;
			}
			set
			{
				this.Name = value;
			}
		}
        
		public Font TitleFont
		{
			get
			{
				return this.m_TitleFont;
			}
			set
			{
				this.m_TitleFont = value;
			}
		}


		/// <summary>
		/// The getter always reports -1 and the setter throws NotSupportedException.
		/// </summary>
		public float TitleHeight
		{
			get
			{
				return -1;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Position and size setters truncate the float to int.
		/// </summary>
		public float X
		{
			get
			{
				return this.Location.X;
			}
			set
			{
				this.Location = new Point((int)value, this.Location.Y);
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
				this.Location = new Point(this.Location.X, (int)value);
			}
		}

		public float Width
		{
			get
			{
				return this.Size.Width;
			}
			set
			{
				this.Size = new Size((int)value, this.Size.Height);
			}
		}

		public float Height
		{
			get
			{
				return this.Size.Height;
			}
			set
			{
				this.Size = new Size(this.Size.Width, (int)value);
			}
		}
		#endregion

	}

}

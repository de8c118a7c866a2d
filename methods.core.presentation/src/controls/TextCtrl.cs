/*
 * Shows a title label above a text label and draws both either as child controls or, through
 * PaintContent, onto any Graphics and rectangle. The layout handlers keep the text directly under
 * the title and filling the remaining height. When ReduceFontSizeIfTextDoesNotFit is set, the text
 * font is refitted through ControlHelper.UpdateFontSizeIfNeeded, which is given m_MaxFontEmSize as
 * its maximum. Setting TextFont or TitleFont resets that maximum. UpdateAndRecalcLayout reports
 * the height needed at a given width, and a context menu copies the text to the clipboard.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.common.gui.utils;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	/// <summary>
	/// Summary description for TextCtrl.
	/// </summary>
	public class TextCtrl : System.Windows.Forms.UserControl, ITextBox, IPaintContent
	{
		private CustomLabel m_Title;
		private CustomLabel m_Text;
		private System.Windows.Forms.ContextMenu m_ContextMenu;
		private System.Windows.Forms.MenuItem m_CopyMenuItem;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Size of the last rectangle PaintContent drew into; fonts are refitted only when it
		/// changes.
		/// </summary>
		private int last_draw_width=0;
		private int last_draw_height=0;

		private log4net.ILog log = log4net.LogManager.GetLogger(typeof(TextCtrl));

		public TextCtrl()
		{
			InitializeComponent();

			// The designer font size becomes the maximum passed to font refitting.
			this.m_MaxFontEmSize=this.m_Text.Font.Size;

			((IVisualElement)this).TitleHeight=this.m_Title.Height;
			((IVisualElement)this).TitleFont=new Font(FontFamily.GenericSansSerif,this.m_MaxTitleFontEmSize,FontStyle.Bold);
		}

		/// <summary>
		/// this() runs first, so the title height check in the constructor compares against the
		/// designer size (251), not the height given here.
		/// </summary>
		public TextCtrl(string title, string text, int x, int y, int width, int height) : this()
		{
			this.Location=new Point(x,y);
			this.Size=new Size(width, height);
			this.m_Title.Text=title;
			this.m_Text.Text=text;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public void PaintContent(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
			try
			{
				float title_hght=this.m_TitleHeight;
				if(0!=title_hght)
				{
					// The stored size starts at 0 by 0, so the first call refits unless the
					// rectangle is empty too.
					if(this.last_draw_height!=rect.Height || this.last_draw_width!=rect.Width)
					{
						this.m_Title.Font=common.gui.utils.ControlHelper.UpdateFontSizeIfNeeded(g, 
							this.m_Title.Text, (float)rect.Width, title_hght, this.m_Title.Font, this.m_MaxTitleFontEmSize,
							this.m_Title.StringFormat);
					}				
					this.m_Title.Draw(g, new Rectangle(rect.Left, rect.Top, rect.Width, (int)title_hght));
				}
				// With rect height 251 and title height 44, the text gets 207 pixels.
				float text_hght=rect.Height-((int)title_hght);
				if(this.m_bReduceFontSizeIfTextDoesNotFit)
				{
					if(this.last_draw_height!=rect.Height || this.last_draw_width!=rect.Width)
					{
						this.m_Text.Font=common.gui.utils.ControlHelper.UpdateFontSizeIfNeeded(g, 
							this.m_Text.Text, (float)rect.Width, text_hght, this.m_Text.Font, this.m_MaxFontEmSize, this.m_Text.StringFormat);
					}					
				}
				// The text top is rect.Top plus the title height, so the text starts directly
				// below the title.
				this.m_Text.Draw(g, new Rectangle(rect.Left, rect.Top+(int)title_hght, rect.Width, (int)text_hght));

				// Stored only after both draws succeed, so a failed call refits again next time.
				this.last_draw_width=rect.Width;
				this.last_draw_height=rect.Height;
			}
			catch(Exception e)
			{
				// Errors are logged and not rethrown, so a painting failure does not reach the
				// caller.
				log.Error(e);
			}
		}

		private void CopyMenuItemClick(object sender, System.EventArgs e)
		{
			// Copies only the body text, not the title.
			Clipboard.SetDataObject(this.m_Text.Text);
		}

		private bool m_bReduceFontSizeIfTextDoesNotFit=false;
		public bool ReduceFontSizeIfTextDoesNotFit
		{
			get
			{
				return this.m_bReduceFontSizeIfTextDoesNotFit;
			}
			set
			{
				// Repaints only when the value actually changes.
				bool bInval=(this.m_bReduceFontSizeIfTextDoesNotFit!=value);
				this.m_bReduceFontSizeIfTextDoesNotFit=value;
				if(bInval)
				{
					this.Invalidate();
				}
			}
		}

		#region ITextBox Members

		string ITextBox.Text
		{
			get
			{
				return this.m_Text.Text;
			}
			set
			{
				this.m_Text.Text=value;
			}
		}

		ContentAlignment ITextBox.TextAlign
		{
			get
			{
				return this.m_Text.TextAlign;
			}
			set
			{
				this.m_Text.TextAlign=value;
			}
		}

		System.Drawing.Font ITextBox.TextFont
		{
			get
			{
				return this.m_Text.Font;
			}
			set
			{
				// A null font throws here before anything is changed.
				this.m_MaxFontEmSize=value.Size;
				this.m_Text.Font=value;
			}
		}

		#endregion

		#region IVisualElement Members

		string IVisualElement.Title
		{
			get
			{
				return this.m_Title.Text;
			}
			set
			{
				this.m_Title.Text=value;
			}
		}

		private float m_MaxFontEmSize=0;
		private float m_MaxTitleFontEmSize=12;
		private float m_TitleHeight=0;
		private Font m_TitleFont=null;
		float IVisualElement.TitleHeight
		{
			get
			{
				return this.m_TitleHeight;
			}
			set
			{
				// Allowed range is 0 to the current Height inclusive; the label height is
				// truncated, so 44.7 gives 44, and the label's SizeChanged then triggers
				// UpdateLayout.
				if(value<0 || value>this.Height)
				{
					throw new ArgumentOutOfRangeException(StringsVerifier.InvalidString(
						"TitleHeight must be equal to or greater than 0 and less than ITextBox's current height!"));
				}

				this.m_TitleHeight=value;
				this.m_Title.Height=(int)value;
			}
		}

		Font IVisualElement.TitleFont
		{
			get
			{
				return this.m_TitleFont;
			}
			set
			{
				// The new size becomes the maximum for title refitting in PaintContent.
				this.m_MaxTitleFontEmSize=value.Size;

				this.m_TitleFont=value;
				this.m_Title.Font=value;
			}
		}

		float IVisualElement.X
		{
			get
			{
				return this.Location.X;
			}
			set
			{
				// Fractions are dropped by the int cast.
				this.Location=new Point((int)value,this.Location.Y);
			}
		}

		float IVisualElement.Y
		{
			get
			{
				return this.Location.Y;
			}
			set
			{
				this.Location=new Point(this.Location.X,(int)value);
			}
		}

		float IVisualElement.Width
		{
			get
			{
				return this.Width;
			}
			set
			{
				this.Width=(int)value;
			}
		}

		float IVisualElement.Height
		{
			get
			{
				return this.Height;
			}
			set
			{
				this.Height=(int)value;
			}
		}

		/// <summary>
		/// returns new requested height
		/// </summary>
		public double UpdateAndRecalcLayout(double width)
		{
			// With shrinking on, the font adapts instead, so the current height is kept.
			if(this.m_bReduceFontSizeIfTextDoesNotFit){
				return this.Height;
			}

			float preff_text_height=this.m_Text.GetPreferredHeight((float)width);
			this.m_Title.GetPreferredHeight((float)width);

			float needed_text_height=1+preff_text_height;

			// Adds the text's shortfall plus one pixel: Height 251, text client height 207 and
			// preferred 250 give 251 + (251 − 207) + 1 = 296.
			float needed_height=(((IVisualElement)this).Height+
									(needed_text_height-(this.m_Text.ClientSize.Height))+1);

			this.log.DebugFormat("height: {0}, text_height: {1}, needed_text_extra_height: {2}, new_requested_height: {3}",
				((IVisualElement)this).Height,preff_text_height,
				needed_text_height-(this.m_Text.ClientSize.Height),needed_height);

			return needed_height;
		}
		#endregion

		private void TextCtrl_SizeChanged(object sender, System.EventArgs e)
		{
			this.UpdateLayout();
		}

		private void TextCtrl_Load(object sender, System.EventArgs e)
		{
			this.UpdateLayout();
		}

		private void m_Title_SizeChanged(object sender, System.EventArgs e)
		{
			this.UpdateLayout();
		}

		private void UpdateLayout()
		{
			this.m_Text.Top=this.m_Title.Bottom;
			// Title bottom 44 and client height 251 leave 207 for the text.
			this.m_Text.Height=this.ClientRectangle.Height-this.m_Title.Bottom;

			if(this.m_bReduceFontSizeIfTextDoesNotFit){
				// A temporary Graphics is needed for measuring outside painting and is disposed at
				// once.
				using(Graphics g=this.CreateGraphics()){
					this.m_Text.Font=ControlHelper.UpdateFontSizeIfNeeded(g, this.m_Text.Text, 
							this.m_Text.ClientSize.Width, this.m_Text.ClientSize.Height, 
							this.m_Text.Font, this.m_MaxFontEmSize, this.m_Text.StringFormat);
				}
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_Title = new CustomLabel();
			this.m_Text = new CustomLabel();
			this.m_ContextMenu = new System.Windows.Forms.ContextMenu();
			this.m_CopyMenuItem = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// m_Title
			// 
			this.m_Title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_Title.BackColor = System.Drawing.Color.White;
			this.m_Title.Font = new System.Drawing.Font("Arial", 12.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.m_Title.Location = new System.Drawing.Point(0, 0);
			this.m_Title.Name = "m_Title";
			this.m_Title.Size = new System.Drawing.Size(168, 44);
			this.m_Title.TabIndex = 1;
			this.m_Title.Text = "Title";
			this.m_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_Title.UseCompatibleTextRendering = true;
			this.m_Title.SizeChanged += new System.EventHandler(this.m_Title_SizeChanged);
			// 
			// m_Text
			// 
			this.m_Text.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_Text.BackColor = System.Drawing.Color.White;
			this.m_Text.ContextMenu = this.m_ContextMenu;
			this.m_Text.Location = new System.Drawing.Point(0, 44);
			this.m_Text.Name = "m_Text";
			this.m_Text.Size = new System.Drawing.Size(168, 143);
			this.m_Text.TabIndex = 2;
			this.m_Text.Text = "Text\r\n\tText\r\nText\r\n\tText";
			this.m_Text.UseCompatibleTextRendering = true;
			this.m_Text.UseMnemonic = false;
			// 
			// m_ContextMenu
			// 
			this.m_ContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.m_CopyMenuItem});
			// 
			// m_CopyMenuItem
			// 
			this.m_CopyMenuItem.Index = 0;
			this.m_CopyMenuItem.Text = "Копировать";
			this.m_CopyMenuItem.Click += new System.EventHandler(this.CopyMenuItemClick);
			// 
			// TextCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_Title);
			this.Controls.Add(this.m_Text);
			this.Name = "TextCtrl";
			this.Size = new System.Drawing.Size(168, 251);
			this.Load += new System.EventHandler(this.TextCtrl_Load);
			this.SizeChanged += new System.EventHandler(this.TextCtrl_SizeChanged);
			this.ResumeLayout(false);
		}


		#endregion

		#region IVisualElement Members

		/// <summary>
		/// Maps straight to the control's own Name.
		/// </summary>
		string IVisualElement.Name
		{
			get
			{
				return this.Name;
			}
			set
			{
				this.Name=value;
			}
		}
		#endregion
	}
}

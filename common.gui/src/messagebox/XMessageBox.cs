/*
 * A replacement for the standard message box: the static ShowDialog overloads all feed
 * ShowDialogInternal and block until the user answers, while the static Show overloads open a
 * non-modal box and return it at once. An answer can be remembered per message id in shared
 * configuration, and later calls with that id return it without showing anything. On Load,
 * UpdateLayout picks the button group for MessageBoxButtons, measures the message, resizes and
 * centres the form, and the Paint handler draws the text and icon into the computed rectangle. Two
 * timers can close the box with the default button's result: one after Timeout, one when
 * NeedDismissDialogEvent is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;
using log4net;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.gui.forms;

namespace TorreNia.LanveMex.common.gui.messagebox
{
	public partial class XMessageBox : BaseAppForm
	{
		#region SNIP

		/// <summary>
		/// Read from ConfigManager on each access and used by every overload that has no caption
		/// argument.
		/// </summary>
		public static string DefaultCaption
		{
			get
			{
				return ConfigManager.DefaultMessageBoxCaption;
			}
		}

		#region Icons and Buttons collections

		/// <summary>
		/// Keys are MessageBoxButtons choices; each list gives its buttons in left-to-right order,
		/// which also defines what Button1..Button3 mean. UpdateLayout and DefaultButton index this
		/// directly, so a choice not added in InitButtonsArrays throws KeyNotFoundException.
		/// </summary>
		private Dictionary<MessageBoxButtons, List<Button>> m_Buttons = new Dictionary<MessageBoxButtons, List<Button>>();
		/// <summary>
		/// Every dialog button; MakeVisibleButtonsCluster hides those not in the chosen group.
		/// </summary>
		private List<Button> m_AllMessageBoxButtons;

		/// <summary>
		/// Stop, Hand and Error share one enum value, as do Exclamation and Warning, and Asterisk
		/// and Information, so later assignments in InitIconsArray overwrite earlier ones for the
		/// same key.
		/// </summary>
		private Dictionary<MessageBoxIcon, Icon> m_Icons = new Dictionary<MessageBoxIcon, Icon>();

		private void InitIconsArray()
		{
			m_Icons[MessageBoxIcon.Asterisk] = System.Drawing.SystemIcons.Asterisk;
			m_Icons[MessageBoxIcon.Stop] = System.Drawing.SystemIcons.Error;
			m_Icons[MessageBoxIcon.Exclamation] = System.Drawing.SystemIcons.Exclamation;
			m_Icons[MessageBoxIcon.Hand] = System.Drawing.SystemIcons.Hand;
			m_Icons[MessageBoxIcon.Information] = System.Drawing.SystemIcons.Information;
			m_Icons[MessageBoxIcon.Question] = System.Drawing.SystemIcons.Question;
			m_Icons[MessageBoxIcon.Error] = System.Drawing.SystemIcons.Hand;
			m_Icons[MessageBoxIcon.Warning] = System.Drawing.SystemIcons.Warning;
		}

		/// <summary>
		/// Clear lets this run again without Add throwing on duplicate keys.
		/// </summary>
		private void InitButtonsArrays()
		{
			m_AllMessageBoxButtons = new List<Button>(new Button[] { buttonCancel, buttonAbort,
				buttonOK, buttonIgnore, buttonNo, buttonYes, buttonRetry });

			m_Buttons.Clear();
			m_Buttons.Add(MessageBoxButtons.AbortRetryIgnore, new List<Button>(new Button[] { buttonAbort, buttonRetry, buttonIgnore }));
			m_Buttons.Add(MessageBoxButtons.OK, new List<Button>(new Button[] { buttonOK }));
			m_Buttons.Add(MessageBoxButtons.OKCancel, new List<Button>(new Button[] { buttonOK, buttonCancel }));
			m_Buttons.Add(MessageBoxButtons.RetryCancel, new List<Button>(new Button[] { buttonRetry, buttonCancel }));
			m_Buttons.Add(MessageBoxButtons.YesNo, new List<Button>(new Button[] { buttonYes, buttonNo }));
			m_Buttons.Add(MessageBoxButtons.YesNoCancel, new List<Button>(new Button[] { buttonYes, buttonNo, buttonCancel }));
		}

		#endregion

		/// <summary>
		/// Overloads without an owner use App.MainForm; a timeout of 0 means the box never closes
		/// by itself, because Load only starts Timer for a non-zero value.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowDialog(string message, MessageBoxButtons buttons,
			MessageBoxDefaultButton default_button, MessageBoxIcon icon)
		{
			return ShowDialogInternal(message, DefaultCaption,
				App.MainForm, 0, null, false,
				buttons, default_button, icon);
		}

		public static System.Windows.Forms.DialogResult ShowDialog(string message, string dont_show_anymore_box_id, MessageBoxIcon icon)
		{
			return ShowDialogInternal(message, DefaultCaption,
				App.MainForm, 0, dont_show_anymore_box_id, false,
				MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, icon);
		}

		public static System.Windows.Forms.DialogResult ShowDialog(string message, int timeout, string dont_show_anymore_box_id)
		{
			return ShowDialogInternal(message, DefaultCaption,
				App.MainForm, timeout, dont_show_anymore_box_id, false,
				MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.None);
		}

		public static System.Windows.Forms.DialogResult ShowDialog(string message, int timeout, string dont_show_anymore_box_id,
			bool bShowCopyButton)
		{
			return ShowDialogInternal(message, DefaultCaption, App.MainForm, timeout, dont_show_anymore_box_id, bShowCopyButton,
				MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.None);
		}

		public static System.Windows.Forms.DialogResult ShowDialog(string message, string caption, int timeout, string dont_show_anymore_box_id,
			bool bShowCopyButton)
		{
			return ShowDialogInternal(message, caption, App.MainForm, timeout,
							dont_show_anymore_box_id, bShowCopyButton,
							MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.None);
		}

		public static System.Windows.Forms.DialogResult ShowDialog(string message, string caption, IWin32Window owner, int timeout, string dont_show_anymore_box_id,
			bool bShowCopyButton, MessageBoxButtons MessageBoxButtons)
		{
			return ShowDialogInternal(message, caption, owner, timeout, dont_show_anymore_box_id, bShowCopyButton,
							MessageBoxButtons, MessageBoxDefaultButton.Button1, MessageBoxIcon.None);
		}


		public static System.Windows.Forms.DialogResult ShowDialog(string message, string caption, IWin32Window owner, int timeout,
			string dont_show_anymore_box_id,
			bool bShowCopyButton, MessageBoxButtons MessageBoxButtons, MessageBoxDefaultButton DefaultButton)
		{
			return ShowDialogInternal(message, caption, owner, timeout, dont_show_anymore_box_id, bShowCopyButton,
						MessageBoxButtons, DefaultButton, MessageBoxIcon.None);
		}


		public static System.Windows.Forms.DialogResult ShowDialog(string message, string caption, IWin32Window owner, int timeout, string dont_show_anymore_box_id,
			bool bShowCopyButton, MessageBoxButtons MessageBoxButtons, MessageBoxDefaultButton DefaultButton, MessageBoxIcon icon)
		{
			return ShowDialogInternal(message, caption, owner, timeout, dont_show_anymore_box_id, bShowCopyButton,
										MessageBoxButtons, DefaultButton, icon);

		}

		/// <summary>
		/// If the id has a stored answer, that answer is returned and no window is created. For
		/// example, once a user ticks the box and presses OK for id "intro", every later call with
		/// "intro" returns OK at once.
		/// </summary>
		private static System.Windows.Forms.DialogResult ShowDialogInternal(string message, string caption, IWin32Window owner, int timeout,
			string dont_show_anymore_box_id, bool bShowCopyButton,
			MessageBoxButtons MessageBoxButtons, MessageBoxDefaultButton DefaultButton, MessageBoxIcon icon)
		{
			if (owner == null)
			{
				owner = App.MainForm;
			}

			// Throws ArgumentException for an id that is not an XML name, before any window
			// exists.
			DialogResult last_result = GetLastResult(dont_show_anymore_box_id);

			if (last_result != DialogResult.None)
			{
				return last_result;
			}

			XMessageBox messageBox = new XMessageBox();
			messageBox.Caption = caption;
			messageBox.Message = message;
			messageBox.Timeout = timeout;
			// A non-empty id also turns on the "don't show any more" checkbox through the
			// MessageId setter.
			messageBox.MessageId = dont_show_anymore_box_id;
			messageBox.ShowCopyMessageButton = bShowCopyButton;
			messageBox.MessageBoxButtons = MessageBoxButtons;
			messageBox.MessageBoxDefaultButton = DefaultButton;
			messageBox.MessageBoxIcon = icon;

			// With IsModal true, dialogButton_Click does nothing; each button's DialogResult
			// property closes the modal form instead.
			messageBox.IsModal = true;

			DialogResult result = messageBox.ShowDialog(owner);
			messageBox.Dispose();

			return result;
		}

		/// <summary>
		/// Runs on the parent's thread when ShowDialogThreadSafe marshals the call.
		/// </summary>
		internal DialogResult DoShowDialogResultThreadSafe(IWin32Window parent)
		{
			IsModal = true;

			return base.ShowDialog(parent);
		}

		public delegate DialogResult ShowDialogThreadSafeDelegate(IWin32Window parent);

		/// <summary>
		/// A Form parent created on another thread gets the call through Invoke, and its result
		/// comes back across threads; any parent that is not a Form, null included, throws
		/// NotSupportedException.
		/// </summary>
		public DialogResult ShowDialogThreadSafe(IWin32Window parent)
		{
			if (parent is Form)
			{
				Form form = parent as Form;

				if (form.InvokeRequired)
				{
					return (DialogResult)form.Invoke(new ShowDialogThreadSafeDelegate(DoShowDialogResultThreadSafe),
							new object[] { parent }
					);
				}

				return DoShowDialogResultThreadSafe(parent);
			}

			throw new NotSupportedException("parent must be an instance of System.Windows.Forms.Form");
		}

		/// <summary>
		/// Non-modal overloads return the open box so callers can Dismiss it; the event passed in
		/// is set when the box closes.
		/// </summary>
		public static XMessageBox Show(string message, Form owner,
			System.Threading.ManualResetEvent DismissEven, int timeout)
		{
			if (owner == null)
			{
				owner = App.MainForm;
			}

			return Show(message, DefaultCaption, owner, DismissEven, timeout);
		}

		public static XMessageBox Show(string message, int timeout)
		{
			return Show(message, DefaultCaption, timeout);
		}

		public static XMessageBox Show(string message, string caption, int timeout)
		{
			return Show(message, caption, null, timeout);
		}

		public static XMessageBox Show(string message, string caption,
				System.Threading.ManualResetEvent DismissEven, int timeout)
		{
			return Show(message, caption, App.MainForm, DismissEven, timeout);
		}

		/// <summary>
		/// Returns as soon as the box is shown; the timeout is in milliseconds because it becomes
		/// Timer.Interval.
		/// </summary>
		public static XMessageBox Show(string message, string caption, Form owner,
			System.Threading.ManualResetEvent DialogDismissedEvent, int timeout)
		{
			XMessageBox box = new XMessageBox();

			box.Caption = caption;
			box.Message = message;
			box.DialogDismissedEvent = DialogDismissedEvent;
			box.Owner = owner == null ? App.MainForm : owner;
			box.Timeout = timeout;
			box.IsModal = false;

			box.Show();

			return box;
		}

		/// <summary>
		/// These hide the base Show only for calls made through an XMessageBox reference; through a
		/// Form reference the base method runs and IsModal stays unchanged.
		/// </summary>
		public new void Show(IWin32Window owner)
		{
			IsModal = false;

			base.Show(owner);
		}

		public new void Show()
		{
			IsModal = false;

			base.Show();
		}

		/// <summary>
		/// Decides whether dialogButton_Click must close the form itself.
		/// </summary>
		private bool IsModal;

		#region Functions for toggling "don't show any more"

		private static INode GetRootConfigNode()
		{
			return ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(XMessageBox));
		}

		/// <summary>
		/// The "messages" child holds one integer per normalized message id.
		/// </summary>
		private static INode GetMessagesConfigNode()
		{
			return ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(XMessageBox), "messages");
		}

		/// <summary>
		/// Dropping the whole "messages" node forgets every stored answer, so all such boxes show
		/// again.
		/// </summary>
		public static void ResetAllMessagesStates()
		{
			using (INode node = GetRootConfigNode())
			{
				node.Remove("messages");
				node.Save();
			}
		}

		/// <summary>
		/// A null or empty id returns None without reading configuration. A missing entry reads as
		/// 0, which is DialogResult.None and means "show the box". The IsName check runs on the raw
		/// id, so "save file" is rejected for its space even though normalizing would give
		/// "save_file".
		/// </summary>
		protected static DialogResult GetLastResult(string message_id)
		{
			if (message_id == null || message_id == String.Empty)
			{
				return DialogResult.None;
			}

			if (!System.Xml.XmlReader.IsName(message_id))
			{
				throw new ArgumentException(
						String.Format(verification.StringsVerifier.ExceptionComment(
										"Value (\"{0}\") passed for dont_show_anymore_box_id is not a valid XML name."), message_id)
						);
			}

			DialogResult result;

			using (INode node = GetMessagesConfigNode())
			{
				result = (DialogResult)node.GetValue(NormalizeMessageID(message_id), 0);
			}

			return result;
		}


		/// <summary>
		/// Stores the result as an int and saves at once; a null or empty id is ignored.
		/// </summary>
		protected static void SetLastResult(string message_id, DialogResult result)
		{
			if (message_id == null || message_id == String.Empty)
			{
				return;
			}

			using (INode node = GetMessagesConfigNode())
			{
				node.SetValue(NormalizeMessageID(message_id), (int)result);
				node.Save();
			}
		}


		/// <summary>
		/// Converts any presence of the ?, !, ., <, >, or whitespace to underscore
		/// to make the ID suitable for XML and File system names.
		/// </summary>
		/// <param name="message_id">Message ID as received in the method call.</param>
		/// <returns>Converted message ID.</returns>
		private static string NormalizeMessageID(string message_id)
		{
			// For example, "a.b c?" becomes "a_b_c_".
			if (message_id != null)
			{
				Regex regex = new Regex(@"[\s\?\.\!\>\<]");

				return regex.Replace(message_id, "_");
			}

			return message_id;
		}

		#endregion


		/// <summary>
		/// Besides Visible, the button is removed from or returned to flowLayoutPanel1, so
		/// UpdateLayout's Controls.Count check can hide the panel when there are no extra buttons.
		/// </summary>
		public bool ShowCopyMessageButton
		{
			get
			{
				return buttonCopyMessage.Visible;
			}
			set
			{
				buttonCopyMessage.Visible = value;
				if (!value)
				{
					if (flowLayoutPanel1.Controls.Contains(buttonCopyMessage))
					{
						flowLayoutPanel1.Controls.Remove(buttonCopyMessage);
					}
				}
				else
				{
					if (!flowLayoutPanel1.Controls.Contains(buttonCopyMessage))
					{
						flowLayoutPanel1.Controls.Add(buttonCopyMessage);
					}
				}
			}
		}

		/// <summary>
		/// Used by both timers and by non-modal clicks; the Closed handler reads the DialogResult
		/// set here to store it.
		/// </summary>
		public void Dismiss(DialogResult result)
		{
			DialogResult = result;
			Close();
		}

		/// <summary>
		/// Static, so it applies to every box constructed after it is set; the constructor reads
		/// it.
		/// </summary>
		public static new Font DefaultFont
		{
			get
			{
				return m_DefaultFont;
			}
			set
			{
				m_DefaultFont = value;
			}
		}

		/// <summary>
		/// Form, label and m_Font get the same font; m_Font is what both measuring and painting
		/// use.
		/// </summary>
		public Font MessageFont
		{
			get
			{
				return m_Font;
			}
			set
			{
				base.Font = m_Font = lblText.Font = value;
			}
		}

		public MessageBoxIcon MessageBoxIcon
		{
			get
			{
				return m_MessageBoxIcon;
			}
			set
			{
				m_MessageBoxIcon = value;
			}
		}

		public MessageBoxDefaultButton MessageBoxDefaultButton
		{
			get
			{
				return m_MessageBoxDefaultButton;
			}
			set
			{
				m_MessageBoxDefaultButton = value;
			}
		}

		/// <summary>
		/// Must be set before Load, since UpdateLayout looks the value up in m_Buttons.
		/// </summary>
		public MessageBoxButtons MessageBoxButtons
		{
			get
			{
				return m_MessageBoxButtons;
			}
			set
			{
				m_MessageBoxButtons = value;
			}
		}

		/// <summary>
		/// The setter calls UpdateLayout immediately, which resizes and re-centres the form.
		/// </summary>
		public bool UseDontShowAnyMoreCheckBox
		{
			get
			{
				return m_bUseDontShowAnyMoreCheckBox;
			}
			set
			{
				m_bUseDontShowAnyMoreCheckBox = value;
				cbDontShowAnyMore.Visible = value;
				UpdateLayout();
			}
		}

		/// <summary>
		/// Only the flag changes here; CheckboxPanel visibility follows at the next UpdateLayout.
		/// </summary>
		public string MessageId
		{
			get
			{
				return m_MessageId;
			}
			set
			{
				m_MessageId = value;
				if (value != null && value != String.Empty)
				{
					m_bUseDontShowAnyMoreCheckBox = true;
				}
				else
				{
					m_bUseDontShowAnyMoreCheckBox = false;
				}
			}
		}

		/// <summary>
		/// Read in the Closed handler to decide whether to persist the answer.
		/// </summary>
		public bool DontShowAnymore
		{
			get
			{
				return cbDontShowAnyMore.Checked;
			}
		}

		/// <summary>
		/// Kept in m_Message for measuring, painting and copying to the clipboard.
		/// </summary>
		public string Message
		{
			set
			{
				m_Message = value;
				lblText.Text = value;
			}
		}

		public string Caption
		{
			get
			{
				return m_Caption;
			}
			set
			{
				m_Caption = value;
				this.Text = value;
			}
		}

		/// <summary>
		/// Milliseconds; 0 disables automatic closing.
		/// </summary>
		public int Timeout
		{
			get
			{
				return timeout;
			}
			set
			{
				timeout = value;
			}
		}

		public ManualResetEvent DialogDismissedEvent
		{
			set
			{
				m_DialogDismissedEvent = value;
			}
		}

		/// <summary>
		/// Load starts polling only if this is already set, so setting it after Load has no effect.
		/// </summary>
		public ManualResetEvent NeedDismissDialogEvent
		{
			set
			{
				m_NeedDismissDialogEvent = value;
			}
		}

		#endregion

		/// <summary>
		/// Layout constants in pixels.
		/// </summary>
		private static int ButtonGroupMargins = 16;
		private static int ButtonsSpacing = 8;
		private static int IconSpacing = 16;
		private static int AdditionalButtonsPanelPadding = 32;

		private string m_MessageId = String.Empty;

		private static Font m_DefaultFont = null;
		private Font m_Font;
		private string m_Message = String.Empty;
		private string m_Caption = String.Empty;
		private System.Windows.Forms.MessageBoxIcon m_MessageBoxIcon;
		private System.Windows.Forms.MessageBoxDefaultButton m_MessageBoxDefaultButton;
		private System.Windows.Forms.MessageBoxButtons m_MessageBoxButtons;
		private bool m_bUseDontShowAnyMoreCheckBox;
		private int timeout = 0;

		private StringFormat text_format = StringFormat.GenericDefault;

		/// <summary>
		/// Computed by UpdateLayout and used by the Paint handler to draw the message.
		/// </summary>
		private RectangleF layout_rect = new RectangleF(0, 0, 0, 0);

		private ManualResetEvent m_DialogDismissedEvent = null;

		private ManualResetEvent m_NeedDismissDialogEvent;

		private log4net.ILog log = log4net.LogManager.GetLogger(typeof(XMessageBox));

		/// <summary>
		/// InitializeComponent must run first, because the button lists and MessageFont use
		/// controls it creates.
		/// </summary>
		public XMessageBox()
		{
			InitializeComponent();
			InitButtonsArrays();
			InitIconsArray();

			m_Font = base.Font;
			if (DefaultFont != null)
			{
				MessageFont = DefaultFont;
			}
			else
			{
				MessageFont = this.Font;
			}

			// LineLimit draws only whole lines, so a line cut off by the layout rectangle is left
			// out rather than shown half.
			text_format.FormatFlags |= StringFormatFlags.LineLimit;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout runs before the timers start, so the form is sized before any automatic close.
		/// </summary>
		private void XMessageBox_Load(object sender, EventArgs e)
		{
			UpdateLayout();

			if (timeout != 0)
			{
				Timer.Interval = Timeout;
				Timer.Start();
			}

			if (m_NeedDismissDialogEvent != null)
			{
				NeedDismissTimer.Interval = 100; // 10 times per second
				NeedDismissTimer.Start();
			}
		}

		#region Buttons layout

		/// <summary>
		/// Buttons are placed from x = 0 with 8px gaps and get tab indexes 101, 102, and so on. For
		/// two 75px buttons the lefts are 0 and 83 and the panel is 158 wide.
		/// </summary>
		private void MakeVisibleButtonsCluster(List<Button> VisibleButtons, MessageBoxDefaultButton DefaultButton)
		{
			foreach (Button b in m_AllMessageBoxButtons)
			{
				b.Visible = VisibleButtons.Contains(b);
			}

			int ClusterWidth = GetVisibleDialogButtonsClusterWidth(VisibleButtons);
			panelMessageBoxButtons.Width = ClusterWidth;

			int cluster_width = 0;
			int tabIndex = 1;
			foreach (Button b in VisibleButtons)
			{
				b.TabIndex = 100 + (tabIndex++);
				b.Left = cluster_width;

				cluster_width += b.Width + ButtonsSpacing;
			}

			this.DefaultButton.Select();
			this.DefaultButton.Focus();
		}

		/// <summary>
		/// Adds each width plus spacing, then removes the trailing gap; three 75px buttons give
		/// 3*83-8 = 241, and an empty list gives 0.
		/// </summary>
		private int GetVisibleDialogButtonsClusterWidth(List<Button> VisibleButtons)
		{
			int spacing = ButtonsSpacing;
			int buttons_width = 0;

			foreach (Button b in VisibleButtons)
			{
				buttons_width += b.Width + spacing;
			}

			return buttons_width > 0 ? buttons_width - spacing : buttons_width;
		}

		private void PositionVisibleButtons(List<Button> VisibleButtons, ref int ButtonsClusterSize, ref Point ButtonsClusterLocation)
		{
		}

		private void UpdateLayout()
		{
			// Hides the extra-buttons strip when neither the copy button nor any custom button is
			// in it.
			flowLayoutPanel1.Visible = flowLayoutPanel1.Controls.Count > 0;

			List<Button> VisibleButtons = m_Buttons[MessageBoxButtons];

			// Determine the size of buttons cluster
			int ButtonsClusterWidth = GetVisibleDialogButtonsClusterWidth(VisibleButtons);

			MakeVisibleButtonsCluster(VisibleButtons, m_MessageBoxDefaultButton);

			Graphics gr = CreateGraphics();

			DefaultButton.Focus();

			// Find out which screen has the OK button on it
			// (assume this is where the Mesagebox should show itself).
			// Get that screen's working area.
			Screen screen = Screen.FromControl(buttonOK);

			// Measure the icon, icon rectangle will be drawn with 16px margins
			SizeF sizeIcon = new SizeF(0, 0);

			if (m_MessageBoxIcon != MessageBoxIcon.None)
			{
				Size sz = m_Icons[m_MessageBoxIcon].Size;

				sizeIcon = new SizeF(sz.Width + IconSpacing * 2, sz.Height);
			}

			// determine the max width for the text area
			SizeF working_area = new SizeF(screen.WorkingArea.Width,
				screen.WorkingArea.Height);

			// The text may use 90% of the screen height and 60% of its width, minus the icon band.
			// On a 1920px screen with a 32px icon the band is 32+2*16 = 64, leaving 1152-64 =
			// 1088px.
			working_area.Height *= 0.90f;
			working_area.Width *= 0.6f;
			working_area.Width -= sizeIcon.Width;

			// determine the size of the string
			SizeF string_size = gr.MeasureString(m_Message, m_Font, working_area, text_format);

			// Text width is at least the checkbox width and at most the allowed area.
			string_size.Width = Math.Min(working_area.Width,
				Math.Max(string_size.Width, cbDontShowAnyMore.Width));

			gr.Dispose();

			SizeF current_message_size = new SizeF(lblText.Width, lblText.Height);

			// Text starts to the right of the icon band and fills the larger of text height and
			// icon height.
			layout_rect.X = lblText.Left + sizeIcon.Width;
			layout_rect.Y = lblText.Top;
			layout_rect.Width = string_size.Width;
			layout_rect.Height = Math.Max(string_size.Height, sizeIcon.Height);

			// Growth needed beyond the label's designer size, counting the icon band in the width.
			SizeF delta = new SizeF(string_size.Width - current_message_size.Width + sizeIcon.Width,
				Math.Max(string_size.Height, sizeIcon.Height) - current_message_size.Height);

			// The form must fit the centred buttons plus margins. For example, a 158px cluster
			// gives 174; a 30px extra strip adds (30+32)*2 = 124, giving a 298px minimum client
			// width.
			int cluster_width = panelMessageBoxButtons.Width + ButtonGroupMargins;
			int minimal_client_width = cluster_width;

			if (flowLayoutPanel1.Visible)
			{
				int additionalcontrols_width = flowLayoutPanel1.Width + AdditionalButtonsPanelPadding;
				minimal_client_width += additionalcontrols_width * 2;
			}

			// Widens the form when the measured text alone would leave it narrower than the button
			// row.
			delta.Width = Math.Max(delta.Width, minimal_client_width - this.ClientSize.Width);

			// add margins
			delta.Height += 5;
			delta.Width += 5;

			int cb_delta = 0;

			// Height changes only when checkbox visibility actually flips, so a second
			// UpdateLayout does not add the panel's height again.
			if (m_bUseDontShowAnyMoreCheckBox)
			{
				if (!CheckboxPanel.Visible)
				{
					cb_delta = CheckboxPanel.Height + 8;
				}
			}
			else
			{
				if (CheckboxPanel.Visible)
				{
					cb_delta = -CheckboxPanel.Height - 8;
				}
			}
			CheckboxPanel.Visible = m_bUseDontShowAnyMoreCheckBox;
			Size = new Size(Width + (int)delta.Width, Height + (int)delta.Height + cb_delta);

			// Centres the button cluster in the resized client area, keeping its vertical
			// position.
			panelMessageBoxButtons.Location = new Point((this.ClientRectangle.Width - panelMessageBoxButtons.Width) / 2, panelMessageBoxButtons.Top);

			CenterToScreen();
			BringToFront();
		}

		/// <summary>
		/// Button1..Button3 map to indexes 0..2 and are clamped to the last visible button, so
		/// Button3 with OKCancel gives Cancel.
		/// </summary>
		private Button DefaultButton
		{
			get
			{
				int index = 0;

				switch (m_MessageBoxDefaultButton)
				{
					case MessageBoxDefaultButton.Button1:
						index = 0;
						break;
					case MessageBoxDefaultButton.Button2:
						index = 1;
						break;
					case MessageBoxDefaultButton.Button3:
						index = 2;
						break;
					default:
						index = 0;
						break;
				}

				List<Button> VisibleButtons = m_Buttons[MessageBoxButtons];

				return VisibleButtons[Math.Min(index, VisibleButtons.Count - 1)];
			}
		}

		/// <summary>
		/// Stopping first keeps the timer from firing again while the form closes; the box answers
		/// as if the default button were pressed.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			Timer.Stop();

			Dismiss(DefaultButton.DialogResult);
		}

		/// <summary>
		/// Errors while painting are logged rather than thrown. The icon is drawn 16px right of the
		/// label's origin, inside the band that UpdateLayout reserved.
		/// </summary>
		private void XMessageBox_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				e.Graphics.DrawString(m_Message, m_Font, Brushes.Black, layout_rect, text_format);

				if (m_MessageBoxIcon != MessageBoxIcon.None)
				{
					e.Graphics.DrawIcon(m_Icons[m_MessageBoxIcon],
						lblText.Location.X + IconSpacing,
						lblText.Location.Y);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex);
			}
		}

		#endregion

		/// <summary>
		/// Signals any waiting caller first; the answer is stored only when the checkbox is in use
		/// and ticked, so later calls with the same id return it without showing the box.
		/// </summary>
		private void XMessageBox_Closed(object sender, EventArgs e)
		{
			if (m_DialogDismissedEvent != null)
			{
				m_DialogDismissedEvent.Set();
			}

			if (m_bUseDontShowAnyMoreCheckBox && DontShowAnymore)
			{
				SetLastResult(m_MessageId, DialogResult);
			}

			base.Dispose();
		}

		/// <summary>
		/// WaitOne with a zero timeout only polls, so the UI thread never blocks; this runs every
		/// 100 ms.
		/// </summary>
		private void NeedDismissTimer_Tick(object sender, EventArgs e)
		{
			if (m_NeedDismissDialogEvent != null && m_NeedDismissDialogEvent.WaitOne(0, false))
			{
				NeedDismissTimer.Stop();
				Dismiss(DefaultButton.DialogResult);
			}
		}

		/// <summary>
		/// Copies the raw message text as given, not the text as wrapped on screen.
		/// </summary>
		private void buttonCopyMessage_Click(object sender, EventArgs e)
		{
			Clipboard.SetText(m_Message);
		}

		#region Custom Button support

		/// <summary>
		/// Layout accounts for the strip only in UpdateLayout, so buttons added after Load do not
		/// resize the form until that runs again.
		/// </summary>
		public void AddCustomButton(Button custom_button)
		{
			flowLayoutPanel1.Controls.Add(custom_button);
			custom_button.Visible = true;
			flowLayoutPanel1.Visible = true;
		}

		#endregion

		/// <summary>
		/// A non-modal form is not closed by a button's DialogResult, so this handler closes it
		/// with Dismiss; buttons whose DialogResult is None are ignored.
		/// </summary>
		private void dialogButton_Click(object sender, EventArgs e)
		{
			if (sender is Button && !IsModal)
			{
				Button button = sender as Button;

				if (button.DialogResult != DialogResult.None)
				{
					Dismiss(button.DialogResult);
				}
			}
		}
	}
}

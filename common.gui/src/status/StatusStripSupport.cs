/*
 * Keeps a list of status messages and shows the newest one on a single attached
 * ToolStripStatusLabel, colored by severity. AddMessage appends under a lock and refreshes the
 * label. Clicking the label either opens the details of the only message or pops up a menu of all
 * messages. Opening details runs the message's handler, removes the message and refreshes the
 * label, which falls back to an OK text when the list is empty. Label updates are moved to the
 * strip's UI thread when called from elsewhere.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


namespace TorreNia.LanveMex.common.gui.status
{
	public class StatusStripSupport
		: Component, IAdvancedStatusIndicator
	{
		#region Properties
		private ILog log = LogManager.GetLogger( typeof( StatusStripSupport ) );
		/// <summary>
		/// Ordered oldest first, so the last entry is the one on the label; 5 is only a starting
		/// capacity and the list grows as needed.
		/// </summary>
		private List<StatusStripMessage> StatusMessages
			= new List<StatusStripMessage>( 5 );
		private ToolStripStatusLabel m_StatusLabel;
		public ToolStripStatusLabel StatusLabel
		{
			get
			{
				return m_StatusLabel;
			}
			set
			{
				// A second assignment throws, even with the same label, so the click handlers are
				// wired exactly once.
				if ( m_StatusLabel != null )
				{
					throw new NotSupportedException( "Only one attachment is supported for lifetime." );
				}

				m_StatusLabel = value;
				m_StatusLabel.Click += new EventHandler( m_StatusLabel_Click );
				m_StatusLabel.DoubleClick += new EventHandler( m_StatusLabel_Click );
				m_StatusLabel.AutoToolTip = true;
				m_StatusLabel.ToolTipText = resources.ClickToSeeDetailedInformation;
				// Shows at once any messages that were added before a label was attached.
				ShowLastMessage();
				log.Debug( "status label attached to this component" );
			}
		}
		#endregion Properties

		private void m_StatusLabel_Click( object sender, EventArgs e )
		{
			log.Debug( "left click on status label" );
			// Clicks raised by any other label are ignored.
			if ( StatusLabel == sender )
			{
				log.Debug( "left click on status label == correct sender" );
				int count;
				StatusStripMessage single = null;
				// Count and the single message are read together under the lock; zero messages
				// does nothing, one opens its details directly, two or more show the menu.
				lock ( this )
				{
					count = StatusMessages.Count;
					if ( 1 == count )
					{
						single = StatusMessages[0];
					}
				}
				if ( 0 < count )
				{
					if ( 1 < count )
					{
						ShowEventList();
					}
					else
					{
						ProcessMessageDetails( single );
					}
				}
			}
		}
		/// <summary>
		/// Processes message details (may finish a task for administrator).
		/// </summary>
		/// <param name="ssm">Message with details to process.</param>
		private void ProcessMessageDetails( StatusStripMessage ssm )
		{
			// A handler on the message replaces the default message box.
			if ( ssm.EventDetailsHandler != null )
			{
				ssm.EventDetailsHandler( ssm );
			}
			else
			{
				DefaultEventDetailsHandler( ssm );
			}

			// Removal happens after the handler returns, so the label then falls back to the
			// previous message; removing a message no longer in the list does nothing.
			lock ( this )
			{
				StatusMessages.Remove( ssm );
			}

			ShowLastMessage();
		}

		private void ShowEventList()
		{
			ToolStripMenuItem new_stripmenuitem;
			lock ( this )
			{
				// The menu is rebuilt from the current list on every click, and each item's Tag
				// carries its message so item_Click can process it.
				contextMenuEventList.Items.Clear();
				foreach ( StatusStripMessage ssm in StatusMessages )
				{
					new_stripmenuitem = new ToolStripMenuItem();
					new_stripmenuitem.Click += new EventHandler( item_Click );
					new_stripmenuitem.Text = ssm.StatusText;
					new_stripmenuitem.Tag = ssm;
					new_stripmenuitem.Image = this.GetMessageImage( ssm );
					contextMenuEventList.Items.Add( new_stripmenuitem );
				}
			}
			// Shown at the mouse position, outside the lock.
			contextMenuEventList.Show( Cursor.Position );
		}

		private void item_Click( object sender, EventArgs e )
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if ( item != null )
			{
				StatusStripMessage ssm = item.Tag as StatusStripMessage;
				if ( ssm != null )
				{
					ProcessMessageDetails( ssm );
				}
			}
		}

		private void DefaultEventDetailsHandler( StatusStripMessage ssm )
		{
			TorreNia.LanveMex.common.gui.messagebox.MessageBox.Show(
				ssm.DetailText,
				GetMessageIcon( ssm )
			);
		}

		private MessageBoxIcon GetMessageIcon( StatusStripMessage ssm )
		{
			switch ( ssm.State )
			{
				case StatusState.Warning:
					return MessageBoxIcon.Warning;
				case StatusState.Error:
					return MessageBoxIcon.Error;
				case StatusState.OK:
				default:
					// OK and any unlisted state map to the information icon.
					return MessageBoxIcon.Information;
			}
		}

		public void AddMessage( StatusStripMessage message )
		{
			lock ( this )
			{
				StatusMessages.Add( message );
			}
			ShowLastMessage();
		}

		private delegate void ShowLastMessageDelegate();


		#region Debugging Support
		private void ShowLastMessage()
		{
			if ( StatusLabel != null )
			{
				// From another thread, Invoke reruns this method synchronously on the thread that
				// owns the strip; a label with no owner is updated directly.
				if ( StatusLabel.Owner != null && StatusLabel.Owner.InvokeRequired )
				{
					StatusLabel.Owner.Invoke( new ShowLastMessageDelegate( ShowLastMessage ) );
				}
				else
				{
					StatusStripMessage latestEvent = null;
					lock ( this )
					{
						if ( 0 < StatusMessages.Count )
						{
							// The last index is the newest message; with three messages, index 2
							// is shown.
							latestEvent = StatusMessages[StatusMessages.Count - 1];
						}
					}

					if ( latestEvent != null )
					{
						StatusLabel.Text = latestEvent.StatusText;
						StatusLabel.ForeColor = GetMessageColor( latestEvent );
					}
					else
					{
						StatusLabel.Text = resources.OK;
						StatusLabel.ForeColor = SystemColors.ControlText;
					}
				}
			}
		}

		private Color GetMessageColor( StatusStripMessage msg )
		{
			switch ( msg.State )
			{
				case StatusState.Warning:
					return Color.Yellow;
				case StatusState.Error:
					return Color.Red;
				case StatusState.OK:
				default:
					// Mirrors GetMessageIcon: OK and unlisted states are drawn green.
					return Color.Green;
			}
		}

		private Image GetMessageImage( StatusStripMessage ssm )
		{
			return null;
		}
		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		public StatusStripSupport()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public StatusStripSupport( IContainer container )
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add( this );

			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// components owns the context menu, image list and tooltip created in
				// InitializeComponent.
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip contextMenuEventList;
		private System.Windows.Forms.ImageList imageList1;
		private ToolTip toolTip;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuEventList = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.imageList1 = new System.Windows.Forms.ImageList( this.components );
			this.toolTip = new System.Windows.Forms.ToolTip( this.components );
			// 
			// contextMenuEventList
			// 
			this.contextMenuEventList.Name = "contextMenuEventList";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size( 16, 16 );
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
		}
		#endregion

	}
}

/*
 * A WinForms user control for moving through and editing the records of a bound list, using two
 * toolbars of four buttons each and a position label. SetDataBinding or SetBindingManager chooses
 * the BindingManagerBase. Its PositionChanged event, and every action, call UpdateControls, which
 * enables buttons from the current position, the count and the DataView permissions. A button
 * click goes through OnButtonClick to doAction. doAction raises BeforeActionEvent, which can veto
 * the action, runs the action on the binding manager, refreshes the buttons, then raises
 * AfterActionEvent.
 */
namespace TorreNia.LanveMex.database.gui
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	public class DbNavigator : System.Windows.Forms.UserControl
	{
		#region Locals
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Width of one toolbar button, used by ShowEditButtons to size both toolbars.
		/// </summary>
		protected static int m_ButtonWidth = 24;
		protected static int m_Height = 24;

		public ToolBarButton _moveNextButton;
		private ToolBar _leftToolBar;
		private ToolBar _rightToolBar;
		public ToolBarButton _cancelButton;
		public ToolBarButton _moveLastButton;
		private ImageList _navigatorImageList;
		private Label _recordLabel;
		public System.Windows.Forms.ToolBarButton _movePreviousButton;
		public System.Windows.Forms.ToolBarButton _newButton;
		public System.Windows.Forms.ToolBarButton _okButton;
		public System.Windows.Forms.ToolBarButton _deleteButton;
		public System.Windows.Forms.ToolBarButton _moveFirstButton;

		#endregion

		#region Methods and properties for setting the action tool tips and images
		[Category("Behavior"), Description("Indicates whether tool tips will be shown."), DefaultValue(true)]
		public bool ShowToolTips
		{
			// Setting applies to both toolbars, but the getter reads only the left one.
			set { _leftToolBar.ShowToolTips = _rightToolBar.ShowToolTips = value; }
			get { return _leftToolBar.ShowToolTips; }
		}

		[Category("Behavior"), Description("ImageList"), DefaultValue(null)]
		public ImageList ImageList
		{
			set
			{
				_navigatorImageList = value;
				_leftToolBar.Refresh();
			}
			get
			{
			return _navigatorImageList;
			}
		}

		[Category("Behavior"), Description("Indicates whether the New, Delete, OK, and Cancel buttons are visible."), DefaultValue(true)]
		public bool ShowEditButtons
		{
			set
			{
				_newButton.Visible = value;
				_deleteButton.Visible = value;
				_okButton.Visible = value;
				_cancelButton.Visible = value;
				// Set the width of the navigator toolbars.
				int width = (value ? m_ButtonWidth * 4  : m_ButtonWidth * 2);
				// Each toolbar holds two edit and two navigation buttons, so the width is 24 * 4 =
				// 96 with edit buttons shown and 24 * 2 = 48 with them hidden.
				_leftToolBar.Width = _rightToolBar.Width = width;
			}
			get
			{
				// Reports only the New button's visibility, since the setter keeps all four edit
				// buttons in step.
				return _newButton.Visible;
			}
		}


		#endregion

		#region Methods and Properties for DataBinding
		/// <summary>
		/// Together with _dataMember, forms the key into BindingContext when no manager was set
		/// directly.
		/// </summary>
		private object _dataSource;
		private string _dataMember;

		// m_BindManager is used when BindingManagerBase is set directly.
		// If m_BindManager is null, we use standard binding.
		private BindingManagerBase m_BindManager;

		public void SetDataBinding(object dataSource, string dataMember)
		{
			// Detach from the current manager first, so the old one stops calling UpdateControls
			// after the switch.
			BindingManagerBase bindMan = GetBindingManager();
			// Remove the event handler from the previous binding manager
			if (bindMan != null)
				bindMan.PositionChanged -= new EventHandler(OnBindigContextPositionChanged);

			_dataSource = dataSource;
			// A null member is stored as an empty string before it is used as the BindingContext
			// key.
			_dataMember = (dataMember == null ? "" : dataMember);

			// If SetBindingManager was called earlier, this is the same manager as before, so the
			// handler is simply detached and reattached.
			bindMan = GetBindingManager();
			// Add a delegate to handle the PositionChangedEvent
			if (bindMan != null)
				bindMan.PositionChanged += new EventHandler(OnBindigContextPositionChanged);

			UpdateControls();
		}

		//Sets the BindingManagerBase that this control will operate on
		public void SetBindingManager(BindingManagerBase bindManager)
		{
			// A null argument is ignored and leaves the current manager in place.
			if (bindManager != null)
			{
				m_BindManager = bindManager;
				bindManager.PositionChanged += new EventHandler(OnBindigContextPositionChanged);
				UpdateControls();
			}
		}

		/// <summary>
		/// A directly set manager wins; otherwise the manager comes from BindingContext, and the
		/// result is null when there is no data source or context.
		/// </summary>
		public BindingManagerBase GetBindingManager()
		{
			if (m_BindManager != null)
				return m_BindManager;
			if (_dataSource != null && BindingContext != null)
				return BindingContext[_dataSource, _dataMember];
			return null;
		}

		private void OnBindigContextPositionChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}
		#endregion

		#region backbone action processing and delegate declarations
		public enum Action {MoveFirst, MovePrevious, New, Delete, EndCurrentEdit, Cancel, MoveNext, MoveLast};

		public delegate bool BeforeActionDelegate(DbNavigator navigator, Action action);
		public delegate bool AfterActionDelegate(DbNavigator navigator, Action action);

		public event BeforeActionDelegate BeforeActionEvent;
		public event AfterActionDelegate AfterActionEvent;

		/// <summary>
		/// Returns true only when the commit succeeds. On failure it cancels the edit, discards any
		/// error from the cancel, and returns false so that New and most moves leave the record
		/// alone.
		/// </summary>
		private bool EndCurrentEdit(BindingManagerBase bindMan)
		{
			bool bRet = false;
			// Only continue if valid data
			try
			{
				bindMan.EndCurrentEdit();
				bRet = true;
			}
			catch (Exception)
			{
				try
				{
					bindMan.CancelCurrentEdit();
				}
				catch (Exception){}
			}
			return bRet;
		}

		/// <summary>
		/// With bCheckEnabled, the action is refused if any button tagged with it is disabled. A
		/// false result from BeforeActionEvent also stops it. Any exception from the action itself
		/// is swallowed, including the one thrown when there is no binding manager, so the method
		/// still refreshes and returns true.
		/// </summary>
		public bool doAction(Action action, bool bCheckEnabled)
		{
			if (bCheckEnabled)
			{
				// Check both toolbars
				foreach (ToolBarButton button in _rightToolBar.Buttons)
				{
					// Relies on every toolbar button carrying an Action in its Tag, as set by the
					// constructor.
					if ((Action)button.Tag == action)
					{
						if (!button.Enabled)
							return false;
					}
				}
				foreach (ToolBarButton button in _leftToolBar.Buttons)
				{
					if ((Action)button.Tag == action)
					{
						if (!button.Enabled)
							return false;
					}
				}
			}
			bool bOk;
			if (BeforeActionEvent != null)
			{
				bOk = BeforeActionEvent(this,action);
				if (!bOk)
					return false;
			}
			
			BindingManagerBase bindMan = GetBindingManager();

			try 
			{	
				switch(action)
				{
					case Action.Cancel:
						bindMan.CancelCurrentEdit();
						break;
					case Action.Delete:
						// Removes the record at the current position.
						bindMan.RemoveAt(bindMan.Position);
						break;
					case Action.EndCurrentEdit:
						EndCurrentEdit(bindMan);
						break;
					case Action.New:
						// Only continue if valid data
						if (EndCurrentEdit(bindMan))
							bindMan.AddNew();
						break;
					case Action.MoveFirst:
						// Unlike the other moves, this one jumps to the first record even when the
						// commit fails.
						EndCurrentEdit(bindMan);
						bindMan.Position = 0;
						break;
					case Action.MovePrevious:
						// Only continue if valid data
						if (EndCurrentEdit(bindMan)) 
							bindMan.Position -= 1;
						break;
					case Action.MoveNext:
						// Only continue if valid data
						if (EndCurrentEdit(bindMan)) 
							bindMan.Position += 1;
						break;
					case Action.MoveLast:
						// Only continue if valid data
						if (EndCurrentEdit(bindMan)) 
							bindMan.Position = bindMan.Count -1;
						break;
				}
			}
			catch (Exception)
			{
			}
			UpdateControls();
			if (AfterActionEvent != null)
				AfterActionEvent(this,action);
			return true;
		}

		// Trap the ButtonClick event for both ToolBar controls.
		private void OnButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Retrieve the Tag of the button, which is a DbNavigator.Action cast to an object.
			object tag = e.Button.Tag;
			// Passes false, so enablement is not rechecked for clicks.
			if (tag != null)
				doAction((Action)tag, false);
		}

		// Update ButtonEnable property, based on whether action is currently possible.
		// Update label, based on current position of binding manager

		private void UpdateControls()
		{
			BindingManagerBase bindMan = GetBindingManager();
			DataView view = null;
			// Cast to CurrencyManager to make sure the BindingManager is from a DataSource, not a data member
			CurrencyManager curMan = bindMan as CurrencyManager;
			if (curMan != null)
			{
				view = curMan.List as DataView;
			}
			// With no manager or no records, only New can be enabled, following view.AllowNew, or
			// true without a view. The label is cleared.
			if (bindMan == null || bindMan.Count == 0)
			{
				_moveFirstButton.Enabled = _movePreviousButton.Enabled = _moveLastButton.Enabled = 
					_moveNextButton.Enabled = _deleteButton.Enabled = _cancelButton.Enabled = _okButton.Enabled = false;
				if (view != null)
					_newButton.Enabled = view.AllowNew;
				else
					_newButton.Enabled = true;
				_recordLabel.Text = string.Empty;
				return;
			}

			DataRowView rowview = bindMan.Current as DataRowView;
			// While the current row is a new, uncommitted row, New is disabled, so the row has to
			// be committed or cancelled first.
			if (rowview != null)
			{
				// Allow OK for new row
				if (view != null && !view.AllowNew)
					_newButton.Enabled = false;
				else
					_newButton.Enabled = !rowview.IsNew;
				// Allow cancel for new row
				if (view != null && !view.AllowNew && !view.AllowDelete && !view.AllowEdit)
					_cancelButton.Enabled = false;
				else
					_cancelButton.Enabled = _okButton.Enabled = true;
			}
			else
			{
				if (view != null)
					_newButton.Enabled = view.AllowNew;
				else
					_newButton.Enabled = true;
				if (view != null && !view.AllowNew && !view.AllowDelete && !view.AllowEdit)
					_cancelButton.Enabled = false;
				else
					_cancelButton.Enabled = _okButton.Enabled = true;
			}
			if (view != null)
				_deleteButton.Enabled = view.AllowDelete;
			else
				_deleteButton.Enabled = true;

			// For example, Position 0 and Count 3 disable First and Previous, enable Next and
			// Last, and show "1 : 3".
			_moveFirstButton.Enabled = _movePreviousButton.Enabled = 0 < bindMan.Position;
			_moveNextButton.Enabled = _moveLastButton.Enabled = bindMan.Position < (bindMan.Count - 1);
			_recordLabel.Text = string.Format("{0} : {1}", bindMan.Position + 1, bindMan.Count);
		}


		#endregion


		public DbNavigator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// These tags link buttons to actions for OnButtonClick and doAction, and must be set
			// after InitializeComponent creates the buttons.
			_moveFirstButton.Tag = Action.MoveFirst;
			_movePreviousButton.Tag = Action.MovePrevious;
			_newButton.Tag = Action.New;
			_deleteButton.Tag = Action.Delete;
			_okButton.Tag = Action.EndCurrentEdit;
			_cancelButton.Tag = Action.Cancel;
			_moveNextButton.Tag = Action.MoveNext;
			_moveLastButton.Tag = Action.MoveLast;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components, such as the image list, are disposed only on an explicit Dispose
			// call, not during finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DbNavigator));
			this._moveFirstButton = new System.Windows.Forms.ToolBarButton();
			this._deleteButton = new System.Windows.Forms.ToolBarButton();
			this._okButton = new System.Windows.Forms.ToolBarButton();
			this._newButton = new System.Windows.Forms.ToolBarButton();
			this._movePreviousButton = new System.Windows.Forms.ToolBarButton();
			this._recordLabel = new System.Windows.Forms.Label();
			this._navigatorImageList = new System.Windows.Forms.ImageList(this.components);
			this._rightToolBar = new System.Windows.Forms.ToolBar();
			this._cancelButton = new System.Windows.Forms.ToolBarButton();
			this._moveNextButton = new System.Windows.Forms.ToolBarButton();
			this._moveLastButton = new System.Windows.Forms.ToolBarButton();
			this._leftToolBar = new System.Windows.Forms.ToolBar();
			this.SuspendLayout();
			this._moveFirstButton.Enabled = ((bool)(resources.GetObject("_moveFirstButton.Enabled")));
			this._moveFirstButton.ImageIndex = ((int)(resources.GetObject("_moveFirstButton.ImageIndex")));
			this._moveFirstButton.Text = resources.GetString("_moveFirstButton.Text");
			this._moveFirstButton.ToolTipText = resources.GetString("_moveFirstButton.ToolTipText");
			this._moveFirstButton.Visible = ((bool)(resources.GetObject("_moveFirstButton.Visible")));
			this._deleteButton.Enabled = ((bool)(resources.GetObject("_deleteButton.Enabled")));
			this._deleteButton.ImageIndex = ((int)(resources.GetObject("_deleteButton.ImageIndex")));
			this._deleteButton.Text = resources.GetString("_deleteButton.Text");
			this._deleteButton.ToolTipText = resources.GetString("_deleteButton.ToolTipText");
			this._deleteButton.Visible = ((bool)(resources.GetObject("_deleteButton.Visible")));
			this._okButton.Enabled = ((bool)(resources.GetObject("_okButton.Enabled")));
			this._okButton.ImageIndex = ((int)(resources.GetObject("_okButton.ImageIndex")));
			this._okButton.Text = resources.GetString("_okButton.Text");
			this._okButton.ToolTipText = resources.GetString("_okButton.ToolTipText");
			this._okButton.Visible = ((bool)(resources.GetObject("_okButton.Visible")));
			this._newButton.Enabled = ((bool)(resources.GetObject("_newButton.Enabled")));
			this._newButton.ImageIndex = ((int)(resources.GetObject("_newButton.ImageIndex")));
			this._newButton.Text = resources.GetString("_newButton.Text");
			this._newButton.ToolTipText = resources.GetString("_newButton.ToolTipText");
			this._newButton.Visible = ((bool)(resources.GetObject("_newButton.Visible")));
			this._movePreviousButton.Enabled = ((bool)(resources.GetObject("_movePreviousButton.Enabled")));
			this._movePreviousButton.ImageIndex = ((int)(resources.GetObject("_movePreviousButton.ImageIndex")));
			this._movePreviousButton.Text = resources.GetString("_movePreviousButton.Text");
			this._movePreviousButton.ToolTipText = resources.GetString("_movePreviousButton.ToolTipText");
			this._movePreviousButton.Visible = ((bool)(resources.GetObject("_movePreviousButton.Visible")));
			this._recordLabel.AccessibleDescription = resources.GetString("_recordLabel.AccessibleDescription");
			this._recordLabel.AccessibleName = resources.GetString("_recordLabel.AccessibleName");
			this._recordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_recordLabel.Anchor")));
			this._recordLabel.AutoSize = ((bool)(resources.GetObject("_recordLabel.AutoSize")));
			this._recordLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_recordLabel.Dock")));
			this._recordLabel.Enabled = ((bool)(resources.GetObject("_recordLabel.Enabled")));
			this._recordLabel.Font = ((System.Drawing.Font)(resources.GetObject("_recordLabel.Font")));
			this._recordLabel.Image = ((System.Drawing.Image)(resources.GetObject("_recordLabel.Image")));
			this._recordLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_recordLabel.ImageAlign")));
			this._recordLabel.ImageIndex = ((int)(resources.GetObject("_recordLabel.ImageIndex")));
			this._recordLabel.ImageList = this._navigatorImageList;
			this._recordLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_recordLabel.ImeMode")));
			this._recordLabel.Location = ((System.Drawing.Point)(resources.GetObject("_recordLabel.Location")));
			this._recordLabel.Name = "_recordLabel";
			this._recordLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_recordLabel.RightToLeft")));
			this._recordLabel.Size = ((System.Drawing.Size)(resources.GetObject("_recordLabel.Size")));
			this._recordLabel.TabIndex = ((int)(resources.GetObject("_recordLabel.TabIndex")));
			this._recordLabel.Text = resources.GetString("_recordLabel.Text");
			this._recordLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_recordLabel.TextAlign")));
			this._recordLabel.Visible = ((bool)(resources.GetObject("_recordLabel.Visible")));
			this._navigatorImageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("_navigatorImageList.ImageSize")));
			this._navigatorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_navigatorImageList.ImageStream")));
			this._navigatorImageList.TransparentColor = System.Drawing.Color.Transparent;
			this._rightToolBar.AccessibleDescription = resources.GetString("_rightToolBar.AccessibleDescription");
			this._rightToolBar.AccessibleName = resources.GetString("_rightToolBar.AccessibleName");
			this._rightToolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_rightToolBar.Anchor")));
			this._rightToolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("_rightToolBar.Appearance")));
			this._rightToolBar.AutoSize = ((bool)(resources.GetObject("_rightToolBar.AutoSize")));
			this._rightToolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_rightToolBar.BackgroundImage")));
			this._rightToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							 this._okButton,
																							 this._cancelButton,
																							 this._moveNextButton,
																							 this._moveLastButton});
			this._rightToolBar.ButtonSize = ((System.Drawing.Size)(resources.GetObject("_rightToolBar.ButtonSize")));
			this._rightToolBar.Divider = false;
			this._rightToolBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_rightToolBar.Dock")));
			this._rightToolBar.DropDownArrows = ((bool)(resources.GetObject("_rightToolBar.DropDownArrows")));
			this._rightToolBar.Enabled = ((bool)(resources.GetObject("_rightToolBar.Enabled")));
			this._rightToolBar.Font = ((System.Drawing.Font)(resources.GetObject("_rightToolBar.Font")));
			this._rightToolBar.ImageList = this._navigatorImageList;
			this._rightToolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_rightToolBar.ImeMode")));
			this._rightToolBar.Location = ((System.Drawing.Point)(resources.GetObject("_rightToolBar.Location")));
			this._rightToolBar.Name = "_rightToolBar";
			this._rightToolBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_rightToolBar.RightToLeft")));
			this._rightToolBar.ShowToolTips = ((bool)(resources.GetObject("_rightToolBar.ShowToolTips")));
			this._rightToolBar.Size = ((System.Drawing.Size)(resources.GetObject("_rightToolBar.Size")));
			this._rightToolBar.TabIndex = ((int)(resources.GetObject("_rightToolBar.TabIndex")));
			this._rightToolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("_rightToolBar.TextAlign")));
			this._rightToolBar.Visible = ((bool)(resources.GetObject("_rightToolBar.Visible")));
			this._rightToolBar.Wrappable = ((bool)(resources.GetObject("_rightToolBar.Wrappable")));
			this._rightToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnButtonClick);
			this._cancelButton.Enabled = ((bool)(resources.GetObject("_cancelButton.Enabled")));
			this._cancelButton.ImageIndex = ((int)(resources.GetObject("_cancelButton.ImageIndex")));
			this._cancelButton.Text = resources.GetString("_cancelButton.Text");
			this._cancelButton.ToolTipText = resources.GetString("_cancelButton.ToolTipText");
			this._cancelButton.Visible = ((bool)(resources.GetObject("_cancelButton.Visible")));
			this._moveNextButton.Enabled = ((bool)(resources.GetObject("_moveNextButton.Enabled")));
			this._moveNextButton.ImageIndex = ((int)(resources.GetObject("_moveNextButton.ImageIndex")));
			this._moveNextButton.Text = resources.GetString("_moveNextButton.Text");
			this._moveNextButton.ToolTipText = resources.GetString("_moveNextButton.ToolTipText");
			this._moveNextButton.Visible = ((bool)(resources.GetObject("_moveNextButton.Visible")));
			this._moveLastButton.Enabled = ((bool)(resources.GetObject("_moveLastButton.Enabled")));
			this._moveLastButton.ImageIndex = ((int)(resources.GetObject("_moveLastButton.ImageIndex")));
			this._moveLastButton.Text = resources.GetString("_moveLastButton.Text");
			this._moveLastButton.ToolTipText = resources.GetString("_moveLastButton.ToolTipText");
			this._moveLastButton.Visible = ((bool)(resources.GetObject("_moveLastButton.Visible")));
			this._leftToolBar.AccessibleDescription = resources.GetString("_leftToolBar.AccessibleDescription");
			this._leftToolBar.AccessibleName = resources.GetString("_leftToolBar.AccessibleName");
			this._leftToolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_leftToolBar.Anchor")));
			this._leftToolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("_leftToolBar.Appearance")));
			this._leftToolBar.AutoSize = ((bool)(resources.GetObject("_leftToolBar.AutoSize")));
			this._leftToolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_leftToolBar.BackgroundImage")));
			this._leftToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this._moveFirstButton,
																							this._movePreviousButton,
																							this._newButton,
																							this._deleteButton});
			this._leftToolBar.ButtonSize = ((System.Drawing.Size)(resources.GetObject("_leftToolBar.ButtonSize")));
			this._leftToolBar.Divider = false;
			this._leftToolBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_leftToolBar.Dock")));
			this._leftToolBar.DropDownArrows = ((bool)(resources.GetObject("_leftToolBar.DropDownArrows")));
			this._leftToolBar.Enabled = ((bool)(resources.GetObject("_leftToolBar.Enabled")));
			this._leftToolBar.Font = ((System.Drawing.Font)(resources.GetObject("_leftToolBar.Font")));
			this._leftToolBar.ImageList = this._navigatorImageList;
			this._leftToolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_leftToolBar.ImeMode")));
			this._leftToolBar.Location = ((System.Drawing.Point)(resources.GetObject("_leftToolBar.Location")));
			this._leftToolBar.Name = "_leftToolBar";
			this._leftToolBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_leftToolBar.RightToLeft")));
			this._leftToolBar.ShowToolTips = ((bool)(resources.GetObject("_leftToolBar.ShowToolTips")));
			this._leftToolBar.Size = ((System.Drawing.Size)(resources.GetObject("_leftToolBar.Size")));
			this._leftToolBar.TabIndex = ((int)(resources.GetObject("_leftToolBar.TabIndex")));
			this._leftToolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("_leftToolBar.TextAlign")));
			this._leftToolBar.Visible = ((bool)(resources.GetObject("_leftToolBar.Visible")));
			this._leftToolBar.Wrappable = ((bool)(resources.GetObject("_leftToolBar.Wrappable")));
			this._leftToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnButtonClick);
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this._recordLabel);
			this.Controls.Add(this._rightToolBar);
			this.Controls.Add(this._leftToolBar);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DbNavigator";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}

/*
 * Lets the user pick an account from a name-sorted list, but performs no login, creation or
 * deletion itself. Each button, and a double-click on the focused entry, raises an event that
 * passes the form to subscribers. Subscribers read SelectedUser and IsAutoLoginChecked and call
 * CloseWithSuccess to end the dialog with OK. Selection always means the list view's focused item,
 * whose Tag holds the User. On Load the form registers itself as App.MainForm, refreshes the list
 * and preselects the recent user if one was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using TorreNia.LanveMex.shell.personal.users;
using TorreNia.LanveMex.shell.personal.help;
using TorreNia.LanveMex.common.gui.forms;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common;
using System.Drawing.Drawing2D;
using TorreNia.LanveMex.common.gui.utils;
using TorreNia.LanveMex.database;

namespace TorreNia.LanveMex.shell.personal.helpers.database
{
    public partial class LoginForm : BaseAppForm
    {
        /// <summary>
        /// Shared by all four events, so handlers receive the form itself and can query or close
        /// it.
        /// </summary>
        public delegate void LoginFormDelegate(LoginForm sender);

        /// <summary>
        /// Static, so a title set once applies to every LoginForm constructed afterwards. Null
        /// keeps the resource title.
        /// </summary>
        public static string TitleOverride;

        public LoginForm()
        {
            InitializeComponent();
            ShowInTaskbarIfNeeded();
            // Assigned after InitializeComponent because the designer leaves StorageEntry null
            // while turning on automatic load and save.
            persistWindowState.StorageEntry = ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(LoginForm));

            if (TitleOverride != null)
            {
                Text = TitleOverride;
            }
        }

        /// <summary>
        /// Fills the list at once; Load calls UpdateData again.
        /// </summary>
        public LoginForm(TorreNia.LanveMex.shell.personal.users.User[] UserList)
            : this()
        {
            this.UserList = UserList;
            UpdateData();
        }

        /// <summary>
        /// An empty array by default, so UpdateData produces an empty list instead of failing
        /// before any users are supplied.
        /// </summary>
        private TorreNia.LanveMex.shell.personal.users.User[] m_UserList = new TorreNia.LanveMex.shell.personal.users.User[0];
        private string m_Password = string.Empty;//for user

        public bool IsAutoLoginChecked
        {
            get { return checkBox1.Checked; }
            set { checkBox1.Checked = value; }
        }

        private void ShowInTaskbarIfNeeded()
        {
            // Example: at first start there is no main form, so the dialog gets a taskbar button.
            // It gets none while a visible main form exists.
            bool mainAppFormIsVisible = App.MainForm != null && App.MainForm.Visible;
            ShowInTaskbar = !mainAppFormIsVisible;
        }

        public void CloseWithSuccess()
        {
            // Setting DialogResult before Close makes ShowDialog return OK; the quit button yields
            // Cancel through its designer setting.
            DialogResult = DialogResult.OK;
            Close();
        }

        public event LoginFormDelegate ModifyUserEvent;
        void OnModifyUserEvent()
        {
            // With no subscriber the button click has no effect; the same holds for the other
            // three raise methods.
            if (ModifyUserEvent != null)
                ModifyUserEvent(this);
        }

        public event LoginFormDelegate LoginEvent;
        void OnLoginEvent()
        {
            if (LoginEvent != null)
                LoginEvent(this);
        }

        public event LoginFormDelegate CreateNewUserEvent;
        void OnCreateNewUserEvent()
        {
            if (CreateNewUserEvent != null)
                CreateNewUserEvent(this);
        }

        public event LoginFormDelegate DeleteUserEvent;
        void OnDeleteUserEvent()
        {
            if (DeleteUserEvent != null)
                DeleteUserEvent(this);
        }

        /// <summary>
        /// Reads the focused item rather than SelectedItems, exactly like SelectedUser.
        /// </summary>
        public User GetSelectedUser()
        {
            if (listViewPatients.FocusedItem != null)
            {
                return (User)listViewPatients.FocusedItem.Tag;
            }
            else
            {
                return null;
            }
        }

        public TorreNia.LanveMex.shell.personal.users.User[] UserList
        {
            get { return m_UserList; }
            // Does not refresh the list; call UpdateData after assigning.
            set { m_UserList = value; }
        }

        public TorreNia.LanveMex.shell.personal.users.User RecentUser
        {
            // Write-only; read only by LoginForm_Load to pick the initial selection.
            set { m_RecentUser = value; }
        }

        class UserWrapper {
            public User m_User;

            public UserWrapper(User user) {
                m_User = user;
            }

            public override string ToString() {
                return m_User.Name;
            }
        }

        static int CompareAccending(User user1, User user2) {
            // Uses string.CompareTo, which compares by the current culture rather than ordinally.
            return user1.Name.CompareTo(user2.Name);
        }

        public void UpdateData() {

            // Captured before Clear, which drops the focused item. The rebuilt items carry the
            // same User instances, so SelectUser can find it again by reference.
            User u = SelectedUser;
            listViewPatients.Items.Clear();

            // Sorting a copy leaves the caller's array order untouched.
            List<User> userList = new List<User>(m_UserList);
            userList.Sort(CompareAccending);
            foreach(User user in userList) {
                ListViewItem newUserItem = new ListViewItem();
                newUserItem.Text = user.Name;
                newUserItem.Tag = user;
                listViewPatients.Items.Add(newUserItem);
            }

            // If the previous user is gone or none was focused, SelectUser returns false, and the
            // first sorted entry is selected and focused instead.
            if(!SelectUser(u)) {
                if(listViewPatients.Items.Count != 0) {
                    listViewPatients.Items[0].Selected = true;
                    listViewPatients.Items[0].Focused = true;
                    listViewPatients.Focus();
                }
            }
        }

        public bool SelectUser(User aUser) {
            Focus();

            bool userFound = false;
            foreach(ListViewItem item in listViewPatients.Items) {
                // Tag is typed object, so this is a reference comparison. Every non-matching item
                // is explicitly unfocused and deselected.
                if(item.Tag == aUser) {
                    item.EnsureVisible();
                    item.Focused = true;
                    item.Selected = true;
                    userFound = true;
                } else {
                    item.Focused = false;
                    item.Selected = false;
                }
            }
            return userFound;
        }

        #region old stuff
        public LoginForm(TorreNia.LanveMex.database.DbManager DbManager)
            : this()
        {
            ;
        }

        public TorreNia.LanveMex.shell.personal.users.User SelectedUser
        {
            get
            {
                if (listViewPatients.FocusedItem != null)
                {
                    return (TorreNia.LanveMex.shell.personal.users.User)listViewPatients.FocusedItem.Tag;
                }
                else
                {
                    return null;
                }
            }
        }

        public string Password
        {
            get { return m_Password; }
        }

        #endregion

        #region Action Handlers

        private void buttonEnter_Click(object sender, EventArgs e)
        {
            OnLoginEvent();
        }

        private void buttonAddUser_Click(object sender, EventArgs e)
        {
            OnCreateNewUserEvent();
        }

        private void buttonDeleteUser_Click(object sender, EventArgs e)
        {
            OnDeleteUserEvent();
        }

        private void buttonModifyUser_Click(object sender, EventArgs e)
        {
            OnModifyUserEvent();
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            // Later LoginForm constructions see this form through App.MainForm when deciding
            // taskbar visibility.
            App.MainForm = this;
            toolTip1.SetToolTip(checkBox1, strings.AutoLoginCheckBoxTooltip);
            // Runs again here because UserList may have been assigned after the constructor.
            UpdateData();
            if (m_RecentUser != null) {
                // If the recent user is not in the list, SelectUser clears every selection and its
                // false result is ignored.
                SelectUser(m_RecentUser);
            } else {
                if(listViewPatients.Items.Count != 0) {
                    // Only focuses, unlike the UpdateData fallback, which also selects.
                    listViewPatients.Items[0].Focused = true;
                }
            }
        }
        #endregion

        User m_RecentUser;
        private void listViewPatients_MouseDoubleClick(object sender, MouseEventArgs e) {
            if(SelectedUser == null)
                return;
            ListViewItem selectHit = listViewPatients.GetItemAt(e.X, e.Y);
            User clickedUser = (User)(selectHit.Tag);
            // Logs in only when the double-clicked item is the focused user.
            if(clickedUser == SelectedUser) {
                OnLoginEvent();
            }
        }

        /// <summary>
        /// F1 and the title-bar help button open the same topic through ShowContextHelp.
        /// </summary>
        private void LoginForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            ShowContextHelp();
        }

        private void LoginForm_HelpButtonClicked(object sender, CancelEventArgs e) {
            ShowContextHelp();
        }

        private void ShowContextHelp() {
            help.HelpManager.ShowHelpTopicById(this, "03010100");
        }
    }
}

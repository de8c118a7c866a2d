/*
 * Manages one VistaDB database file per user for the personal shell. It logs in either
 * automatically or through a login form, creates a new user with its own GUID-named database on a
 * background thread, deletes users, and edits user details, including changing the database
 * password. The user list is loaded in the constructor and written back through SaveUserList after
 * each add, remove or rename. Every open goes through GetLoginDbManager, which also handles
 * database version mismatches. OpenDatabase then swaps the new manager into the inherited
 * current-manager fields between OnDatabaseClosing and OnDatabaseOpened. A user's database is
 * first tried with an empty password, and the user is prompted only after an
 * IncorrectDbmsPasswordException.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;
using log4net;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.gui;
using TorreNia.LanveMex.common.gui.forms;
using utils = TorreNia.LanveMex.common.utils;
using messagebox = TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.config;

using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.gui;
using TorreNia.LanveMex.database.gui.home;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.connections.vistadb;
using db_utils = TorreNia.LanveMex.database.utils;
using dict_file_info = TorreNia.LanveMex.database.dictionary_file_table_record;

using TorreNia.LanveMex.shell.physio.common.workspace;
using TorreNia.LanveMex.shell.physio.common.settings;
using TorreNia.LanveMex.shell.physio.common;
using TorreNia.LanveMex.shell.patient.common.settings;
using TorreNia.LanveMex.shell.patient.common.gui;

using LanveMex.Security.Core;
using TorreNia.LanveMex.security;
using TorreNia.LanveMex.security.db;
using TorreNia.LanveMex.security.forms;
using TorreNia.LanveMex.security.gui;
using TorreNia.LanveMex.security.gui.personal;
using TorreNia.LanveMex.security.gui.common;

using TorreNia.LanveMex.methods.core.settings.collection;
using TorreNia.LanveMex.methods.physio.cardio;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;
using TorreNia.LanveMex.methods.physio.cardio.utils;
using TorreNia.LanveMex.methods.physio.cardio.settings;

using pds_import_forms = TorreNia.LanveMex.pds.common.pds_import.gui.forms;


using TorreNia.LanveMex.shell.personal.users;



namespace TorreNia.LanveMex.shell.personal.helpers.database
{
	using User = TorreNia.LanveMex.shell.personal.users.User;

	/// <summary>
	/// Extends the shared workspace DatabaseHelper; each login replaces that base class's
	/// m_CurrentDbManager and m_CurrentSecurityAccountManager.
	/// </summary>
	public class DatabaseHelper : TorreNia.LanveMex.shell.physio.common.workspace.DatabaseHelper
	{
		#region static private

		static private log4net.ILog m_Log = log4net.LogManager.GetLogger(typeof(DatabaseHelper));

		/// <summary>
		/// Appended to each user's DatabaseFileName in GetFullDatabaseFileName, so a file name "d1"
		/// becomes "d1.vdb3" inside the databases folder.
		/// </summary>
		static private readonly string default_extension = ".vdb3";

		/// <summary>
		/// These keys name system settings stored inside the user's database itself;
		/// LoadRecentlyUsedCredentials and SaveRecentlyUsedCredentials read and write them through
		/// the data interface.
		/// </summary>
		static private readonly string LastLoginNameDbPropertiesKeyName = "TorreNia.LanveMex.shell.physio.common.workspace.DatabaseHelper.LastLoginName";
		static private readonly string LastPasswordDbPropertiesKeyName = "TorreNia.LanveMex.shell.physio.common.workspace.DatabaseHelper.LastPassword";
		static private readonly string SaveLastPasswordDbPropertiesKeyName = "TorreNia.LanveMex.shell.physio.common.workspace.DatabaseHelper.SaveLastPassword";

		#endregion

		#region member variables

		/// <summary>
		/// Set by each successful OpenDatabase or restored in the constructor. It preselects the
		/// user on the login form, and SaveUserList persists its UserId as "RecentUser".
		/// </summary>
		private User m_RecentUser;
		/// <summary>
		/// Set by OpenDatabase and cleared by Logout; EditCurrentUserDetails and
		/// GetAssociatedPatientFromDb depend on it being set.
		/// </summary>
		private User m_CurrentUser;
		private Form m_CurrentParentForm;
		/// <summary>
		/// One-shot flag: SelectAndOpenDatabase reads it and resets it, so it suppresses auto-login
		/// for exactly one call.
		/// </summary>
		private bool m_bAutoLoginDisabledForNextLogin;
		/// <summary>
		/// In-memory copy of all users; the constructor replaces it with what UserHelper loads, and
		/// any change must be followed by SaveUserList to be persisted.
		/// </summary>
		private List<User> m_UserList = new System.Collections.Generic.List<User>(10);

		#endregion

		#region class db_creation_result

		/// <summary>
		/// Carries the outcome of the background creation routine back to the UI thread: the
		/// success flag, the caught exception on failure, and the new user to select and log in.
		/// </summary>
		class db_creation_result
		{
			public bool bSuccess;
			public Exception Exception;
			public User NewUser;
		}

		#endregion

		#region ctor, dispose

		/// <summary>
		/// Picks the recent user by comparing the stored "RecentUser" value with each user's
		/// DatabaseFileName. If several users match, the last one wins; if none match, m_RecentUser
		/// stays null.
		/// </summary>
		public DatabaseHelper()
		{
			UserHelper user_helper = new UserHelper();
			m_UserList = user_helper.LoadUserList();

			TorreNia.LanveMex.common.config.INode node = ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(DatabaseHelper));
			string recent_user_id = node.GetValue("RecentUser", string.Empty);
			foreach (User user in m_UserList)
			{
				if (user.DatabaseFileName == recent_user_id)
				{
					m_RecentUser = user;
				}
			}
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		#endregion

		#region support functions

		/// <summary>
		/// Persists the list through UserHelper, then stores the recent user's UserId under
		/// "RecentUser", or an empty string when there is no recent user.
		/// </summary>
		void SaveUserList()
		{
			UserHelper user_helper = new UserHelper();
			user_helper.SaveUserList(m_UserList);

			TorreNia.LanveMex.common.config.INode node = ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(DatabaseHelper));
			if (m_RecentUser != null)
			{
				node.SetValue("RecentUser", m_RecentUser.UserId);
			}
			else
			{
				node.SetValue("RecentUser", string.Empty);
			}
		}

		/// <summary>
		/// Linear search on UserId that returns the first match, or null when the id is unknown,
		/// for example after the user was deleted.
		/// </summary>
		User GetUser(string id)
		{
			foreach (User user in m_UserList)
			{
				if (user.UserId == id)
				{
					return user;
				}
			}
			return null;
		}

		#endregion

		#region public interface

		public string LastOpenedDbDescription
		{
			get
			{
				return string.Empty;
			}
		}

		public User CurrentUser
		{
			get
			{
				return m_CurrentUser;
			}
		}

		public Form CurrentParentForm
		{
			get
			{
				return m_CurrentParentForm;
			}
			set
			{
				m_CurrentParentForm = value;
			}
		}

		#region accessing the db

		/// <summary>
		/// Reads the patient linked to CurrentUser through the current database manager, so a
		/// database must already be open.
		/// </summary>
		public Patient GetAssociatedPatientFromDb()
		{
			UserHelper helper = new UserHelper();
			Patient patient = helper.GetAssociatedPatient(CurrentUser, CurrentDbManager);
			return patient;
		}

		#endregion

		public void DisableAutoLoginForNextLogin()
		{
			m_bAutoLoginDisabledForNextLogin = true;
		}

		/// <summary>
		/// Returns true once a user is logged in. Auto-login runs only when it is enabled in the
		/// settings, not suppressed by the one-shot flag, and the stored user id still exists. It
		/// passes bAutoLogin, which is true on that path, so a password prompt shows in the
		/// taskbar. If auto-login is cancelled it falls through to the login form; exceptions from
		/// opening propagate to the caller.
		/// </summary>
		public bool SelectAndOpenDatabase()
		{
			// The flag is copied and cleared before any work, so it affects only this call even if
			// the open throws.
			bool bForbidAutoLogin = m_bAutoLoginDisabledForNextLogin;
			m_bAutoLoginDisabledForNextLogin = false;

			string user_id = string.Empty;
			bool bAutoLogin = false;
			AutoLoginSettings.Load(ref bAutoLogin, ref user_id);

			if (bAutoLogin && !bForbidAutoLogin)
			{
				User auto_user = GetUser(user_id);
				if (auto_user != null)
				{
					if (this.GetPasswordAndOpenDatabase(App.MainForm, auto_user, bAutoLogin))
					{
						return true;
					}
				}
			}


			bool bResult = UseLoginFormToLogin(bAutoLogin);
			return bResult;
		}

		/// <summary>
		/// Shows the login form modally. Login, creation and deletion all run inside the event
		/// handlers while the dialog is open. Only DialogResult.Cancel yields false; any other
		/// result is reported as a successful login.
		/// </summary>
		bool UseLoginFormToLogin(bool bAutoLoginEnabled)
		{
			LoginForm login_form = new LoginForm();

			login_form.RecentUser = m_RecentUser;
			login_form.IsAutoLoginChecked = bAutoLoginEnabled;

			login_form.LoginEvent += new TorreNia.LanveMex.shell.personal.helpers.database.LoginForm.LoginFormDelegate(login_form_LoginEvent);
			login_form.CreateNewUserEvent += new TorreNia.LanveMex.shell.personal.helpers.database.LoginForm.LoginFormDelegate(login_form_CreateNewUserEvent);
			login_form.DeleteUserEvent += new TorreNia.LanveMex.shell.personal.helpers.database.LoginForm.LoginFormDelegate(login_form_DeleteUserEvent);

			login_form.UserList = m_UserList.ToArray();

			if (DialogResult.Cancel == login_form.ShowDialog())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Verifies a user's password by opening a temporary manager. The first pass uses Password.
		/// If that is wrong, the user is prompted once; a second wrong password shows an error and
		/// returns false, and cancelling the prompt returns false too. Example: "" fails, the
		/// prompt gives "x", "x" opens, so User.Password becomes "x" and the method returns true.
		/// On success the caller owns Manager and must dispose it; exceptions other than a wrong
		/// password propagate.
		/// </summary>
		private bool OpenTempDatabaseWithPassword(Form ParentForm, User User, string Password, out DbManager Manager, bool bShowPasswordFormInTaskbar)
		{
			// Also records the parent form for later dialogs such as EditCurrentUserDetails.
			CurrentParentForm = ParentForm;

			string password = Password;
			Manager = null;
			bool bFirstTry = true;
			bool bResult = false;
			while (true)
			{
				if (!bFirstTry)
				{
					if (!GetPassword(ParentForm, User.Name, ref password, bShowPasswordFormInTaskbar))
					{
						return false;
					}
				}
				try
				{
					Manager = GetLoginDbManager(GetFullDatabaseFileName(User), password);
					User.Password = password;
					bResult = true;
					break;
				}
				catch (IncorrectDbmsPasswordException)
				{
					if (!bFirstTry)
					{
						messagebox.MessageBox.Show(
							string.Format(strings.invalid_password_for_user, User.Name),
							MessageBoxIcon.Hand);

						password = string.Empty;
						bResult = false;
						break;
					}
					else
					{
						bFirstTry = false;
						continue;
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// On OK the entered text replaces the ref password; on any other result it is left
		/// unchanged. The taskbar and icon settings follow the same flag, and the parent is
		/// repainted after the dialog closes.
		/// </summary>
		private bool GetPassword(Form parent_form, string username, ref string password, bool bShowInTaskBar)
		{
			PasswordForm password_form = new PasswordForm();
			password_form.UserName = username;
			password_form.ShowInTaskbar = bShowInTaskBar;
			password_form.ShowIcon = bShowInTaskBar;

			bool bResult = false;
			if (DialogResult.OK == password_form.ShowDialog(parent_form))
			{
				bResult = true;
				password = password_form.Password;
			}

			password_form.Dispose();

			if (parent_form != null)
			{
				parent_form.Update();
			}

			return bResult;
		}

		/// <summary>
		/// Deletion first proves the password by opening the database temporarily; that manager is
		/// disposed before the file is deleted at the end. The confirmation defaults to No. The
		/// user is removed from the list, the list is saved and the form refreshed before
		/// DeleteDatabase removes the file.
		/// </summary>
		private void login_form_DeleteUserEvent(LoginForm sender)
		{
			User user = sender.SelectedUser;
			string password = string.Empty;

			DbManager manager = null;

			if (user == null)
			{
				return;
			}

			if (!this.OpenTempDatabaseWithPassword(sender, user, string.Empty, out manager, false))
			{
				return;
			}
			manager.Dispose();

			if (DialogResult.No == messagebox.XMessageBox.ShowDialog(
				string.Format(strings.ConfirmUserDeletionTemplate, user.Name),
				MessageBoxButtons.YesNo,
				MessageBoxDefaultButton.Button2,
				MessageBoxIcon.Exclamation))
			{
				return;
			}
			m_UserList.Remove(user);

			SaveUserList();
			sender.UserList = m_UserList.ToArray();
			sender.UpdateData();

			DeleteDatabase(user);
		}

		/// <summary>
		/// Handles new-user creation. Validation runs through CheckDataEvent while the form is
		/// open. After OK, the database is created by CreateDatabaseInBackgroundRoutine through
		/// delegate BeginInvoke while a WaitForm is shown. On success the login form's list is
		/// refreshed, the new user is selected, and an immediate login is offered.
		/// </summary>
		private void login_form_CreateNewUserEvent(LoginForm sender)
		{
			NewUserDetailsForm form = new NewUserDetailsForm();

			form.ShowPasswordFields = true;

			form.CheckDataEvent += new UserDetailForm.CheckDataDelegate(user_detail_form_CheckPatientDataHandler);

			DialogResult form_result = form.ShowDialog(sender);
			sender.Update();

			if (form_result == DialogResult.OK)
			{
				User user = new User();
				Patient patient = new Patient();
				TorreNia.LanveMex.methods.physio.cardio.settings.TestSettings testSettings = this.CreateHrvTestSettings();
				TorreNia.LanveMex.methods.physio.cardio.settings.ProcessingSettings procSettings = this.CreateHrvProcessingSettings();

				form.GetPersonalInformationAndSettings(new UserDetailForm.UserPersonalInformationAndSettings(user, patient, testSettings, procSettings));


				db_creation_result result = null;
				CreateDatabaseInBackgroundDelegate create_db_delegate = new CreateDatabaseInBackgroundDelegate(CreateDatabaseInBackgroundRoutine);

				IAsyncResult async_result;

				using (WaitForm dlg = new WaitForm(sender, strings.DatabaseCreationInProgressPleaseWait))
				{
					// BeginInvoke runs the routine on a thread-pool thread; Waiter waits for
					// completion, and EndInvoke returns the result. The routine catches all
					// exceptions into the result.
					async_result = create_db_delegate.BeginInvoke(form, sender, null, null);
					Waiter.WaitAsyncCompletionAndDoEvents(async_result);
					result = create_db_delegate.EndInvoke(async_result);
				}

				if (result != null && result.bSuccess)
				{
					sender.UserList = m_UserList.ToArray();
					sender.UpdateData();
					sender.SelectUser(result.NewUser);

					DialogResult dresult = messagebox.MessageBox.Show(sender,
						strings.DbCreatedSuccessfully_ClickOkToStartRecording,
						MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1,
						MessageBoxIcon.Asterisk);
					if (DialogResult.OK == dresult)
					{
						this.LoginNewUser(sender, result);
					}
				}
				else
				{
					string text = string.Format(
						"{0}{1}{2}",
						strings.DbCouldNotBeCreated,
						Environment.NewLine,
						result.Exception.Message);
					messagebox.MessageBox.Show(sender, text, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Opens the new database with the password captured in NewUser and closes the login form.
		/// A wrong password shows a message; any other exception is only logged, which leaves the
		/// login form open.
		/// </summary>
		void LoginNewUser(LoginForm sender, db_creation_result creation_result)
		{
			try
			{
				m_Log.Info(strings.logging_new_user_in_to_database);
				this.OpenDatabase(creation_result.NewUser, creation_result.NewUser.Password);

				ContinueLoginProcess(sender);
				m_Log.Info(strings.successfully_logged_in_to_database);
			}
			catch (IncorrectDbmsPasswordException)
			{
				messagebox.MessageBox.Show(sender, strings.new_user_login_failed, MessageBoxIcon.Hand);
			}
			catch (System.Exception exc)
			{
				m_Log.Error(exc);
			}
		}

		/// <summary>
		/// Creates a fresh method through StaticMethodFactory and takes its processing settings.
		/// The as-cast gives null if the pack holds a different type.
		/// </summary>
		private TorreNia.LanveMex.methods.physio.cardio.settings.ProcessingSettings CreateHrvProcessingSettings()
		{
			TorreNia.LanveMex.methods.core.IMethod method = StaticMethodFactory.CreateMethod();
			TorreNia.LanveMex.methods.core.settings.ISettingsPack pack = method.GetMethodSettings();
			TorreNia.LanveMex.methods.physio.cardio.settings.ProcessingSettings procSettings = pack[TorreNia.LanveMex.methods.core.settings.Category.ProcessingSettings] as ProcessingSettings;
			return procSettings;
		}

		/// <summary>
		/// Same as CreateHrvProcessingSettings, but for the test-settings category of a freshly
		/// created method.
		/// </summary>
		private TorreNia.LanveMex.methods.physio.cardio.settings.TestSettings CreateHrvTestSettings()
		{
			TorreNia.LanveMex.methods.core.IMethod method = StaticMethodFactory.CreateMethod();
			TorreNia.LanveMex.methods.core.settings.ISettingsPack pack = method.GetMethodSettings();
			TorreNia.LanveMex.methods.physio.cardio.settings.TestSettings testSettings = pack[TorreNia.LanveMex.methods.core.settings.Category.TestSettings] as TestSettings;
			return testSettings;
		}

		/// <summary>
		/// Runs on the background thread, so the user-selected culture is set first. It gives the
		/// user a new GUID as DatabaseFileName and overlays the default settings with any stored
		/// for that name. It then applies the form's values, saves the settings, creates the
		/// database containing the patient, records the patient id, appends the user and saves the
		/// list. Any exception is stored in the result instead of being thrown.
		/// </summary>
		private db_creation_result CreateDatabaseInBackgroundRoutine(UserDetailForm user_detail_form, LoginForm sender)
		{
			ConfigManager.SetUserSelectedCultureForCurrentThread();

			db_creation_result result = new db_creation_result();
			try
			{
				User user = new User();
				result.NewUser = user;

				// Для нового польз зователя создаем новый файл базы данных
				user.DatabaseFileName = Guid.NewGuid().ToString();

				Patient patient = new Patient();

				TorreNia.LanveMex.methods.physio.cardio.settings.TestSettings testSettings = CreateHrvTestSettings();
				TorreNia.LanveMex.methods.physio.cardio.settings.ProcessingSettings procSettings = CreateHrvProcessingSettings();
				LoadUserMethodSettings(user, ref testSettings, ref procSettings);

				user_detail_form.GetPersonalInformationAndSettings(new UserDetailForm.UserPersonalInformationAndSettings(user, patient, testSettings, procSettings));

				SaveUserMethodSettings(user, testSettings, procSettings);


				CreateDatabase(user, patient);
				// patient.dbID is read only after CreateDatabase has passed the patient to
				// AddPatient in the new database.
				user.AssociatedPatientId = patient.dbID;
				m_UserList.Add(user);

				SaveUserList();
				SaveUserMethodSettings(user, testSettings, procSettings);

				result.bSuccess = true;
			}
			catch (Exception exc)
			{
				result.bSuccess = false;
				result.Exception = exc;
			}
			return result;
		}

		private delegate db_creation_result CreateDatabaseInBackgroundDelegate(UserDetailForm user_detail_form, LoginForm sender);

		/// <summary>
		/// Puts both settings objects into a freshly created method pack, whose other categories
		/// keep their defaults, and saves it through a per-user UserMethodSettingsManager.
		/// </summary>
		void SaveUserMethodSettings(User user, TestSettings testSettings, TorreNia.LanveMex.methods.physio.cardio.settings.ProcessingSettings procSettings)
		{
			TorreNia.LanveMex.methods.core.settings.ISettingsPack method_pack =
				TorreNia.LanveMex.methods.physio.cardio.methodfactory.StaticMethodFactory.CreateMethod().GetMethodSettings();
			method_pack[TorreNia.LanveMex.methods.core.settings.Category.TestSettings] = testSettings;
			method_pack[TorreNia.LanveMex.methods.core.settings.Category.ProcessingSettings] = procSettings;

			UserMethodSettingsManager settings_manager = new UserMethodSettingsManager(user);
			settings_manager.SaveSettings(method_pack);
		}

		/// <summary>
		/// Loads the stored pack for the user and replaces both ref arguments with the pack's
		/// objects, so the values passed in only matter as the starting types. The casts throw
		/// InvalidCastException if the pack holds other types.
		/// </summary>
		void LoadUserMethodSettings(User user, ref TestSettings testSettings, ref TorreNia.LanveMex.methods.physio.cardio.settings.ProcessingSettings procSettings)
		{
			TorreNia.LanveMex.methods.core.settings.ISettingsPack method_pack =
				TorreNia.LanveMex.methods.physio.cardio.methodfactory.StaticMethodFactory.CreateMethod().GetMethodSettings();

			UserMethodSettingsManager settings_manager = new UserMethodSettingsManager(user);
			settings_manager.LoadSettings(method_pack);

			testSettings = (TestSettings)method_pack[TorreNia.LanveMex.methods.core.settings.Category.TestSettings];
			procSettings = (TorreNia.LanveMex.methods.physio.cardio.settings.ProcessingSettings)method_pack[TorreNia.LanveMex.methods.core.settings.Category.ProcessingSettings];
		}

		/// <summary>
		/// Builds &lt;product settings folder&gt;/databases/&lt;DatabaseFileName&gt;.vdb3. On every
		/// call it creates the folder and adds full-control permissions for Everyone, including
		/// calls from DeleteDatabase.
		/// </summary>
		private static string GetFullDatabaseFileName(User user)
		{
			string base_folder = Path.Combine(TorreNia.LanveMex.common.config.ConfigManager.GetBaseSettingsFolderForCurrentProduct(), "databases");
			Directory.CreateDirectory(base_folder);
			TorreNia.LanveMex.common.utils.FileHelpers.AddFullControlPermissionsForEveryone(base_folder);

			string database_filename = Path.Combine(base_folder, user.DatabaseFileName + DatabaseHelper.default_extension);
			return database_filename;
		}

		/// <summary>
		/// File.Delete does not throw when the file is already missing.
		/// </summary>
		public static void DeleteDatabase(User user)
		{
			string database_filename = GetFullDatabaseFileName(user);
			System.IO.File.Delete(database_filename);
		}

		/// <summary>
		/// Creates a new database
		/// </summary>
		internal static void CreateDatabase(User user, Patient patient)
		{
			// Creates the database without filling its dictionaries.
			CreateDatabase(user, patient, false);
		}

		/// <summary>
		/// Creates a new database
		/// </summary>
		public static void CreateDatabase(User user, Patient patient, bool bFillDatabaseDictionaries)
		{
			// Works in two phases under a wait cursor. First it creates the file with the user's
			// password as the file password, an empty admin password and security off, then
			// disposes that manager. Then it reopens the file with the same parameters and the
			// machine id to add the patient. It is also called from the background creation
			// thread.
			using (WaitCursor wait = new WaitCursor())
			{
				string database_filename = GetFullDatabaseFileName(user);

				DbManager manager = new DbManager(GetTypeOfUsedFormManager());
				VistaDbCreationParameters creation_parameters = new VistaDbCreationParameters();
				creation_parameters.DatabaseFileName = database_filename;
				creation_parameters.FileDbmsPasswordOverride = user.Password;
				creation_parameters.AdminPassword = string.Empty;
				creation_parameters.UseSecurity = false;
				creation_parameters.FillDataBaseDictionaries = bFillDatabaseDictionaries;
				creation_parameters.AddReadWritePermissionsForEveryone = true;

				manager.CreateDatabase(DatabaseFormat.FormatVistaDB, creation_parameters);
				manager.Dispose();

				DbManager open_manager = new DbManager(GetTypeOfUsedFormManager());
				open_manager.OpenDatabase(DatabaseFormat.FormatVistaDB, creation_parameters, TorreNia.LanveMex.common.config.ConfigManager.GetMachineID());
				open_manager.GetDataInterface().AddPatient(patient);
				open_manager.Dispose();
			}
		}

		/// <summary>
		/// The form-manager type passed to every DbManager this class creates.
		/// </summary>
		static Type GetTypeOfUsedFormManager()
		{
			return typeof(DbFormManagerHome);
		}

		/// <summary>
		/// Compares names with string ==, which is exact and case-sensitive; users whose names are
		/// in NamesToSkip are ignored.
		/// </summary>
		bool DoesUsernameAlreadyExist(List<User> UserList, string Name, List<string> NamesToSkip)
		{

			foreach (User user in UserList)
			{
				if (NamesToSkip.Contains(user.Name))
				{
					continue;
				}
				if (user.Name == Name)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Validates the data of both the new-user and edit forms. Checks run in order: name
		/// present, name unique, gender known, age, passwords matching, empty password confirmed.
		/// The first failure shows a message, focuses its field and throws InvalidUserDataException
		/// to reject the data, so later checks do not run.
		/// </summary>
		private void user_detail_form_CheckPatientDataHandler(UserDetailForm sender)
		{
			Patient patient = new Patient();
			User user = new User();
			sender.GetPersonalInformationAndSettings(new UserDetailForm.UserPersonalInformationAndSettings(user, patient, null, null));

			if (patient.Name == string.Empty)
			{
				messagebox.MessageBox.Show(sender, strings.UserNameNotSpecified, MessageBoxIcon.Hand);
				sender.UserNameControl.Focus();
				throw new UserDetailForm.InvalidUserDataException();
			}

			// In the edit dialog the current user's own name is skipped, so keeping the name
			// unchanged does not count as a duplicate.
			List<string> names_to_skip = new List<string>(1);
			if (sender is EditUserDetailsForm)
			{
				names_to_skip.Add(this.CurrentUser.Name);
			}

			if (this.DoesUsernameAlreadyExist(m_UserList, patient.Name, names_to_skip))
			{
				messagebox.MessageBox.Show(sender, strings.UserNameAlreadyExists, MessageBoxIcon.Hand);
				sender.UserNameControl.Focus();
				throw new UserDetailForm.InvalidUserDataException();
			}

			if (patient.Gender == Patient.PatientGender.Unknown)
			{
				messagebox.MessageBox.Show(sender, strings.GenderNotSpecified, MessageBoxIcon.Hand);
				sender.UserGenderControl.Focus();
				throw new UserDetailForm.InvalidUserDataException();
			}

			// Being below the minimum age only warns; answering Yes accepts the data.
			if (patient.Age < TorreNia.LanveMex.methods.physio.cardio.GlobalMethodLimits.MinPatientAgeInFullYears)
			{
				if (DialogResult.Yes != messagebox.XMessageBox.ShowDialog(string.Format(strings.PatientIsTooYoungConclusionsMayBeIncorrect, TorreNia.LanveMex.methods.physio.cardio.GlobalMethodLimits.MinPatientAgeInFullYears),
					MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, MessageBoxIcon.Question))
				{
					sender.UserBirthDateControl.Focus();
					throw new UserDetailForm.InvalidUserDataException();
				}
			}

			if (sender.Password1 != sender.Password2)
			{
				messagebox.MessageBox.Show(sender, strings.DbPasswordsDoNotMatch, MessageBoxIcon.Hand);
				sender.UserPasswordControl.Focus();
				throw new UserDetailForm.InvalidUserDataException();
			}

			bool bIsEditDialog = sender is EditUserDetailsForm;
			bool bIsNewUserDialog = sender is NewUserDetailsForm;

			// Confirmation for an empty password is asked only in the new-user dialog with
			// password fields shown, or in the edit dialog when the password was changed.
			// Otherwise an empty password passes silently.
			bool bCanPasswordBeEmpty =
				(bIsNewUserDialog && sender.ShowPasswordFields) ||
				(bIsEditDialog && ((EditUserDetailsForm)sender).IsPasswordModified());

			if (sender.Password1 == string.Empty)
			{
				if (bCanPasswordBeEmpty)
				{
					if (DialogResult.No == TorreNia.LanveMex.common.gui.messagebox.XMessageBox.ShowDialog(
						strings.EmptyPassword_ConfirmUsingEmptyPassword,
						MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, MessageBoxIcon.Exclamation))
					{
						sender.UserPasswordControl.Focus();
						throw new UserDetailForm.InvalidUserDataException();
					}
				}
			}
		}
		#region login form event handlers

		/// <summary>
		/// Login button handler. With no selected user it only shows a hint. After a successful
		/// open it closes the form, then saves the auto-login checkbox state and the user's id. A
		/// cancelled prompt returns false and leaves the form open; exceptions are logged at debug
		/// level and swallowed.
		/// </summary>
		private void login_form_LoginEvent(LoginForm sender)
		{
			User user = sender.GetSelectedUser();

			if (user == null)
			{
				TorreNia.LanveMex.common.gui.messagebox.MessageBox.Show(
					strings.PleaseSelectAUserOrCreateOneBeforeLoggingIn,
					MessageBoxIcon.Asterisk);
				return;
			}
			try
			{
				if (this.GetPasswordAndOpenDatabase(sender, user, false))
				{
					ContinueLoginProcess(sender);
					AutoLoginSettings.Save(sender.IsAutoLoginChecked, user.UserId);
				}
			}
			catch (Exception exc)
			{
				m_Log.Debug(exc);
				return;
			}
		}

		/// <summary>
		/// Ends the login dialog for a logged-in user; also used after logging in a newly created
		/// user.
		/// </summary>
		private static void ContinueLoginProcess(LoginForm sender)
		{
			sender.CloseWithSuccess();
		}

		#endregion

		#endregion

		#region data processing

		/// <summary>
		/// Opens the user's database, first without a password, then asking for the password until it is correct or the dialog is cancelled.
		/// </summary>
		/// <param name="parent">Parent form.</param>
		/// <param name="user">User whose database is opened.</param>
		/// <param name="bShowPasswordDialogInTaskBar">Whether the password dialog is shown in the taskbar.</param>
		/// <returns>
		/// True if opening was successful.
		/// </returns>
		private bool GetPasswordAndOpenDatabase(Form parent, User user, bool bShowPasswordDialogInTaskBar)
		{
			// Unlike OpenTempDatabaseWithPassword, a wrong entered password loops back to the
			// prompt, so the loop ends only on success, on cancel or on another exception.
			bool bFirstTry = true;
			while (true)
			{
				// Reset on every pass, so the first attempt always uses the empty password.
				string password = string.Empty;
				if (!bFirstTry)
				{
					if (!GetPassword(parent, user.Name, ref password, bShowPasswordDialogInTaskBar))
					{
						return false;
					}
					// The entered value is stored on the user before the attempt, so a wrong entry
					// stays in user.Password until a later pass replaces it.
					user.Password = password;
				}

				try
				{
					OpenDatabase(user, password);

					m_Log.Info(strings.successfully_logged_in_to_database);

					return true;
				}
				catch (IncorrectDbmsPasswordException)
				{
					if (!bFirstTry)
					{
						string str = string.Format(strings.invalid_password_for_user, user.Name);
						m_Log.Warn(str);
						messagebox.MessageBox.Show(str, MessageBoxIcon.Hand);
						continue;
					}

					bFirstTry = false;
					// Reached only when the empty password is rejected on the first pass.
					user.HasPassword = true;
				}
				catch (Exception exc)
				{
					m_Log.Error(exc);
					// Any other exception is logged and rethrown with its original stack.
					throw;
				}
			}
		}

		/// <summary>
		/// Builds the new manager before touching any current state, so a failure in
		/// GetLoginDbManager leaves the existing session as it was. After that it raises
		/// OnDatabaseClosing, disposes the old database and account managers, installs the new
		/// manager with a DummyAccountManager logged in with empty credentials, records the user as
		/// both current and recent, and raises OnDatabaseOpened.
		/// </summary>
		private void OpenDatabase(User user, string dbms_password)
		{
			m_Log.Info(strings.logging_in_to_database);

			string database_filename = GetFullDatabaseFileName(user);
			// The old managers are captured here so they can be disposed after the new manager has
			// been created.
			DbManager db_manager = this.CurrentDbManager;
			IAccountManager user_manager = this.CurrentSecurityAccountManager;

			DbManager new_db_manager = GetLoginDbManager(database_filename, dbms_password);
			// Make this software No-Password-Compatible by using special security info manager
			IAccountManager account_manager = new DummyAccountManager();
			account_manager.Login(String.Empty, String.Empty);

			OnDatabaseClosing();
			if (db_manager != null)
			{
				db_manager.Dispose();
			}
			if (user_manager != null)
			{
				((IDisposable)user_manager).Dispose();
			}


			m_CurrentDbManager = new_db_manager;
			m_CurrentSecurityAccountManager = account_manager;

			m_RecentUser = user;
			m_CurrentUser = user;
			OnDatabaseOpened();
		}

		public override void OpenCurrentDatabase()
		{
			throw new NotSupportedException();
		}

		public override void OpenCurrentDatabaseNoWarnings()
		{
		}

		#endregion

		#region db settings

		/// <summary>
		/// Opens the file with the given password. An older database version triggers a message, a
		/// backup and an upgrade. A newer version asks the user: Yes returns the manager anyway, No
		/// rethrows. Every exception disposes the manager created in that pass, and every path
		/// returns or throws, so the loop body runs once per call.
		/// </summary>
		static private DbManager GetLoginDbManager(string filename, string password)
		{
			db_selection InputSet = new db_selection();
			InputSet.db_path = filename;
			InputSet.db_type = DatabaseFormat.FormatVistaDB;
			InputSet.friendly_string = filename;

			// A failed backup or upgrade also ends the loop with an exception. Every exit by exception
			// disposes the manager created in that pass.
			while (true)
			{
				DbManager ReturnManager = new DbManager(GetTypeOfUsedFormManager());
				try
				{
					// An empty path throws DatabaseNotSelectedException before any open is tried.
					if (InputSet.db_path.Length == 0)
					{
						throw new DatabaseNotSelectedException();
					}
					{
						VistaDbConnectionParameters connection_parameters = new VistaDbConnectionParameters();
						connection_parameters.DatabaseFileName = filename;
						connection_parameters.FileDbmsPasswordOverride = password;

						try
						{
							ReturnManager.OpenDatabase(DatabaseFormat.FormatVistaDB, connection_parameters, TorreNia.LanveMex.common.config.ConfigManager.GetMachineID());
							return ReturnManager;
						}
						catch (IncorrectDBVersionException exc)
						{
							if (exc.VersionRelation == IncorrectDBVersionException.VersionsRelation.VERSION_IN_DB_OLDER_THAN_SOFTWARE)
							{
								messagebox.MessageBox.Show(strings.db_update_required_database_will_be_backed_up, MessageBoxIcon.Information);

								string filename_backup = filename + ".backup";
								int number_index = 0;
								// Picks the first free backup name. For example, if
								// "x.vdb3.backup" and "x.vdb3.backup.1" exist, the backup goes to
								// "x.vdb3.backup.2".
								while (System.IO.File.Exists(filename_backup))
								{
									filename_backup = filename + string.Format(".backup.{0}", ++number_index);
								}

								try
								{
									// The backup is written before the upgrade, so a failed
									// upgrade still leaves the copy; the failure is logged and
									// rethrown.
									ReturnManager.GetConnector().GetMaintainer().BackupDatabaseToFile(filename_backup);
									ReturnManager.UpdateDatabaseToCurrentVersion(ReturnManager.GetConnector());
									return ReturnManager;
								}
								catch (System.Exception div_exc)
								{
									m_Log.Error(div_exc);
									throw;
								}
							}

							DialogResult result = TorreNia.LanveMex.common.gui.messagebox.MessageBox.Show(
								strings.DatabaseNewerThanSoftwareContinueAtYourOwnRisk,
								MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, MessageBoxIcon.Warning);
							if (DialogResult.Yes == result)
							{
								return ReturnManager;
							}

							throw;
						}
					}
				}
				catch
				{
					// This bare catch covers every exception, including a wrong password, then
					// rethrows with the original stack.
					ReturnManager.Dispose();
					throw;
				}
			}
		}

		/// <summary>
		/// The save-password flag is true only when the stored text is exactly "TRUE", with "FALSE"
		/// as the default; the login name defaults to empty. The password argument is left
		/// unchanged.
		/// </summary>
		private static void LoadRecentlyUsedCredentials(DbManager db_manager, ref string login, ref string password, ref bool bSavePassword)
		{
			bSavePassword = ("TRUE" == db_manager.GetDataInterface().GetSystemSetting(SaveLastPasswordDbPropertiesKeyName, "FALSE"));
			login = db_manager.GetDataInterface().GetSystemSetting(LastLoginNameDbPropertiesKeyName, string.Empty);
		}

		/// <summary>
		/// Only the login name is written; the password and flag arguments are not used.
		/// </summary>
		private static void SaveRecentlyUsedCredentials(DbManager db_manager, string login, string password, bool bSavePassword)
		{
			db_manager.GetDataInterface().SetSystemSetting(LastLoginNameDbPropertiesKeyName, login);
		}

		#endregion

		#region personal settings

		/// <summary>
		/// Returns true only when edited data was saved. It shows the form filled from the current
		/// user, the patient and the stored settings, and returns false on cancel or when nothing
		/// changed. It then reads the edits into a copy of the user and the patient, verifies the
		/// current password with a temporary open, and applies the password change. Finally it
		/// updates the patient, renames the user in the list, saves the list and settings, and
		/// confirms.
		/// </summary>
		internal bool EditCurrentUserDetails()
		{
			EditUserDetailsForm form = new EditUserDetailsForm();

			form.ShowPasswordFields = true;

			form.CheckDataEvent += new UserDetailForm.CheckDataDelegate(user_detail_form_CheckPatientDataHandler);

			TestSettings testSettings = this.CreateHrvTestSettings();
			ProcessingSettings procSettings = this.CreateHrvProcessingSettings();

			LoadUserMethodSettings(CurrentUser, ref testSettings, ref procSettings);
			form.SetPersonalInformationAndSettings(new UserDetailForm.UserPersonalInformationAndSettings(CurrentUser, GetAssociatedPatientFromDb(), testSettings, procSettings));
			DialogResult form_result = form.ShowDialog(CurrentParentForm);
			// CurrentParentForm is dereferenced here, so it must be set before this method is
			// called.
			CurrentParentForm.Update();

			if (form_result == DialogResult.OK)
			{
				// Если ничего не менялось - выход
				if (!form.CheckForModifications(new UserDetailForm.UserPersonalInformationAndSettings(CurrentUser, GetAssociatedPatientFromDb(), testSettings, procSettings)) && 
					!form.IsPasswordModified())
				{
					return false;
				}

				User user = new User(CurrentUser);
				Patient patient = GetAssociatedPatientFromDb();
				TestSettings new_testSettings = this.CreateHrvTestSettings();
				ProcessingSettings new_procSettings = this.CreateHrvProcessingSettings();

				LoadUserMethodSettings(CurrentUser, ref new_testSettings, ref new_procSettings);
				form.GetPersonalInformationAndSettings(new UserDetailForm.UserPersonalInformationAndSettings(user, patient, new_testSettings, new_procSettings));

				// Входим с текущим паролем
				DbManager manager = null;
				// The password check starts with an empty password and prompts the user once if
				// that fails; the manager serves only the check and is disposed right away.
				if (!this.OpenTempDatabaseWithPassword(CurrentParentForm, CurrentUser, string.Empty, out manager, false))
				{
					return false;
				}
				manager.Dispose();

				// Copies the form's values into CurrentUser itself; the null arguments mean no
				// patient or settings are read here.
				form.GetPersonalInformationAndSettings(new UserDetailForm.UserPersonalInformationAndSettings(CurrentUser, null, null, null));

				if (form.IsPasswordModified())
				{
					// Меняем пароль для БД
					ChangeDbPassword(user.Password);
				}

				UpdatePatientInTheDatabase(patient);
				UpdateUserList(user);
				SaveUserList();

				SaveUserMethodSettings(CurrentUser, new_testSettings, new_procSettings);

				messagebox.MessageBox.Show(strings.PersonalInformationSuccessfullyChanged,
					MessageBoxIcon.Information);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Takes the maintainer from the current connector and sets the new password on its VistaDB
		/// parameters; the cast throws if the maintainer uses another parameter type. It disposes
		/// the current manager before CompactAndRepairDatabase, then reopens through OpenDatabase
		/// with the new password.
		/// </summary>
		private void ChangeDbPassword(string NewPassword)
		{
			IDatabaseMaintainer    maintainer = this.CurrentDbManager.GetConnector().GetMaintainer();
			IDatabaseMaintenanceParameters parameters = maintainer.CreateParameters();
			VistaDbMaintenanceParameters concrete_parameters = (VistaDbMaintenanceParameters)parameters;
			concrete_parameters.NewPassword = NewPassword;
			this.CurrentDbManager.Dispose();

			maintainer.CompactAndRepairDatabase(parameters);

			OpenDatabase(CurrentUser, NewPassword);
		}

		/// <summary>
		/// Matches on DatabaseFileName, which does not change for a user, so in effect only the
		/// Name is copied into the listed user.
		/// </summary>
		private void UpdateUserList(User ModifiedUser)
		{
			foreach (User user in m_UserList)
			{
				if (user.DatabaseFileName == ModifiedUser.DatabaseFileName)
				{
					user.Name = ModifiedUser.Name;
					user.DatabaseFileName = ModifiedUser.DatabaseFileName;
				}
			}
		}

		/// <summary>
		/// Writes through the manager current at the time of the call, which after a password
		/// change is the one reopened by ChangeDbPassword.
		/// </summary>
		private void UpdatePatientInTheDatabase(Patient ModifiedPatient)
		{
			this.m_CurrentDbManager.GetDataInterface().UpdatePatient(ModifiedPatient);
		}

		#endregion

		#region Logout

		/// <summary>
		/// Removes all traces of login
		/// </summary>
		internal void Logout()
		{
			((IDisposable)m_CurrentSecurityAccountManager).Dispose();
			// Only m_CurrentUser is cleared; m_RecentUser stays set for the next login form's
			// preselection.
			m_CurrentDbManager.Dispose();
			m_CurrentUser = null;
		}

		#endregion

		#region class AutoLoginSettings

		/// <summary>
		/// Keeps the auto-login choice in its own configurator node, separate from the "RecentUser"
		/// value.
		/// </summary>
		static class AutoLoginSettings
		{
			/// <summary>
			/// The node is fetched once, when the nested type is first used.
			/// </summary>
			private static TorreNia.LanveMex.common.config.INode node = TorreNia.LanveMex.common.config.ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(AutoLoginSettings));

			private static string AutoLoginEnabledValueName = "AutoLoginEnabled";
			private static string AutoLoginUserIdValueName = "AutoLoginUserId";

			/// <summary>
			/// Writes both values and saves the node immediately.
			/// </summary>
			public static void Save(bool bDoAutoLogin, string user_id)
			{
				AutoLoginSettings.node.SetValue(AutoLoginEnabledValueName, bDoAutoLogin);
				AutoLoginSettings.node.SetValue(AutoLoginUserIdValueName, user_id);
				AutoLoginSettings.node.Save();
			}

			/// <summary>
			/// The incoming ref values act as defaults for missing keys; SelectAndOpenDatabase
			/// passes false and an empty id.
			/// </summary>
			public static void Load(ref bool bAutoLogin, ref string user_id)
			{
				user_id = AutoLoginSettings.node.GetValue(AutoLoginUserIdValueName, user_id);
				bAutoLogin = AutoLoginSettings.node.GetValue(AutoLoginEnabledValueName, bAutoLogin);
			}
		}

		#endregion
	}
}

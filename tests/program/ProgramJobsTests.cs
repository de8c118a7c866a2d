/*
 * Drives the program's main window, login, user management, settings, help and update check the
 * way a user would, with no person at the keyboard. Each test queues script steps, each keyed by
 * the form type it expects, then calls code that opens modal dialogs. A message-loop timer runs
 * the front step once that type is the newest visible form. Texts of answered message boxes
 * collect in a shared list that the test checks afterwards. The simulated sensor is set up through
 * an environment variable naming an RR file. Some internal state is read or reset through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.USBlib;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.gui.status;
using TorreNia.LanveMex.database.gui;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.security.gui.personal;
using TorreNia.LanveMex.shell.personal;
using TorreNia.LanveMex.shell.personal.helpers;
using TorreNia.LanveMex.shell.personal.helpers.database;
using TorreNia.LanveMex.shell.personal.users;
using TorreNia.LanveMex.shell.physio.common.settings;
using Xunit;
using Timer = System.Windows.Forms.Timer;
using User = TorreNia.LanveMex.shell.personal.users.User;
using strings = TorreNia.LanveMex.shell.personal.strings;
using static TorreNia.LanveMex.tests.TestControls;

namespace TorreNia.LanveMex.tests.program
{
	/// <summary>
	/// Jobs of the program (shell.personal) driven from its main window as a user would: dialogs are answered in the
	/// order a script lists them, from a timer of the message loop.
	/// </summary>
	[Collection("simulated sensor")]
	public class ProgramJobsTests : IDisposable
	{
		/// <summary>
		/// A fresh folder under the temp path for each run, named by a GUID in "N" form, holds the
		/// RR files and the update folder the tests write.
		/// </summary>
		private static readonly string s_Home = Path.Combine(Path.GetTempPath(), "lanvemex-tests-program-" + Guid.NewGuid().ToString("N"));
		private readonly Queue<KeyValuePair<Type, Action<Form>>> m_Script = new Queue<KeyValuePair<Type, Action<Form>>>();
		private readonly List<string> m_Messages = new List<string>();
		private readonly Timer m_Timer = new Timer();
		private MainForm m_Form;
		private bool m_Pending;

		static ProgramJobsTests()
		{
			Directory.CreateDirectory(s_Home);
			// Clears the RR variable, so no RR file is named before a test sets one.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
		}

		public ProgramJobsTests()
		{
			// Time since a step last ran; after 60 s with no match, the tick closes stray modal
			// dialogs.
			Stopwatch idle = Stopwatch.StartNew();
			// A Windows Forms timer ticks on the message loop, so it runs only while something
			// pumps messages: a modal dialog's own loop or Pump's DoEvents.
			m_Timer.Interval = 150;
			m_Timer.Tick += delegate
			{
				// the step's form must be the newest one shown (a message box on top of it comes first)
				Form form = null;
				// OpenForms lists forms in the order they opened, so the last visible one is the
				// topmost dialog.
				foreach (Form f in Application.OpenForms)
					if (f.Visible)
						form = f;
				// A step runs only if none is in flight and the front step's type matches that
				// form; a subclass of the queued type matches too.
				if (!m_Pending && form != null && m_Script.Count > 0 && m_Script.Peek().Key.IsInstanceOfType(form))
				{
					Action<Form> act = m_Script.Dequeue().Value;
					// Posting the action lets this tick return first, and m_Pending blocks later
					// ticks from taking another step until the action starts. It is cleared before
					// act runs, so a dialog the action opens can be answered by the next step.
					m_Pending = true;
					form.BeginInvoke((MethodInvoker)delegate { m_Pending = false; act(form); });
					idle.Restart();
				}
				else if (idle.ElapsedMilliseconds > 60000)
				{
					// a dialog the script does not expect: closed so that the test fails instead of hanging
					foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
						if (f.Modal)
						{
							// Recorded with "unexpected:" in front, so a later assertion on
							// m_Messages shows which dialog was not scripted.
							m_Messages.Add("unexpected: " + Text(f));
							f.Close();
						}
					idle.Restart();
				}
			};
			m_Timer.Start();
		}

		public void Dispose()
		{
			// The timer stops first, so no step fires while the window is disposed.
			m_Timer.Stop();
			if (m_Form != null && !m_Form.IsDisposed)
				m_Form.Dispose();
			// Plug runs again after the variable is cleared, so the next test starts from that
			// setting.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
			SimulatedSensor.Plug();
		}

		private void Step<T>(Action<T> act) where T : Form
		{
			// The cast cannot fail, because the tick runs an action only after IsInstanceOfType
			// has checked the form.
			m_Script.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => act((T)f)));
		}

		// a message box: its text is kept, then the button is clicked
		private void Answer(string button)
		{
			// The message is saved before the click, because the click closes the box.
			Step<XMessageBox>(box => { m_Messages.Add(Text(box)); Find<Button>(box, button).PerformClick(); });
		}

		private static string Text(Control c)
		{
			// Joins the control's text with that of all its descendants, depth first, with spaces
			// between. A box titled "Error" with a label "Bad" and a button "OK" gives "Error Bad
			// OK". An empty Text leaves a double space.
			string s = c.Text;
			foreach (Control child in c.Controls)
				s += " " + Text(child);
			return s;
		}

		private static void Pump(Func<bool> done, int ms)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// DoEvents lets the timer tick and dialogs work on this thread; the sleep keeps the
			// loop from spinning at full speed.
			while (!done() && watch.ElapsedMilliseconds < ms)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			// done is checked once more here, so a condition met on the last pass still counts.
			Assert.True(done(), "timed out");
		}

		private static void Choose(LoginForm form, string name)
		{
			// Matches by item text. With no match nothing is selected; with duplicate names
			// SelectUser is called for each match in list order.
			foreach (ListViewItem item in Find<ListView>(form, "listViewPatients").Items)
				if (item.Text == name)
					form.SelectUser((User)item.Tag);
		}

		private static void EnterPassword(PasswordForm form, string password)
		{
			// The null name takes the form's text box for the password.
			Find<TextBox>(form, null).Text = password;
			form.AcceptButton.PerformClick();
		}

		// a user with a database of its own, listed in users.xml
		private static User AddUser(string name, string password)
		{
			User user = new User();
			user.Name = name;
			user.Password = password;
			// The database file name is a new GUID, so two users with the same name still get
			// separate database files.
			user.DatabaseFileName = Guid.NewGuid().ToString();
			Patient patient = new Patient();
			patient.Name = name;
			patient.Gender = Patient.PatientGender.Female;
			patient.BirthDate = new DateTime(1980, 5, 1);
			DatabaseHelper.CreateDatabase(user, patient);
			// The patient's dbID is copied only after CreateDatabase has run.
			user.AssociatedPatientId = patient.dbID;
			UserHelper helper = new UserHelper();
			// The list is loaded, added to and saved back whole, so earlier users stay listed and
			// no check for duplicate names is made.
			List<User> users = helper.LoadUserList();
			users.Add(user);
			helper.SaveUserList(users);
			return user;
		}

		private static string DatabaseFile(User user)
		{
			// The path is the product's settings folder, then "databases", then the GUID file name
			// with ".vdb3".
			return Path.Combine(Path.Combine(ConfigManager.GetBaseSettingsFolderForCurrentProduct(), "databases"), user.DatabaseFileName + ".vdb3");
		}

		private object Context
		{
			// Reads the private m_ProgramContext field; if that field were renamed, GetField would
			// return null and this would throw.
			get { return typeof(MainForm).GetField("m_ProgramContext", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form); }
		}

		private string StateName
		{
			// Gives the type name of the context's CurrentState, such as "LoggedInState", or null
			// while no context exists.
			get { object ctx = Context; return ctx == null ? null : ctx.GetType().GetProperty("CurrentState").GetValue(ctx, null).GetType().Name; }
		}

		// the program from its start up to the main window, logging the named user in from the login window
		private void StartAndLogIn(string name)
		{
			// The step must be queued before Init, because Init shows the login window modally and
			// returns only after login.
			Step<LoginForm>(f => { Choose(f, name); Find<Button>(f, "buttonEnter").PerformClick(); });
			m_Form = new MainForm();
			m_Form.Init(new string[0]);
		}

		// the main window as after a start without sensor: the not-found message answered, then the main screen
		private void ShowMainScreen()
		{
			// Without a sensor, showing the window brings a not-found message; this answer is
			// queued before Show opens it.
			Answer("buttonOK");
			m_Form.Show();
			// An empty script shows the OK step has run, and LoggedInState shows the main screen
			// is ready.
			Pump(() => StateName == "LoggedInState" && m_Script.Count == 0, 30000);
			// Cleared so that a test's own messages start at index 0.
			m_Messages.Clear();
		}

		private Button Visible(string name)
		{
			Button b = Find<Button>(m_Form, name);
			// Returns null both when Find has none and when the button is hidden, so callers can
			// wait for it with a null check.
			return b != null && b.Visible ? b : null;
		}

		// the start button of a test, while it is shown
		private Button StartButton
		{
			// Whichever of the two start buttons is visible, the horizontal one first.
			get { return Visible("buttonStartHor") ?? Visible("btnStartVer"); }
		}

		// with the simulated sensor reading the RR file: the user is made, logs in and starts a test
		private void LogInAndStartTest(string rr, string name)
		{
			// The variable is set before Plug, which lets the simulated sensor use this RR file.
			// No not-found answer is queued, because a sensor is present.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", rr);
			SimulatedSensor.Plug();
			AddUser(name, "");
			StartAndLogIn(name);
			m_Form.Show();
			// The start button may take a while to show, so the test waits for it before clicking.
			Pump(() => StartButton != null, 30000);
			StartButton.PerformClick();
		}

		[Fact]
		public void StartShowsSplashThenListsUsersAndCancelledLoginEndsTheProgram()
		{
			AddUser("Listed User", "");
			// The splash runs on a thread of its own in an STA apartment, which Windows Forms
			// needs, while this thread pumps until the splash is visible.
			Thread splash = new Thread(SplashForm.Run);
			splash.SetApartmentState(ApartmentState.STA);
			splash.Start();
			Pump(() => SplashForm.instance != null && SplashForm.instance.Visible, 10000);
			List<string> listed = new List<string>();
			Step<LoginForm>(f =>
			{
				foreach (ListViewItem item in Find<ListView>(f, "listViewPatients").Items)
					listed.Add(item.Text);
				Find<Button>(f, "buttonQuit").PerformClick();
			});
			m_Form = new MainForm();
			// Quit in the login window makes Init throw UserCancelledException, and by then the
			// splash must be closed.
			Assert.Throws<UserCancelledException>(() => m_Form.Init(new string[0]));
			Assert.True(SplashForm.instance.bWasClosed);
			Assert.Contains("Listed User", listed);
		}

		[Fact]
		public void NewUserIsRefusedWithoutNameThenCreatedAndLoggedIn()
		{
			// The first OK has an empty name, so the details dialog shows a message; answering it
			// brings the dialog back for the second step.
			Step<LoginForm>(f => Find<Button>(f, "buttonAddUser").PerformClick());
			Step<NewUserDetailsForm>(f => Find<Button>(f, "buttonOK").PerformClick());
			Answer("buttonOK");
			Step<NewUserDetailsForm>(f =>
			{
				Find<TextBox>(f, "textBoxName").Text = "New User";
				Find<ComboBox>(f, "comboBoxGender").SelectedIndex = 0;
				Find<DateTimePicker>(f, "dateTimePickerBirthDate").Value = new DateTime(1975, 3, 2);
				Find<Button>(f, "buttonOK").PerformClick();
			});
			// Answers the message shown after the user is created.
			Answer("buttonOK");
			m_Form = new MainForm();
			m_Form.Init(new string[0]);

			Assert.Contains(strings.UserNameNotSpecified, m_Messages[0]);
			Assert.Equal("New User", m_Form.CurrentPatientName);
			User user = new UserHelper().LoadUserList().Find(u => u.Name == "New User");
			Assert.True(File.Exists(DatabaseFile(user)));
		}

		[Fact]
		public void WrongPasswordIsAskedAgainAndAutoLoginAsksOnlyForThePassword()
		{
			AddUser("Pass User", "secret");
			// Auto-login is set here, so the next start skips the login window.
			Step<LoginForm>(f => { Choose(f, "Pass User"); f.IsAutoLoginChecked = true; Find<Button>(f, "buttonEnter").PerformClick(); });
			Step<PasswordForm>(f => EnterPassword(f, "wrong"));
			// Answers the wrong-password message, whose text must name the user; the password
			// dialog then appears again.
			Answer("buttonOK");
			Step<PasswordForm>(f => EnterPassword(f, "secret"));
			m_Form = new MainForm();
			m_Form.Init(new string[0]);
			Assert.Equal("Pass User", m_Form.CurrentPatientName);
			Assert.Contains("Pass User", m_Messages[0]);
			m_Form.Dispose();

			// the next start: no login window, only the password
			Step<PasswordForm>(f => EnterPassword(f, "secret"));
			m_Form = new MainForm();
			m_Form.Init(new string[0]);
			Assert.Equal("Pass User", m_Form.CurrentPatientName);
			// An empty script proves the second start showed no login window, which would have
			// taken a step.
			Assert.Empty(m_Script);
			// Turns auto-login off in the shared configuration, through the private nested
			// settings type, so later tests see the login window again.
			ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(DatabaseHelper).GetNestedType("AutoLoginSettings", BindingFlags.NonPublic))
				.SetValue("AutoLoginEnabled", false);
		}

		[Fact]
		public void DeletedUserLeavesTheListAndItsDatabaseIsRemoved()
		{
			User user = AddUser("Gone User", "pw");
			// Deleting asks for the user's password, then for a Yes to confirm.
			Step<LoginForm>(f => { Choose(f, "Gone User"); Find<Button>(f, "buttonDeleteUser").PerformClick(); });
			Step<PasswordForm>(f => EnterPassword(f, "pw"));
			Answer("buttonYes");
			// After deleting, the login window is shown again and is quit, so Init throws.
			Step<LoginForm>(f => Find<Button>(f, "buttonQuit").PerformClick());
			m_Form = new MainForm();
			Assert.Throws<UserCancelledException>(() => m_Form.Init(new string[0]));
			Assert.False(File.Exists(DatabaseFile(user)));
			Assert.DoesNotContain(new UserHelper().LoadUserList(), u => u.Name == "Gone User");
		}

		[Fact]
		public void InspectionRecordsSavesAndShowsResultsWhichTheResultsBrowserLists()
		{
			string rr = Path.Combine(s_Home, "rr.txt");
			List<string> lines = new List<string>();
			// Writes 40 lines that cycle 480, 520, 560 (480 + 40 × (i % 3)) for the sensor to
			// read.
			for (int i = 0; i < 40; i++)
				lines.Add((480 + 40 * (i % 3)).ToString());
			File.WriteAllLines(rr, lines.ToArray());
			LogInAndStartTest(rr, "Test User");
			// Up to three minutes are allowed for the test to run to PresentationState.
			Pump(() => StateName == "PresentationState", 180000);
			PresentationTreeCtrl tree = Find<PresentationTreeCtrl>(m_Form, null);
			Pump(() => Find<TreeView>(tree, null).Nodes.Count > 0, 30000);

			Find<Button>(m_Form, "buttonViewResults").PerformClick();
			Pump(() => Find<DbGrid>(m_Form, "m_InspectionsTestsList") != null, 10000);
			// The results browser must list exactly one inspection, the one just recorded.
			Assert.Single(Find<DbGrid>(m_Form, "m_InspectionsTestsList").CurrentView);
		}

		[Fact]
		public void WithoutSensorTheDeviceIsNotFoundAndTheMainScreenStays()
		{
			AddUser("No Sensor", "");
			StartAndLogIn("No Sensor");
			// The not-found message is answered after Init, once Show opens it.
			Answer("buttonOK");
			m_Form.Show();
			Pump(() => StateName == "LoggedInState" && m_Script.Count == 0, 30000);
			Assert.Contains("not found", m_Messages[0]);
		}

		[Fact]
		public void DisconnectedSensorStopsTheTestWithMessage()
		{
			string rr = Path.Combine(s_Home, "rr2.txt");
			File.WriteAllLines(rr, new[] { "600", "700" });
			LogInAndStartTest(rr, "Unplug User");
			// Once the test is running, the start button hides.
			Pump(() => StartButton == null, 10000);
			// Queued before the click, because the Stop-the-test message opens modally inside
			// PerformClick and is answered from its loop.
			Answer("buttonOK");
			Find<Button>(m_Form, "buttonViewResults").PerformClick();
			Assert.Contains(strings.StopTheTestFirst, m_Messages[0]);
			// Viewing results during a test is refused, and the test goes on.
			Assert.Equal("InspectionState", StateName);

			// the RR file taken away pulls the sensor out; when it is back, a new test starts
			File.Move(rr, rr + ".away");
			// Moving the RR file away makes a disconnect message appear; this answer is queued
			// first.
			Answer("buttonOK");
			Pump(() => m_Messages.Count > 1, 15000);
			Assert.Contains(strings.HardwareDeviceDisconnected, m_Messages[1]);
			// After the disconnect the program goes back to LoggedInState, and with the file moved
			// back a new inspection shows the start button again.
			Pump(() => StateName == "LoggedInState", 15000);
			File.Move(rr + ".away", rr);
			Find<Button>(m_Form, "buttonNewInspection").PerformClick();
			Pump(() => StartButton != null, 30000);
		}

		[Fact]
		public void PersonalDataChangesNameAndDatabasePasswordAndRefusesTooHighHeartRate()
		{
			AddUser("Old Name", "");
			StartAndLogIn("Old Name");
			ShowMainScreen();
			// All steps are queued before buttonPersonalData is clicked, since that click opens
			// the edit dialog modally and returns only when it closes.
			Step<EditUserDetailsForm>(f =>
			{
				Find<TextBox>(f, "textBoxName").Text = "New Name";
				Find<TextBox>(f, "textBoxPassword1").Text = Find<TextBox>(f, "textBoxPassword2").Text = "newpw";
				Find<Button>(f, "buttonSetNormalHeartRate").PerformClick();
			});
			// A rate of 300 is refused with a message naming the value; the rate dialog then comes
			// back and takes 60.
			Step<NormalHeartRateInputForm>(f => { Find<TextBox>(f, "NormalHeartRate").Text = "300"; Find<Button>(f, "buttonOK").PerformClick(); });
			Answer("buttonOK");
			Step<NormalHeartRateInputForm>(f => { Find<TextBox>(f, "NormalHeartRate").Text = "60"; Find<Button>(f, "buttonOK").PerformClick(); });
			Step<EditUserDetailsForm>(f => Find<Button>(f, "buttonOK").PerformClick());
			// Answers the success message shown when the edit dialog closes.
			Answer("buttonOK");
			Find<Button>(m_Form, "buttonPersonalData").PerformClick();

			Assert.Contains("300", m_Messages[0]);
			Assert.Contains(strings.PersonalInformationSuccessfullyChanged, m_Messages[1]);
			Assert.Equal("New Name", m_Form.CurrentPatientName);
			Assert.Contains(new UserHelper().LoadUserList(), u => u.Name == "New Name");
			m_Form.Dispose();

			// the database now asks for the new password
			Step<LoginForm>(f => { Choose(f, "New Name"); Find<Button>(f, "buttonEnter").PerformClick(); });
			Step<PasswordForm>(f => EnterPassword(f, "newpw"));
			m_Form = new MainForm();
			m_Form.Init(new string[0]);
			Assert.Equal("New Name", m_Form.CurrentPatientName);
		}

		[Fact]
		public void SettingsDialogKeepsTheChosenFontSize()
		{
			AddUser("Settings User", "");
			StartAndLogIn("Settings User");
			ShowMainScreen();
			Step<ShellSettingsForm>(f =>
			{
				TorreNia.LanveMex.common.gui.controls.FontSizeSelectionControl sizes = Find<TorreNia.LanveMex.common.gui.controls.FontSizeSelectionControl>(f, null);
				sizes.SelectedFontSizeClass = TorreNia.LanveMex.common.gui.fonts.FontSizeClass.Large;
				Find<Button>(f, "btnOK").PerformClick();
			});
			// The click returns once the settings dialog closes, and the chosen size is then read
			// back from the saved settings.
			Find<Button>(m_Form, "buttonSettings").PerformClick();
			Assert.Equal(TorreNia.LanveMex.common.gui.fonts.FontSizeClass.Large, Settings.Load().shell_settings.FontSizeClass);
		}

		[Fact]
		public void CancelledSwitchOfUserClosesTheProgramAndKeysStillPass()
		{
			AddUser("Switch User", "");
			StartAndLogIn("Switch User");
			ShowMainScreen();
			// Quitting the login window during a user switch closes the program rather than
			// returning to it.
			Step<LoginForm>(f => Find<Button>(f, "buttonQuit").PerformClick());
			Find<Button>(m_Form, "buttonChangeUser").PerformClick();
			Assert.True(m_Form.IsDisposed || !m_Form.Visible);
			// Once the window is closed, the key handler takes no key.
			Assert.False(m_Form.HandleKeyPressedEventFromMessageFilter(Keys.A));
		}

		[Fact]
		public void UpdateCheckTellsOfNewerVersionInTheUpdateFolder()
		{
			string folder = Path.Combine(s_Home, "updates");
			Directory.CreateDirectory(Path.Combine(folder, "win"));
			File.WriteAllText(Path.Combine(Path.Combine(folder, "win"), "9.0.0.0.zip"), "");
			ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(Updater)).SetValue("UpdateLocation", folder);
			Messages status = new Messages();
			new Updater(status).BeginCheckForUpdatesInBackgroundIfItsTime();
			// The check runs in the background, so the test waits for a status message.
			Pump(() => status.Count > 0, 10000);
			Assert.Contains("is available", status[0].StatusText);

			// A location that does not exist ends the second check in an error status; the same
			// list gets it at index 1.
			ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(Updater)).SetValue("UpdateLocation", Path.Combine(s_Home, "nowhere"));
			new Updater(status).BeginCheckForUpdatesInBackgroundIfItsTime();
			Pump(() => status.Count > 1, 10000);
			Assert.Equal(StatusState.Error, status[1].State);
		}

		/// <summary>
		/// Collects status messages in a list for the Updater checks; AddMessage locks the list
		/// while adding.
		/// </summary>
		private class Messages : List<StatusStripMessage>, IAdvancedStatusIndicator
		{
			public void AddMessage(StatusStripMessage message)
			{
				lock (this)
					Add(message);
			}
		}

		[Fact]
		public void HelpWithoutHelpFileSaysSoAndExitClosesTheWindow()
		{
			AddUser("Help User", "");
			StartAndLogIn("Help User");
			ShowMainScreen();
			// Queued before the click, because help without a help file opens a message box inside
			// the click.
			Answer("buttonOK");
			Find<Button>(m_Form, "buttonHelp").PerformClick();
			Assert.Single(m_Messages);
			Find<Button>(m_Form, "buttonExit").PerformClick();
			Assert.True(m_Form.IsDisposed || !m_Form.Visible);
		}
	}
}

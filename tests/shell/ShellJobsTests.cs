/*
 * Tests the physio shell end to end: each test class instance builds a Workspace on its own
 * database file, with the SimulatedSensor fed from an rr.txt file named by LANVEMEX_SIM_RR, then
 * runs tests, previews results, reopens the database, edits settings and stores method settings.
 * The constructor must set the variable and plug the sensor before it opens the workspace.
 * Workspace test events go into m_Events. A 200 ms timer closes every message box and report
 * preview, recording their text in m_Dialogs, so the tests assert on dialogs without blocking.
 * Dispose undoes the process-wide changes for the next test in the "simulated sensor" collection,
 * which xUnit runs one test at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.USBlib;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.gui.controls;
using TorreNia.LanveMex.common.gui.fonts;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.device.hardware.fs;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.factory;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.methods.physio.cardio.processing;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.pds;
using PerpetuumSoft.Reporting.View;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.shell.physio.common.methods;
using TorreNia.LanveMex.shell.physio.common.settings;
using TorreNia.LanveMex.shell.physio.common.workspace;
using Xunit;
using PatientWorkspace = TorreNia.LanveMex.shell.patient.common.workspace.Workspace;
using Timer = System.Windows.Forms.Timer;
using static TorreNia.LanveMex.tests.TestControls;

namespace TorreNia.LanveMex.tests.shell
{
	/// <summary>
	/// Jobs of shell.physio.common (physio shell) and of the patient-side shell, on the VistaDB stand-in and the simulated sensor.
	/// </summary>
	[Collection("simulated sensor")]
	/// The method is the cardio plug-in, found by the program's MethodFactory as the personal program joins it.
	public class ShellJobsTests : IDisposable
	{
		/// <summary>
		/// One folder per test run, shared by all instances; the GUID keeps parallel or earlier
		/// runs apart.
		/// </summary>
		private static readonly string s_Home = Path.Combine(Path.GetTempPath(), "lanvemex-tests-shell-" + Guid.NewGuid().ToString("N"));

		private readonly Form m_Form = new Form();
		private readonly Workspace m_Ws = new Workspace();
		private readonly ShellGuiHelper m_Gui = new ShellGuiHelper();
		private readonly List<TestEventType> m_Events = new List<TestEventType>();
		private readonly List<string> m_Dialogs = new List<string>();
		private readonly Timer m_DialogCloser = new Timer();
		/// <summary>
		/// Each test gets a new instance and so a fresh database file; only the team-persistence
		/// test reopens the same one.
		/// </summary>
		private readonly string m_File = Path.Combine(s_Home, Guid.NewGuid().ToString("N") + ".vdb3");

		public ShellJobsTests()
		{
			Directory.CreateDirectory(s_Home);
			// Rewritten on every construction, so a test that changed the environment still starts
			// from the same three values.
			File.WriteAllLines(Path.Combine(s_Home, "rr.txt"), new[] { "800", "1000", "650" });
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", Path.Combine(s_Home, "rr.txt"));
			SimulatedSensor.Plug();

			// as the personal program's ProgramContext joins them
			m_Form.Show();
			TorreNia.LanveMex.common.App.MainForm = m_Form;
			new PatientWorkspace(m_Form, false, false);
			m_Ws.MethodFactory = (IMethodFactory)MethodFactory.GetInstance();
			m_Ws.MainAppForm = m_Form;
			m_Ws.DatabaseHelper = new ShellDatabaseHelper(m_File);
			m_Ws.TestHelper = new TestHelper(new ShellDeviceHelper(m_Form), null);
			m_Ws.PhysioGuiHelper = m_Gui;
			m_Gui.Container = m_Form;
			m_Ws.PhysioMonitorHelper = new ShellMonitorHelper();
			m_Ws.TestEvent += delegate(TestEventArgs a) { m_Events.Add(a.TestEvent); };
			// Opened last, after every helper is set, because opening uses the database, test and
			// GUI helpers assigned above.
			m_Ws.Open(true);

			// message boxes are read and closed
			m_DialogCloser.Interval = 200;
			// Modal boxes run their own message loop, so this WinForms timer still ticks while a
			// box blocks the caller.
			m_DialogCloser.Tick += delegate
			{
				// OpenForms is copied first, because closing a form removes it from the collection
				// being enumerated.
				foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
				{
					if (f is XMessageBox && f.Visible)
					{
						m_Dialogs.Add(Text(f));
						f.Close();
					}
					else if (f is PreviewForm && f.Visible)
					{
						m_Dialogs.Add("preview " + Pages(f));
						f.Close();
					}
				}
			};
			m_DialogCloser.Start();
		}

		public void Dispose()
		{
			// Stopped before anything is disposed, so no tick touches a disposed form.
			m_DialogCloser.Stop();
			m_Ws.DatabaseHelper.Dispose();
			TorreNia.LanveMex.common.App.ResetMainForm(m_Form);
			m_Form.Dispose();
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
			// Plugs the sensor back after the variable is cleared, so a test that unplugged it
			// does not leave the next one unplugged.
			SimulatedSensor.Plug();
		}

		/// <summary>
		/// Joins a control's text with the text of all its descendants, depth first, so assertions
		/// can match message box text wherever it sits.
		/// </summary>
		private static string Text(Control c)
		{
			string s = c.Text;
			foreach (Control child in c.Controls)
				s += " " + Text(child);
			return s;
		}

		/// <summary>
		/// Counts PictureBox controls anywhere under the control; the report test requires a
		/// preview count other than 0.
		/// </summary>
		private static int Pages(Control c)
		{
			int n = c is PictureBox ? 1 : 0;
			foreach (Control child in c.Controls)
				n += Pages(child);
			return n;
		}

		/// <summary>
		/// Runs the message loop until done returns true or ms elapse. A timeout does not throw;
		/// the caller's later assertions catch it. Passing () =&gt; false simply keeps the UI alive
		/// for ms.
		/// </summary>
		private static void Pump(Func<bool> done, int ms)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done() && watch.ElapsedMilliseconds < ms)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		private const int Intervals = 8;

		/// <summary>
		/// Stores a patient born 1970-01-01, wraps it in a one-patient team with only the cardio
		/// method assigned, caps that method's interval count and adds the team to the workspace.
		/// </summary>
		private PatientsTeam NewTeam(string name, int intervals)
		{
			Patient patient = new Patient();
			patient.Name = name;
			patient.BirthDate = new DateTime(1970, 1, 1);
			m_Ws.CurrentDbManager.GetDataInterface().AddPatient(patient);
			PatientsTeam team = new SinglePatientTeam(patient);
			AssignedMethodSet set = new AssignedMethodSet();
			set.Add(m_Ws.MethodFactory.GetMethodInfo(MethodID.CardioMethodID));
			// The settings are read through set[0] after assignment, so the cap is written to the
			// assigned method's own test settings.
			team.AssignMethodSet(set);
			((TestSettings)set[0].Settings[Category.Test]).m_IntervalCountLimit = intervals;
			// The unplug test passes 100 rather than 8 so its test is still running when the
			// sensor is removed.
			m_Ws.CurrentPatientsTeams.Add(team);
			return team;
		}

		// Runs the team's test to its end through the start control, as the personal program's user does.
		private TemporaryTestDataAndResultsContainer RunTest(PatientsTeam team)
		{
			// Subscribed before BeginNextTest so the save is not missed; if InspectionFinished
			// never arrives within 30 s, saved stays null and the NotNull assertion fails.
			TemporaryTestDataAndResultsContainer saved = null;
			TestHelper.TestResultsSavedDelegate onSaved = delegate(TestHelper h, TemporaryTestDataAndResultsContainer c) { saved = c; };
			m_Ws.TestHelper.TestResultsSaved += onSaved;
			Assert.True(m_Ws.BeginNextTest(team));
			Assert.Equal(AssignState.Preparing, team.Tests[0].State);
			// Exactly one assigned method must be waiting in Preparing; Single fails on zero or
			// several.
			m_Gui.Start(Assert.Single(m_Gui.Preparing));
			Pump(() => m_Events.Contains(TestEventType.InspectionFinished), 30000);
			m_Ws.TestHelper.TestResultsSaved -= onSaved;
			Assert.NotNull(saved);
			return saved;
		}

		[Fact]
		public void TestOnTheSensorIsRecordedAndSavedAndWithoutSensorDoesNotStart()
		{
			PatientsTeam team = NewTeam("Ann", Intervals);
			TemporaryTestDataAndResultsContainer saved = RunTest(team);

			Assert.Equal(AssignState.Finished, team.Tests[0].State);
			// Only the first two events are fixed; later ones depend on timing.
			Assert.Equal(new[] { TestEventType.Started, TestEventType.InspectionStarted }, m_Events.GetRange(0, 2).ToArray());
			Assert.Contains(m_Dialogs, d => d.Contains("Inspection finished."));
			IDbDataProvider data = m_Ws.CurrentDbManager.GetDataInterface();
			// Null rather than empty is what the provider returns once the finished inspection is
			// closed.
			Assert.Null(data.GetOpenInspections());
			IContainer raw = PdsFactory.GetContainer(data.GetRawDataStream(saved.db_inspection_test_id));
			TestInfo info = (TestInfo)raw.GetFirstObject(typeof(TestInfo), true);
			Assert.Equal(MethodID.CardioMethodID, info.MethodId);
			Assert.Equal("Ann", info.Patients[0].Name);
			PatientPhysioData ppd = Assert.Single((PatientPhysioData[])raw.GetFirstObject(typeof(PatientPhysioData[]), true));
			int samples = 0;
			foreach (TorreNia.LanveMex.monitor.PhysioData.ChannelData channel in ppd.physio_data.m_channelsData.Values)
				samples += channel.GetDataCount();
			// With Intervals = 8 the range is 200 × 0.65 × 8 = 1040 to 200 × 3.0 × 8 = 4800
			// samples, summed over every channel.
			Assert.InRange(samples, 200 * 0.65 * Intervals, 200 * 3.0 * Intervals); // 200 Hz while the set intervals came
			Assert.NotNull(raw.GetFirstObject(typeof(TestResults), true));

			// With the variable cleared, the same call must fail: the second team stays Assigned,
			// the device-not-found box appears and nothing reaches Preparing.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
			PatientsTeam other = NewTeam("Bob", Intervals);
			// Cleared so the Empty assertion below sees only what this second attempt adds.
			m_Gui.Preparing.Clear();
			Assert.False(m_Ws.BeginNextTest(other));
			Assert.Equal(AssignState.Assigned, other.Tests[0].State);
			Assert.Contains(m_Dialogs, d => d.Contains("The device was not found on this computer."));
			Assert.Empty(m_Gui.Preparing);
		}

		[Fact]
		public void StopOnUnplugKeepsTheInterruptedStateAndDeviceEventIsRaised()
		{
			PatientsTeam team = NewTeam("Carl", 100);
			LogicalDeviceEventDetail detail = LogicalDeviceEventDetail.None;
			// as ProgramContext handles it
			m_Ws.DeviceEvent += delegate(LogicalDeviceEventArgs a) { detail = a.EventDetail; m_Ws.StopTest(team); };
			Assert.True(m_Ws.BeginNextTest(team));
			AssignedMethodInfo ami = team.Tests[0];
			m_Gui.Start(ami);
			// Lets the test run for half a second so it is recording when the sensor disappears.
			Pump(() => false, 500);

			SimulatedSensor.Unplug();
			// Waits up to 5 s for the DeviceEvent handler, which records the detail and stops the
			// team's test.
			Pump(() => detail != LogicalDeviceEventDetail.None, 5000);

			Assert.Equal(LogicalDeviceEventDetail.Disconnected, detail);
			// the cardio test keeps no state to resume from: it is assigned again, to start anew
			Assert.Equal(AssignState.Assigned, ami.State);
			Assert.Null(ami.m_RunningTestData.m_InterruptedTestState);
			Assert.Null(ami.m_RunningTestData.m_Test);
			Assert.Contains(TestEventType.Stopped, m_Events);
			Assert.Contains(TestEventType.InspectionAborted, m_Events);
			// Stopped and InspectionAborted without Finished show the test ended by the stop, not
			// by reaching its interval cap.
			Assert.DoesNotContain(TestEventType.Finished, m_Events);
		}

		[Fact]
		public void SavedTestOpensInTheTreeReusesItsCachedResultsAndPreviewsItsReport()
		{
			// Only the saved record id is kept; everything after is read back from the database.
			int id = RunTest(NewTeam("Dora", Intervals)).db_inspection_test_id;
			IDbDataProvider data = m_Ws.CurrentDbManager.GetDataInterface();
			// Builds a fresh container from the stored raw and processed streams on every call, so
			// the second opening sees the cache as rewritten below.
			Func<TemporaryTestDataAndResultsContainer> fromDb = delegate
			{
				InspectionTest test = new InspectionTest(id, DateTime.Now, DateTime.Now, MethodID.CardioMethodID, string.Empty);
				test.data = data.GetRawDataStream(id);
				test.cached_results = data.GetProcessedDataStream(id);
				return new TemporaryTestDataAndResultsContainer(test);
			};
			Panel doc = new Panel();
			doc.Dock = DockStyle.Fill;
			PresentationTreeCtrl tree = new PresentationTreeCtrl();
			tree.Dock = DockStyle.Left;
			m_Form.Size = new Size(1000, 700);
			m_Form.Controls.Add(doc);
			m_Form.Controls.Add(tree);
			PresentationHelper presentation = new PresentationHelper(tree, doc, m_Ws.DatabaseHelper, new DefaultMethodSettingsContextProvider());

			// processed on opening and written back; the cache, marked, is what the second opening shows
			presentation.OpenResults(new[] { fromDb() }, null);
			// Reading the cache straight from the database proves the first opening processed the
			// data and wrote the results back.
			IOutputDataCache cache = DatabaseHelper.ReadResultsCache(data.GetProcessedDataStream(id));
			CardioResults cached = Assert.IsType<CardioResults>(cache.ProcessorOutputData);
			// With Intervals = 8 this allows 6 to 9 intervals in the processed results.
			Assert.InRange(cached.CRV_INTERVALS.Length, Intervals - 2, Intervals + 1);
			// Renaming the patient only inside the cache marks it: if the second opening
			// reprocessed the raw data, its node would show "Dora" again.
			cached.Inspection.Patients[0].Name = "Dora cached";
			m_Ws.DatabaseHelper.UpdateTestResultsCache(id, cache);
			presentation.OpenResults(new[] { fromDb() }, null);
			// The tree control's inner TreeView is reached by its control name, because its nodes
			// are not exposed otherwise.
			TreeNodeCollection roots = ((TreeView)tree.Controls.Find("m_internalTree", false)[0]).Nodes;
			Assert.Equal(2, roots.Count);
			Assert.StartsWith("Dora, ", roots[0].Text);
			Assert.StartsWith("Dora cached, ", roots[1].Text);

			// the conclusion views the results open with
			Form[] views = new Form[2];
			for (int i = 0; i < 2; i++)
			{
				// Sub-node 1 of each root is the conclusion view, which must already be visible;
				// its form is read from a private field by reflection.
				IPresentationTreeNode node = ((IPresentationTreeNode)roots[i].Tag).SubNodes[1];
				Assert.True(node.ViewVisible, node.Text);
				views[i] = (Form)typeof(PresentationTreeNode).GetField("m_View", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(node);
			}
			presentation.Cascade();
			Application.DoEvents();
			// Cascading must shift the second window right and down by the same positive step.
			Assert.True(views[1].Left - views[0].Left > 0 && views[1].Left - views[0].Left == views[1].Top - views[0].Top, views[0].Bounds + " " + views[1].Bounds);
			presentation.Tile();
			Application.DoEvents();
			// Tiling must leave the two windows side by side without overlap.
			Assert.False(views[0].Bounds.IntersectsWith(views[1].Bounds), views[0].Bounds + " " + views[1].Bounds);

			// Cleared so only the preview from this report can satisfy the assertion; "preview 0"
			// would mean a preview without any page image.
			m_Dialogs.Clear();
			presentation.MakeReportForSelectedResults();
			Assert.Contains(m_Dialogs, d => d.StartsWith("preview ") && d != "preview 0");
		}

		[Fact]
		public void TeamsAreSavedWhenTheDatabaseClosesAndLoadedWhenItOpens()
		{
			PatientsTeam team = NewTeam("Eve", Intervals);
			// Id 7 and the interrupted state are set by hand so the reload can be checked field by
			// field.
			team.DbInspectionId = 7;
			team.InspectionEverStarted = true;
			team.Tests[0].State = AssignState.InterruptedButStateSaved;

			// Closing the database is what writes the teams; a new helper on the same file and
			// Open(true) read them back.
			m_Ws.DatabaseHelper.Dispose();
			m_Ws.DatabaseHelper = new ShellDatabaseHelper(m_File);
			m_Ws.Open(true);

			PatientsTeam read = Assert.Single(m_Ws.CurrentPatientsTeams.Cast());
			Assert.Equal("Eve", read[0].Name);
			Assert.Equal(7, read.DbInspectionId);
			Assert.True(read.InspectionEverStarted);
			AssignedMethodInfo ami = Assert.Single(read.Tests.Cast());
			Assert.Equal(MethodID.CardioMethodID, ami.id);
			Assert.Equal(AssignState.InterruptedButStateSaved, ami.State);
			// The reloaded method must link back through its set to the reloaded team.
			Assert.Same(read, ami.Owner.Owner);
			Assert.Equal(Intervals, Assert.IsType<TestSettings>(ami.Settings[Category.Test]).m_IntervalCountLimit);
		}

		/// <summary>
		/// Gives the test access to XMessageBox's remembered-answer store through a subclass.
		/// </summary>
		private class RememberedBox : XMessageBox
		{
			public static void Remember(string id) { SetLastResult(id, DialogResult.Yes); }
			public static DialogResult Last(string id) { return GetLastResult(id); }
		}

		[Fact]
		public void SettingsDialogSavesChangedValuesAndResetsHiddenMessages()
		{
			RememberedBox.Remember("shell_question");
			int tabs = 0;
			Timer timer = new Timer();
			timer.Interval = 100;
			// Stops itself as soon as the visible settings form is found, so the controls are set
			// and OK is clicked once.
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					ShellSettingsForm form = f as ShellSettingsForm;
					if (form == null || !form.Visible)
						continue;
					timer.Stop();
					tabs = Find<TabControl>(form, "tabCtrl").TabCount;
					Find<FontSizeSelectionControl>(form, "fontSizeSelectionControl1").SelectedFontSizeClass = FontSizeClass.Large;
					Find<ComboBox>(form, "comboBox1").SelectedIndex = 0;
					Find<CheckBox>(form, "m_enableEmulator").Checked = true;
					Find<CheckBox>(form, "checkBoxUpdatesEnabled").Checked = false;
					// Pressed before OK; the assertion that the remembered "shell_question" answer
					// is back to None depends on it.
					Find<Button>(form, "button1").PerformClick();
					Find<Button>(form, "btnOK").PerformClick();
					return;
				}
			};
			timer.Start();

			// Returns only after the timer has clicked OK inside the dialog's loop.
			Settings.RunSettingsForm(m_Form, settings_category.settings_category_operator);

			Settings work = Settings.WorkInstance;
			try
			{
				// tabs stays 0 if the timer never found the form, which fails here.
				Assert.Equal(3, tabs); // shell, device and updates: no methods tab for the operator
				Assert.Equal(DialogResult.None, RememberedBox.Last("shell_question"));
				Assert.True(DeviceSettingsSupport.getEnabled());
				Settings read = Settings.Load();
				Assert.Equal(FontSizeClass.Large, read.shell_settings.FontSizeClass);
				// The combo box's first entry is expected to save the culture "en-US".
				Assert.Equal("en-US", read.shell_settings.ShellUICultureName);
				Assert.True(read.device_settings.m_bEnableEmulator);
				Assert.False(read.update_settings.AllowUpdates);
				Assert.Equal(FontSizeClass.Large, work.shell_settings.FontSizeClass);
			}
			finally
			{
				// the program-wide font size and emulator switch back for the other tests
				work.shell_settings.FontSizeClass = FontSizeClass.Normal;
				work.shell_settings.Update();
				work.device_settings.m_bEnableEmulator = false;
				work.device_settings.Update();
				work.update_settings.AllowUpdates = true;
				Settings.SaveWorkInstance();
			}
		}

		[Fact]
		public void MethodSettingsAreSavedAndLoadedPerContext()
		{
			// The two contexts are equal except for m_AuxId, so the test shows the auxiliary id
			// alone separates stored settings.
			Context user1 = new Context("57778A66-FACF-41df-A892-7EB6ADABBB14", "set", 0, MethodID.CardioMethodID, "shell test");
			user1.m_AuxId = "guid_1";
			Context user2 = new Context(user1);
			user2.m_AuxId = "guid_2";
			IMethod method = m_Ws.MethodFactory.CreateMethod(MethodID.CardioMethodID);
			ISettingsPack pack = method.GetMethodSettings();
			((ProcessingSettings)pack[Category.Processing]).personalNorm.NormalHeartRate = 61;
			MethodSettingsManager.GetInstance().SaveSettings(user1, pack);

			// Two new packs start from the method's defaults before loading.
			ISettingsPack read1 = method.GetMethodSettings(), read2 = method.GetMethodSettings();
			// A copy of user1 is used to load, so the match is by the context's values, not by the
			// same object.
			MethodSettingsManager.GetInstance().LoadSettings(new Context(user1), read1);
			MethodSettingsManager.GetInstance().LoadSettings(user2, read2);

			Assert.Equal(61, ((ProcessingSettings)read1[Category.Processing]).PersonalNorm.NormalHeartRate);
			// The context that was never saved loads the default mid-point heart rate, not 61.
			Assert.Equal(DefaultStateMatrix.GetHeartRateMidPointForSettings(), ((ProcessingSettings)read2[Category.Processing]).PersonalNorm.NormalHeartRate);
			Assert.Equal(new[] { typeof(TorreNia.LanveMex.device.hardware.channels.IPPGChannel).FullName },
				((BasicTestSettings)read1[Category.Test]).DeviceSettings.SignalTypes);
		}
	}

	internal static class CollectionExtensions
	{
		/// <summary>
		/// Casts each element lazily while enumerating; an element of another type throws
		/// InvalidCastException only when reached.
		/// </summary>
		public static IEnumerable<T> Cast<T>(this System.Collections.IEnumerable items)
		{
			foreach (object o in items)
				yield return (T)o;
		}

		/// <summary>
		/// These overloads let call sites write Cast() without a type argument for the three
		/// collection types the tests enumerate.
		/// </summary>
		public static IEnumerable<Form> Cast(this FormCollection forms) { return Cast<Form>(forms); }
		public static IEnumerable<PatientsTeam> Cast(this TeamList teams) { return Cast<PatientsTeam>(teams); }
		public static IEnumerable<AssignedMethodInfo> Cast(this AssignedMethodSet set) { return Cast<AssignedMethodInfo>(set); }
	}
}

/*
 * Drives the database forms the way a user would and checks what they leave in the grid views and
 * in the database file. The filter and file dialogs are modal, so each test first arms a WinForms
 * timer with OnDialog and then does the action that opens the dialog. The timer ticks inside the
 * dialog's own message loop and fills it in. A filter test builds a small in-memory table. A
 * results-browser test fills a fresh database through AddTest, which records the last inspection
 * id in s_Inspection, and reads raw test data back with Raw.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.gui.controls;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.connections.vistadb;
using TorreNia.LanveMex.database.gui;
using TorreNia.LanveMex.database.gui.DbGridFilters;
using Xunit;
using CheckedListBox = TorreNia.LanveMex.common.gui.controls.CheckedListBox;
using Timer = System.Windows.Forms.Timer;
using static TorreNia.LanveMex.tests.TestControls;

namespace TorreNia.LanveMex.tests.database
{
	/// <summary>
	/// Jobs of the database forms (015 grid and filters, 002 results browser); dialogs are driven
	/// from a timer.
	/// </summary>
	public class DatabaseFormsTests
	{
		static DatabaseFormsTests()
		{
			// Every test file is made in one temporary folder; MakeFolder does nothing once the
			// folder exists, so this class and DatabaseJobsTests can both call it.
			DatabaseFixture.MakeFolder();
		}

		// Runs act on the first visible form that match accepts, from the message loop.
		private static Timer OnDialog(Predicate<Form> match, Action<Form> act)
		{
			// A WinForms timer ticks on the UI thread and keeps ticking while a modal dialog runs
			// its own loop, which is what lets it reach a dialog opened after it started.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Visible && match(form))
					{
						// Stopping before acting keeps the same dialog from being handled twice on
						// a later tick.
						timer.Stop();
						Form found = form;
						// BeginInvoke lets the tick handler return first, so act runs as a normal
						// message of the dialog's loop, and act may itself open another modal
						// dialog.
						form.BeginInvoke((MethodInvoker)delegate { act(found); });
						return;
					}
				}
			};
			timer.Start();
			// The timer is returned so a caller whose dialog may never appear can stop it.
			return timer;
		}

		// Answers the next file dialog with path.
		private static void ChooseFile(string path)
		{
			// The file dialog is matched by the full name of the form type the WinForms
			// implementation in use shows, because it is not a public type.
			OnDialog(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", f =>
			{
				foreach (Control c in f.Controls)
				{
					// The only editable drop-down on that form is taken as the file name box.
					if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
						c.Text = path;
				}
				// The path is set for all controls before any button is clicked, whatever order
				// the controls come in.
				foreach (Control c in f.Controls)
				{
					if (c is Button && (c.Text == "Save" || c.Text == "Open"))
						((Button)c).PerformClick();
				}
			});
		}

		// Double click on the header of a grid column, as the user opens its filter.
		private static void DoubleClickHeader(DbGrid grid, int column)
		{
			Rectangle cell = grid.GetCellBounds(0, column);
			// OnMouseDown is protected, so it is called through reflection; two clicks at a point
			// 4 pixels right of the column's first cell and 4 pixels above it land in the column
			// header. The call returns only after the filter dialog it opens has closed.
			typeof(DbGrid).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 2, cell.X + 4, cell.Y - 4, 0) });
		}

		[Fact]
		public void FilterDialogsBuildTheRowFilterOfTheGrid()
		{
			DataTable table = new DataTable("T");
			table.Columns.Add("NAME", typeof(string));
			table.Columns.Add("D", typeof(DateTime));
			table.Columns.Add("N", typeof(int));
			table.Rows.Add("Smith", new DateTime(2024, 3, 5), 1);
			table.Rows.Add("Smart", new DateTime(2024, 3, 20), 2);
			table.Rows.Add("Small", new DateTime(2024, 4, 2), 3);
			table.Rows.Add("Brown", new DateTime(2024, 3, 10), 4);
			using (Form form = new Form())
			{
				DbGrid grid = new DbGrid();
				grid.Dock = DockStyle.Fill;
				form.Controls.Add(grid);
				grid.DataSource = table.DefaultView;
				grid.CurrentView = table.DefaultView;
				grid.DatabaseConnector = new VistaDbConnector();
				form.Show();
				Application.DoEvents();
				// One column style is expected for each of the table's three columns.
				Assert.Equal(3, grid.GridTableStyle.GridColumnStyles.Count);

				OnDialog(f => f is DbGridFilterBaseForm, f =>
				{
					// "Sm*" keeps Smith, Smart and Small and drops Brown, so three rows remain.
					Find<TextBox>(f, "textBox_Filter").Text = "Sm*";
					((DbGridFilterBaseForm)f).AcceptButton.PerformClick();
				});
				// Each header double click must come after its OnDialog, because the modal dialog
				// opens inside this call.
				DoubleClickHeader(grid, 0);
				Assert.Equal(3, grid.CurrentView.Count);

				OnDialog(f => f is DbGridFilterBaseForm, f =>
				{
					Find<ComboBox>(f, "comboBoxOperations").SelectedItem = ">=|<=";
					Find<NullableDateTimePicker>(f, "dateValue").Value = new DateTime(2024, 3, 1);
					Find<NullableDateTimePicker>(f, "dateValue2").Value = new DateTime(2024, 3, 31);
					((DbGridFilterBaseForm)f).AcceptButton.PerformClick();
				});
				DoubleClickHeader(grid, 1);
				// Filters add up: the date range keeps Smith, Smart and Brown, but Brown is
				// already filtered out by name, so two rows remain.
				Assert.Equal(2, grid.CurrentView.Count);

				string message = null;
				OnDialog(f => f is DbGridFilterBaseForm, f =>
				{
					TextBox value = Find<TextBox>(f, "textBoxValue");
					value.Text = "two";
					// The message box opens modally inside the accept click below, so its handler
					// has to be armed before that click.
					OnDialog(b => b is XMessageBox, b =>
					{
						message = Find<Label>(b, "lblText").Text;
						Find<Button>(b, "buttonOK").PerformClick();
					});
					((DbGridFilterBaseForm)f).AcceptButton.PerformClick();
					// After the invalid number, the filter dialog is still open, so the user can
					// correct the value in place.
					Assert.True(f.Visible);
					Find<ComboBox>(f, "comboBoxOperations").SelectedItem = ">=";
					value.Text = "2";
					((DbGridFilterBaseForm)f).AcceptButton.PerformClick();
				});
				DoubleClickHeader(grid, 2);
				Assert.Equal("The value is not a valid number.", message);
				// N >= 2 on the remaining Smith (1) and Smart (2) leaves only Smart.
				Assert.Equal(1, grid.CurrentView.Count);
				Assert.Equal("Smart", grid.CurrentView[0]["NAME"]);

				grid.ResetRowFilters();
				Assert.Equal(4, grid.CurrentView.Count);
			}
		}
			/// <summary>
			/// The inspection id of the latest AddTest call; the export test derives an earlier id
			/// from it.
			/// </summary>
			private static int s_Inspection;

		// An inspection of one test of method on day, with raw data text; returns the test id.
		private static int AddTest(IDbDataProvider data, Patient patient, DateTime day, string method, string text, params Patient[] others)
		{
			// The main patient goes first in the array and the others follow, so one inspection
			// can hold several patients.
			Patient[] patients = new Patient[others.Length + 1];
			patients[0] = patient;
			others.CopyTo(patients, 1);
			s_Inspection = data.BeginInspection(day, method, false, InspectionType.none, InspectionPlace.none, patients);
			// The raw data is the ASCII text, so a later read or export can be compared with a
			// plain string; no processed data is stored.
			int test = data.SaveTestData(s_Inspection, method, day, day.AddMinutes(5), string.Empty, Encoding.ASCII.GetBytes(text), null);
			data.FinishInspection(s_Inspection, day.AddMinutes(5));
			return test;
		}

		/// <summary>
		/// The raw bytes of a test read straight from the connection; after the test is deleted the
		/// result is null.
		/// </summary>
		private static byte[] Raw(DbManager manager, int test)
		{
			return DbDataProvider.GetRawDataByteArray(test, manager.GetConnector().GetConnection());
		}

		private static SelectInspections ShowBrowser(DbManager manager, SelectInspectionsParams.ResultsFileSelectedDelegate host)
		{
			// The method list gives "cardio" index 0 and "other" index 1; the test checks index 1
			// to filter by "Other".
			SelectInspectionsParams parameters = new SelectInspectionsParams(new DbMethodData[] {
				new DbMethodData("cardio", "Cardio", false), new DbMethodData("other", "Other", false) }, true, string.Empty);
			parameters.m_FileSelectedEventHandler = host;
			IDbForm form = manager.GetFormManager().CreateForm(DbFormType.ResultsSelectionForm, GuiAccessMode.Read, null, null, parameters);
			form.Form.Show();
			Application.DoEvents();
			return (SelectInspections)form.Form;
		}

		[Fact]
		public void ResultsBrowserFindsSelectsEditsDeletesExportsAndImportsTests()
		{
			// Three tests: two are from yesterday and in the same last-week range, the second with
			// an extra patient, and one is 20 days old.
			string file = DatabaseFixture.NewFile();
			DatabaseFixture.Create(file, string.Empty);
			using (DbManager manager = DatabaseFixture.Open(file, string.Empty))
			{
				IDbDataProvider data = manager.GetDataInterface();
				Patient patient = new Patient();
				patient.Name = "Ann Smith";
				data.AddPatient(patient);
				Patient other = new Patient();
				other.Name = "Bob Jones";
				data.AddPatient(other);
				DateTime yesterday = DateTime.Today.AddDays(-1).AddHours(9);
				int first = AddTest(data, patient, yesterday, "cardio", "first");
				int second = AddTest(data, patient, yesterday.AddHours(2), "other", "second", other);
				AddTest(data, patient, DateTime.Today.AddDays(-20), "cardio", "old");

				// the last week (the filters chosen are kept in the shared settings); then only the method "Other"
				SelectInspections browser = ShowBrowser(manager, null);
				DbGrid tests = Find<DbGrid>(browser, "m_InspectionsTestsList");
				Find<CheckBox>(browser, "m_UseFilterDatesCheckBox").Checked = true;
				Find<RadioButton>(browser, "radioButtonLastWeekInspections").Checked = true;
				browser.Find();
				// Only the two tests of yesterday fall in the last week.
				Assert.Equal(2, tests.CurrentView.Count);
				Find<CheckBox>(browser, "m_UseFilterMethodicsCheckBox").Checked = true;
				Find<CheckedListBox>(browser, "m_MethodicsListBox").SetItemChecked(1, true);
				browser.Find();
				Assert.Equal(1, tests.CurrentView.Count);
				Assert.Equal(second, tests.CurrentView[0]["ID"]);
				// the side list shows both patients of the current test's inspection
				Assert.Equal(2, ((DataView)Find<DbGrid>(browser, "m_InspectionsPatientsList").DataSource).Count);
				Find<CheckBox>(browser, "m_UseFilterMethodicsCheckBox").Checked = false;
				// With the method filter off again, both recent tests are back in the grid for the
				// steps below.
				browser.Find();

				// An edit made in the grid's view is written to INSPECTIONS_TESTS, as the
				// assertion further down checks.
				tests.CurrentView[0]["COMMENTS"] = "after lunch";
				Inspection[] selected = null;
				((IDbForm)browser).OkClicked += delegate { selected = browser.GetSelectedInspections(); return true; };
				browser.SelectAllFoundTests();
				Assert.Equal(2, browser.GetSelectedCount());
				browser.ClickOK();
				Assert.Equal(2, selected.Length);
				// The selected inspections come in the grid's order, with the later test first.
				Assert.Equal("second", new StreamReader(selected[0].tests[0].data).ReadToEnd());
				Assert.Equal("first", new StreamReader(selected[1].tests[0].data).ReadToEnd());
				Assert.Equal("after lunch", DbConnectionFactory.SelectSingleValue(manager.GetConnector().GetConnection(),
					"SELECT COMMENTS FROM INSPECTIONS_TESTS WHERE ID = " + second));

				// export the highlighted test, import it into another, process a file, delete
				string[] processed = null;
				// A browser whose file-selected handler stores the names it is given, so the
				// process-from-file button can be checked.
				browser = ShowBrowser(manager, names => processed = names);
				tests = Find<DbGrid>(browser, "m_InspectionsTestsList");
				string folder = Path.GetDirectoryName(file);
				// Row 1 is the earlier test, "first", because the later one is listed first.
				tests.Select(1);
				ChooseFile(Path.Combine(folder, "{{inspect_id}}.pds2"));
				((MenuItem)typeof(SelectInspections).GetField("menuItemExportPds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser)).PerformClick();
				// The file name pattern becomes the inspection id; the three AddTest calls made
				// consecutive inspections, so the first test's id is the last id minus 2 (for
				// example 3 - 2 = 1).
				string exported = Path.Combine(folder, (s_Inspection - 2) + ".pds2");
				Assert.Equal("first", File.ReadAllText(exported));

				tests.UnSelect(1);
				tests.Select(0);
				ChooseFile(exported);
				((MenuItem)typeof(SelectInspections).GetField("menuItemImportPds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser)).PerformClick();
				// Importing the exported file into the highlighted second test gives it the same
				// raw bytes as the first.
				Assert.Equal(Raw(manager, first), Raw(manager, second));

				ChooseFile(exported);
				Find<Button>(browser, "buttonProcessFromFile").PerformClick();
				Assert.Equal(new string[] { exported }, processed);

				// The delete button asks for confirmation in a message box; Yes deletes the
				// highlighted second test.
				OnDialog(f => f is XMessageBox, f => Find<Button>(f, "buttonYes").PerformClick());
				Find<Button>(browser, "m_DeleteINspection_Button").PerformClick();
				Assert.Equal(1, tests.CurrentView.Count);
				Assert.Null(Raw(manager, second));

				// a filter change on the tests grid shows no message
				bool boxShown = false;
				Timer boxes = OnDialog(f => f is XMessageBox, f => { boxShown = true; f.Close(); });
				tests.ResetRowFilters();
				// The timer is stopped by hand because with no message box it would go on ticking
				// into later code.
				boxes.Stop();
				Assert.False(boxShown);
				browser.Close();
			}
		}
	}
}

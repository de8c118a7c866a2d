/*
 * Supplies the shell's database, GUI, monitor and device helpers for tests. ShellDatabaseHelper
 * opens its database in the constructor, so its open methods only raise the opened notification.
 * ShellGuiHelper records preparation requests, and when Start is called it installs the test's GUI
 * control into Container, removing it again on destroy. The monitor helper does nothing, and the
 * device helper only passes its form to the base class.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.connections.vistadb;
using TorreNia.LanveMex.database.gui.home;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.shell.physio.common.workspace;

namespace TorreNia.LanveMex.tests.shell
{
	/// <summary>
	/// The shell's hooks as a program fills them: a database helper on one opened user database, a GUI helper
	/// whose start control the test presses and that shows the test's own GUI in its container, no monitors.
	/// </summary>
	public class ShellDatabaseHelper : DatabaseHelper
	{
		public ShellDatabaseHelper(string file)
		{
			// The file is created only if it is missing, without security or dictionaries, and is
			// then opened under the machine name shell-machine; an existing file is reused.
			m_CurrentDbManager = new DbManager(typeof(DbFormManagerHome));
			VistaDbCreationParameters parameters = new VistaDbCreationParameters();
			parameters.DatabaseFileName = file;
			parameters.FileDbmsPasswordOverride = string.Empty;
			parameters.UseSecurity = false;
			parameters.FillDataBaseDictionaries = false;
			if (!File.Exists(file))
				m_CurrentDbManager.CreateDatabase(DatabaseFormat.FormatVistaDB, parameters);
			m_CurrentDbManager.OpenDatabase(DatabaseFormat.FormatVistaDB, parameters, "shell-machine");
		}

		/// <summary>
		/// The database is already open from the constructor, so both overrides just raise the
		/// opened notification.
		/// </summary>
		public override void OpenCurrentDatabaseNoWarnings() { OnDatabaseOpened(); }
		public override void OpenCurrentDatabase() { OnDatabaseOpened(); }
	}

	public class ShellGuiHelper : PhysioGuiHelper
	{
		public List<AssignedMethodInfo> Preparing = new List<AssignedMethodInfo>();
		/// <summary>
		/// Must be set before Start, since InstallControl adds the GUI to it.
		/// </summary>
		public Control Container;
		public override void SelectPhysioGuiForCurrentTeam(AssignedMethodInfo ami) { }
		protected override void ConstructRecordingPreparationPhysioGui(AssignedMethodInfo ami) { Preparing.Add(ami); }

		// as the personal program's helper does
		protected override void ConstructRealTestPhysioGui(AssignedMethodInfo ami)
		{
			IPhysioGui gui = ami.m_RunningTestData.m_Test.GetPhysioGui();
			// A test without a GUI, or whose GUI has no control, gets nothing installed.
			if (gui != null && gui.Control != null)
				InstallControl(gui.Control, ami);
		}

		protected override void InstallControl(Control gui_control, AssignedMethodInfo ami)
		{
			gui_control.Dock = DockStyle.Fill;
			Container.Controls.Add(gui_control);
			// Storing the control here is what lets DestroyPhysioGui find and remove it later.
			ami.m_RunningTestData.m_PhysioGuiContainerControl = gui_control;
		}

		public override void DestroyPhysioGui(AssignedMethodInfo ami)
		{
			Control gui = ami.m_RunningTestData.m_PhysioGuiContainerControl;
			if (gui != null)
			{
				Container.Controls.Remove(gui);
				gui.Dispose();
				// Clearing the reference makes a second destroy do nothing.
				ami.m_RunningTestData.m_PhysioGuiContainerControl = null;
			}
		}
		/// <summary>
		/// Exposes the base class's protected step that replaces the start control with the test's
		/// GUI, as pressing the start control would.
		/// </summary>
		public void Start(AssignedMethodInfo ami) { DestroyTestStartControlAndConstructRealPhysioGui(ami); }
	}

	public class ShellMonitorHelper : PhysioMonitorHelper
	{
		public override void SelectPhysioMonitorForCurrentTeam(AssignedMethodInfo ami, TorreNia.LanveMex.common.data.Patient patient) { }
		public override void ConstructPhysioMonitors(AssignedMethodInfo ami) { }
		public override void DestroyPhysioMonitors(AssignedMethodInfo ami) { }
	}

	public class ShellDeviceHelper : DeviceHelper
	{
		public ShellDeviceHelper(Form form) : base(form) { }
	}
}

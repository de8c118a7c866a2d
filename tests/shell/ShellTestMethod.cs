using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.connections.vistadb;
using TorreNia.LanveMex.database.gui.home;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.factory;
using TorreNia.LanveMex.methods.core.oldpds;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.script;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.shell.physio.common.workspace;
using MethodInfo = TorreNia.LanveMex.methods.core.MethodInfo;
using TestInfo = TorreNia.LanveMex.methods.core.data.TestInfo;

namespace TorreNia.LanveMex.tests.shell
{
	/// <summary>
	/// A small method for the shell's tests (the cardio plug-in is built apart): a recording test of one atom that
	/// lasts Duration ms on a PPG channel, a processor that counts the recorded samples, a one-table presentation,
	/// a dynamics view for two results or more and a report builder that records its use.
	/// </summary>
	public class ShellMethod : IMethod
	{
		public const string Id = "shell-test-method";
		public static int Duration = 1500;
		public static int Previews;
		public static List<IPresentationTreeNode> Nodes = new List<IPresentationTreeNode>();
		public static List<string> Cells = new List<string>();

		public static MethodInfo Info()
		{
			MethodInfo mi = new MethodInfo();
			mi.m_id = Id;
			mi.m_Title = mi.m_Alias = "Shell test";
			mi.m_Settings = new ShellMethod().GetMethodSettings();
			return mi;
		}

		public string GetMethodID() { return Id; }
		public IMethodInfo GetMethodInfo() { return Info(); }

		public ISettingsPack GetMethodSettings()
		{
			SettingsPack pack = new SettingsPack();
			BasicTestSettings test = new BasicTestSettings(Id);
			test.DeviceSettings.SignalTypes = new string[] { typeof(IPPGChannel).FullName };
			pack.Add(test);
			pack.Add(new CountSettings());
			return pack;
		}

		public ITest CreateTestObject() { return new RecordingTest(); }
		public IMethodDataProcessor CreateMethodDataProcessor() { return new Counter(); }
		public IMethodDataPresentation CreateMethodDataPresentation() { return new Table(); }
		public IMethodDynamicsPresentation CreateMethodDynamicsPresentation() { return new Dynamics(); }
		public IMethodReportBuilder CreateMethodReportRenderer() { return new Report(); }
		public IOldPdsMethodAdaptor CreateOldPdsMethodAdaptor() { return null; }

		private class RecordingTest : Test
		{
			protected override string GetMethodAlias() { return "Shell test"; }
			protected override void InitializeContent() { AtomsSourceList.Add(new Atom(new Stimulus(), new Reaction())); }
			protected override IPatientGui CreatePatientGui(PatientWithWorkplace pww) { return null; }

			protected override bool RunAtom(IAtom atom)
			{
				return !StopThread.WaitOne(Duration, false);
			}
		}

		public class CountSettings : BasicProcessingSettings
		{
			public int Scale = 1;
			public CountSettings() : base(Id) { }
			public override object Clone() { CountSettings c = new CountSettings(); c.Scale = Scale; return c; }
			public override void CopyFrom(ISettings source) { Scale = ((CountSettings)source).Scale; }
			public override bool Equals(object obj) { return obj is CountSettings && ((CountSettings)obj).Scale == Scale; }
			public override int GetHashCode() { return Scale; }
		}

		public class Output : IOutputData, ISingleMethodOutputData
		{
			public TestInfo Info;
			public int Samples;
			public ISettings Settings;
			public ISingleMethodOutputData SingleMethodData { get { return this; } set { } }
			public ISingleMethodOutputData[] AllTestsData { get { return null; } set { } }
			public TestInfo TestInfo { get { return Info; } }
			public ISettings ProcessingSettings { get { return Settings; } set { Settings = value; } }
		}

		public static int Runs;

		private class Counter : IMethodDataProcessor
		{
			private CountSettings m_Settings = new CountSettings();
			public int Version { get { return 1; } }

			public IOutputData ProcessData(IInputData data)
			{
				Interlocked.Increment(ref Runs);
				IContainer c = data.data[0].container;
				Output o = new Output();
				o.Info = (TestInfo)c.GetFirstObject(typeof(TestInfo), true);
				foreach (PatientPhysioData p in (PatientPhysioData[])c.GetFirstObject(typeof(PatientPhysioData[]), true))
					foreach (TorreNia.LanveMex.monitor.PhysioData.ChannelData channel in p.physio_data.m_channelsData.Values)
						o.Samples += channel.GetDataCount() * m_Settings.Scale;
				return o;
			}

			public void GetScriptInputData(ParamArray script_data) { }
			public IMethodDataConverter GetDataConverter(object param) { return null; }
			public ISettings Get() { return m_Settings; }
			public void Set(ISettings settings) { m_Settings = (CountSettings)settings; }
			public void Set(ISettingsPack pack) { Set(pack[Category.Processing]); }
			public Category GetCategory() { return Category.Processing; }
			public void Dispose() { }
		}

		private class Table : IMethodDataPresentation
		{
			public bool MakePresentation(IOutputData results, IPresentationTreeNode node, ISettingsPack settings)
			{
				Nodes.Add(node);
				Cells.Add(((Output)results).Samples.ToString());
				node.AddNode("Samples").AddTable("Samples", 1, 1)[0, 0] = Cells[Cells.Count - 1];
				return true;
			}

			public ISettings Get() { return null; }
			public void Set(ISettings settings) { }
			public void Set(ISettingsPack pack) { }
			public Category GetCategory() { return Category.Presentation; }
			public void Dispose() { }
		}

		private class Dynamics : IMethodDynamicsPresentation
		{
			public bool MakePresentation(IOutputData[] processed_data, IPresentationTreeNode node) { return true; }
			public bool SupportSingleResultDynamics { get { return false; } }
			public void Dispose() { }
		}

		private class Report : IMethodReportBuilder
		{
			public IReport Generate(IOutputData results, ISettingsPack settings) { return null; }
			public void Preview(IReportRenderingSite site) { Previews++; }
			public void SetGlobalOptions(IGlobalReportOptions grs) { }
			public Form PreviewNonModal(IReportRenderingSite site) { return null; }
			public void Print(IReportRenderingSite site, IPrinterInfo printer, bool bSilent) { }
			public void Save(IReportRenderingSite site, ReportFormat format, string fileName, bool showDialog) { }
			public ISettings Get() { return null; }
			public void Set(ISettings settings) { }
			public void Set(ISettingsPack pack) { }
			public Category GetCategory() { return Category.Report; }
			public void Dispose() { }
		}
	}

	public class ShellMethodFactory : IMethodFactory
	{
		public void Rescan() { }
		public void RegisterMethod(string method_id, string registration_info) { }
		public void UnregisterMethod(string method_id, string registration_info) { }
		public IMethod CreateMethod(string method_id) { return method_id == ShellMethod.Id ? new ShellMethod() : null; }
		public IMethodInfo GetMethodInfo(string method_id) { return method_id == ShellMethod.Id ? ShellMethod.Info() : null; }
		public IMethodInfo[] GetAvailableMethods() { return new IMethodInfo[] { ShellMethod.Info() }; }
	}

	/// <summary>
	/// The shell's hooks as a program fills them: a database helper on one opened user database, a GUI helper
	/// whose start control is started at once, no monitors.
	/// </summary>
	public class ShellDatabaseHelper : DatabaseHelper
	{
		public ShellDatabaseHelper(string file)
		{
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

		public override void OpenCurrentDatabaseNoWarnings() { OnDatabaseOpened(); }
		public override void OpenCurrentDatabase() { OnDatabaseOpened(); }
	}

	public class ShellGuiHelper : PhysioGuiHelper
	{
		public List<AssignedMethodInfo> Preparing = new List<AssignedMethodInfo>();
		public override void SelectPhysioGuiForCurrentTeam(AssignedMethodInfo ami) { }
		protected override void ConstructRecordingPreparationPhysioGui(AssignedMethodInfo ami) { Preparing.Add(ami); }
		protected override void ConstructRealTestPhysioGui(AssignedMethodInfo ami) { }
		protected override void InstallControl(Control gui_control, AssignedMethodInfo ami) { }
		public override void DestroyPhysioGui(AssignedMethodInfo ami) { }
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

/*
 * Exercises seven jobs of the methods core as xUnit facts, each working in its own temporary
 * folder that the constructor creates and Dispose deletes. The plug-in fact compiles C# source
 * into a DLL beside the core assembly and makes the method factory rescan. The engine facts run a
 * three-atom RecordingTest against a fake Dispatcher whose samples equal their own index, save the
 * result into a container and parse it back for the processor. The other facts cover report
 * export, settings packs and their XML round trip, hand-written old-format files, and pulse fronts
 * from the simulated sensor, which gets an RR file through an environment variable that Dispose
 * clears.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.USBlib;
using Microsoft.CSharp;
using TorreNia.LanveMex;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.factory;
using TorreNia.LanveMex.methods.core.oldpds;
using TorreNia.LanveMex.methods.core.presentation.report;
using TorreNia.LanveMex.methods.core.presentation.report.built_in;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.processing;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.methods.core.test.realtime;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.pds;
using Xunit;
using OldTestInfo = TorreNia.LanveMex.methods.core.oldpds.TestInfo;
using TestInfo = TorreNia.LanveMex.methods.core.data.TestInfo;
using IDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace TorreNia.LanveMex.tests.methods
{
	/// <summary>
	/// The jobs of the methods core, one test each.
	/// </summary>
	[Collection("simulated sensor")]
	public class MethodsCoreTests : IDisposable
	{
		/// <summary>
		/// Unique per instance because xUnit creates a new class instance for every fact, so facts
		/// never share files.
		/// </summary>
		private readonly string m_Home = Path.Combine(Path.GetTempPath(), "methods-" + Guid.NewGuid().ToString("N"));

		public MethodsCoreTests()
		{
			Directory.CreateDirectory(m_Home);
		}

		public void Dispose()
		{
			// Environment variables are process-wide, so clearing this keeps the realtime fact's
			// RR file from affecting later uses of the simulated sensor in the same process.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
			// An IOException here, for example from a file still held open, is swallowed so
			// cleanup cannot fail a fact that already passed.
			try { Directory.Delete(m_Home, true); } catch (IOException) { }
		}

		// ---- job 1: plug-ins ----

		private const string PLUGIN = @"
using TorreNia.LanveMex.methods.core; using TorreNia.LanveMex.methods.core.factory; using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.test; using TorreNia.LanveMex.methods.core.processing; using TorreNia.LanveMex.methods.core.oldpds;
using TorreNia.LanveMex.methods.core.package; using TorreNia.LanveMex.methods.core.presentation.report;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
public class PlugFactory : MethodFactory_Base { public override IMethod CreateMethod() { return new PlugMethod(); } }
public class Proc : BasicProcessingSettings { public Proc() : base(""plug"") {} public override object Clone() { return new Proc(); }
  public override bool Equals(object o) { return o is Proc; } public override int GetHashCode() { return 1; } }
class T : Test { protected override string GetMethodAlias() { return ""Plug""; } protected override void InitializeContent() {} }
class P : BasicDataProcessor { protected override string GetMethodAlias(string id) { return id; } protected override string GetMethodTitle(string id) { return id; }
  public override ISettings Get() { return null; } public override void Set(ISettings s) {} }
class Pres : IMethodDataPresentation { public bool MakePresentation(IOutputData d, IPresentationTreeNode n, ISettingsPack s) { return true; }
  public ISettings Get() { return null; } public void Set(ISettings s) {} public void Set(ISettingsPack p) {} public Category GetCategory() { return Category.Presentation; } public void Dispose() {} }
class R : BasicReport { public R() : base(""plug"") {} public override void PrepareMethodSpecificReport() {} protected override string GetReportDocumentName() { return ""r""; } }
public class PlugMethod : IMethod {
  public string GetMethodID() { return ""plug""; }
  public IMethodInfo GetMethodInfo() { MethodInfo mi = new MethodInfo(); mi.m_id = ""plug""; mi.m_Alias = ""Plug""; mi.m_Settings = GetMethodSettings(); mi.m_semantic_package = PackageFactory.Other; return mi; }
  public ISettingsPack GetMethodSettings() { SettingsPack p = new SettingsPack(); p.Add(new BasicTestSettings(""plug"")); p.Add(new Proc()); return p; }
  public ITest CreateTestObject() { return new T(); } public IMethodDataProcessor CreateMethodDataProcessor() { return new P(); }
  public IMethodDataPresentation CreateMethodDataPresentation() { return new Pres(); } public IMethodDynamicsPresentation CreateMethodDynamicsPresentation() { return null; }
  public IMethodReportBuilder CreateMethodReportRenderer() { return new R(); } public IOldPdsMethodAdaptor CreateOldPdsMethodAdaptor() { return null; } }";

		[Fact]
		public void FactoryFindsMethodPluginNextToProgramAndNoneInEmptyFolder()
		{
			// CodeBase gives the folder the assembly was loaded from even when the test runner
			// shadow-copies it, so the DLL lands where the program's own assemblies are.
			string bin = Path.GetDirectoryName(new Uri(typeof(MethodFactory).Assembly.CodeBase).LocalPath);
			string plugin = Path.Combine(bin, "method.cardio.testplugin.dll");
			// These references must cover every namespace that the PLUGIN source uses; a missing
			// one shows up as compile errors in the next assert.
			CompilerParameters cp = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll", "System.Drawing.dll",
				Path.Combine(bin, "lanvemex.core.dll"), Path.Combine(bin, "stubs.dll") }, plugin);
			CompilerResults cr = new CSharpCodeProvider().CompileAssemblyFromSource(cp, PLUGIN);
			// Joins every compiler error into the assert message so a broken PLUGIN source shows
			// why it failed.
			Assert.False(cr.Errors.HasErrors, string.Join("\n", cr.Errors.Cast<CompilerError>().Select(e => e.ToString())));
			try
			{
				MethodFactory factory = MethodFactory.GetInstance();
				// GetInstance returns a shared factory that may have scanned before the DLL
				// existed, so Rescan is needed before the new method can be listed.
				factory.Rescan();
				Assert.Contains("plug", factory.GetAvailableMethods().Select(m => m.id));
				Assert.Equal("PlugMethod", factory.CreateMethod("plug").GetType().Name);
				// The instance handed out by GetInstance must be the same object that WorkInstance
				// returns.
				Assert.Same(factory, MethodFactory.WorkInstance);
			}
			finally
			{
				// Deleted in finally so that a failing assert does not leave the plug-in behind
				// for later scans.
				File.Delete(plugin);
			}

			// A factory over the empty temporary folder lists nothing, and lookups by ID return
			// null instead of throwing.
			MethodFactory empty = new MethodFactory(m_Home);
			Assert.Empty(empty.GetAvailableMethods());
			Assert.Null(empty.CreateMethod(MethodID.CardioMethodID));
			Assert.Null(empty.GetCardioMethodInfo());
		}

		// ---- jobs 2 and 3: the test engine, its saved data and their processing ----

		private class Dispatcher : IPhysioDataDispatcher
		{
			/// <summary>
			/// The shared store that both the test engine and the saved container read from.
			/// </summary>
			public readonly PhysioData Data = new PhysioData();
			/// <summary>
			/// Number of samples recorded so far; it is both the value of the next sample and its
			/// time in seconds.
			/// </summary>
			private int m_Count;

			public Dispatcher()
			{
				// One channel, "ch", tagged as a PPG channel; the processor later reports it as a
				// pulse wave.
				Data.AddChannelData("ch", "dev", 1.0, 12, typeof(IPPGChannel).FullName);
			}

			// One sample a second; each sample holds its own index.
			public void Record(int n)
			{
				// After Record(50), for example, Record(100) appends the values 50..149 and stamps
				// the block 150 × 1 000 000, the end time of its last sample at one sample per
				// second.
				int[] block = Enumerable.Range(m_Count, n).ToArray();
				m_Count += n;
				Data.GetChannelData("ch").AddData(block, m_Count * 1000000L);
			}

			/// <summary>
			/// Each call adds one marker; the first fact counts the engine's calls through
			/// m_markersHash.
			/// </summary>
			public long AddSynchroMark() { return Data.CreateMarker().m_id; }
			public PhysioData GetPhysioDataToSave() { return Data; }
			public IMonitor GetMonitor() { return null; }
			public IDevice GetDevice() { return null; }
			public void Start() { }
			/// <summary>
			/// Stop rebuffers the received data, so it must come after the last Record and before
			/// the data is saved.
			/// </summary>
			public void Stop() { Data.ReBufferReceivedData(); }
			public void Close() { }
		}

		private class RecordingTest : Test
		{
			public Dispatcher Dispatcher;
			/// <summary>
			/// -1 never equals a done count, so all atoms run; 1 blocks on the second atom.
			/// </summary>
			public int StopAtAtom = -1;
			/// <summary>
			/// Signalled when RunAtom reaches StopAtAtom, so the fact can interrupt at a known
			/// point instead of racing the test thread.
			/// </summary>
			public readonly ManualResetEvent Waiting = new ManualResetEvent(false);

			protected override string GetMethodAlias() { return "Rec"; }

			protected override void InitializeContent()
			{
				// Three atoms, so progress moves in thirds and there are six sync marks in all.
				for (int i = 0; i < 3; i++)
					AtomsSourceList.Add(new Atom(new Stimulus(), new Reaction()));
			}

			/// <summary>
			/// No patient window is needed in a headless run.
			/// </summary>
			protected override IPatientGui CreatePatientGui(PatientWithWorkplace pww) { return null; }

			// The patient's part of an atom records 100 samples; at StopAtAtom it waits to be stopped.
			protected override bool RunAtom(IAtom atom)
			{
				// AtomsDoneList.Count is the index of the atom about to run; with StopAtAtom 1 the
				// first atom records and the second blocks.
				if (AtomsDoneList.Count == StopAtAtom)
				{
					Waiting.Set();
					// Blocks until Interrupt sets StopThread; returning false leaves the atom
					// undone, which the interrupted state later shows.
					StopThread.WaitOne();
					return false;
				}
				Dispatcher.Record(100);
				return true;
			}
		}

		private static RecordingTest OpenTest(List<TestEventType> events, ManualResetEvent finished, int stopAtAtom)
		{
			RecordingTest t = new RecordingTest { Dispatcher = new Dispatcher(), StopAtAtom = stopAtAtom };
			t.TestEvent += delegate(TestEventArgs e)
			{
				// Events can come from the test thread, so the list is locked while it grows.
				lock (events) events.Add(e.TestEvent);
				// RunAndSave waits on this event before it finishes the test and saves it.
				if (e.TestEvent == TestEventType.Finished) finished.Set();
			};
			t.Set(new BasicTestSettings("rec.method"));
			// The 50 samples recorded before Open place the first atom's start mark after sample
			// 50, which the processor fact checks.
			t.Dispatcher.Record(50);
			t.Open(new TestParameters { param = "ami", patients = new[] { new PatientWithWorkplace(new Patient(), null, t.Dispatcher, null) } });
			t.Run();
			return t;
		}

		// Runs the three atoms of a test and saves it as the program does: test info, physio data, the test's own data.
		private static byte[] RunAndSave(List<TestEventType> events, out RecordingTest test)
		{
			ManualResetEvent finished = new ManualResetEvent(false);
			test = OpenTest(events, finished, -1);
			// The ten-second limit makes a hung engine fail the fact instead of blocking the run.
			Assert.True(finished.WaitOne(10000));
			test.Finish();
			// 50 more samples after the last atom give 400 in all: 50 + 3 × 100 + 50.
			test.Dispatcher.Record(50);
			test.Dispatcher.Stop();

			IContainer c = PdsFactory.GetContainer();
			c.AddObject(new TestInfo { MethodId = "rec.method", Patients = new[] { new Patient { Name = "Ivanov" } }, Comment = "before" });
			// The processor fact reads back patient id 7.
			c.AddObject(new[] { new PatientPhysioData(7, test.Dispatcher.GetPhysioDataToSave()) });
			test.SaveData(c);
			MemoryStream ms = new MemoryStream();
			// Written out to bytes so the facts read a container parsed from the stream, not the
			// one built in memory.
			c.Write(ms);
			return ms.ToArray();
		}

		[Fact]
		public void TestRunsAtomsWithEventsAndMarksSavesItsDataAndKeepsStateWhenInterrupted()
		{
			List<TestEventType> events = new List<TestEventType>();
			RecordingTest test;
			IContainer c = PdsFactory.GetContainer(new MemoryStream(RunAndSave(events, out test)));

			// One ProgressStep for each atom, between Started and Finished.
			Assert.Equal("Started ProgressStep ProgressStep ProgressStep Finished", string.Join(" ", events));
			// A begin and an end mark for each of the three atoms.
			Assert.Equal(6, test.Dispatcher.Data.m_markersHash.Count);
			TestResults results = (TestResults)c.GetFirstObject(typeof(TestResults));
			Assert.Equal("rec.method", results.Settings.GetMethodId());
			// Marker ids run from 1 to 6 in atom order, so each atom's begin and end marks follow
			// those of the atom before it.
			Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6 }, results.Atoms.SelectMany(a => new[] { ((Stimulus)a.stimulus).PhSyncBegin, ((Stimulus)a.stimulus).PhSyncEnd }));

			List<TestEventType> stopped = new List<TestEventType>();
			// Stopping at atom 1 lets exactly one atom finish before the interruption.
			RecordingTest interrupted = OpenTest(stopped, new ManualResetEvent(false), 1);
			Assert.True(interrupted.Waiting.WaitOne(10000));
			interrupted.Interrupt();
			Assert.Equal("Started ProgressStep Stopped", string.Join(" ", stopped));
			InterruptedTestState state = (InterruptedTestState)interrupted.GetInterruptedTestState();
			// One atom is done and two are left, so the saved progress is 1/3, checked to four
			// places.
			Assert.Equal(new[] { 1, 2 }, new[] { state.AtomsDoneList.Length, state.AtomsSourceList.Length });
			Assert.Equal(1f / 3, state.Progress, 4);
		}

		private class Processor : BasicDataProcessor
		{
			/// <summary>
			/// The fact casts the result of ProcessData to this type, so this output object is set
			/// up in the constructor.
			/// </summary>
			public Processor() { m_ProcessorOutputData = new BasicSingleMethodOutData(); }
			/// <summary>
			/// The prefix proves that TestInfo.MethodAlias is built by this override.
			/// </summary>
			protected override string GetMethodAlias(string id) { return "alias of " + id; }
			protected override string GetMethodTitle(string id) { return id; }
			public override ISettings Get() { return null; }
			public override void Set(ISettings settings) { }
		}

		[Fact]
		public void ProcessorGivesTestInfoResultsAndPhysioDataCutBetweenMarks()
		{
			RecordingTest test;
			IContainer c = PdsFactory.GetContainer(new MemoryStream(RunAndSave(new List<TestEventType>(), out test)));
			ExtraDatabaseFields fields = new ExtraDatabaseFields();
			// The container's comment is "before"; the output must carry this database value
			// instead.
			fields["COMMENTS"] = "from the database";

			BasicSingleMethodOutData output = (BasicSingleMethodOutData)new Processor().ProcessData(new InputData(new[] { c }, new IExtraDatabaseFields[] { fields }));

			Assert.Equal("alias of rec.method", output.TestInfo.MethodAlias);
			Assert.Equal("from the database", output.Inspection.Comment);
			Assert.Equal("rec.method", output.TestSettings.GetMethodId());
			Assert.Equal(7, output.signals[0].patient_id);
			// 400 = 50 before Open + 3 atoms × 100 + 50 after Finish.
			Assert.Equal(400, output.signals[0].signals[0].data.Length);
			Assert.Equal("Pulse wave", output.signals[0].signals[0].SignalTypeName);
			// the first atom began after sample 50 and the last ended after sample 350
			float[] cut = BasicDataProcessor.GetRelevantPhysioData(c)[0].physio_data.GetChannelData("ch").GetDataAsFloat();
			// Sample values equal their index, so the first kept value shows where the cut began;
			// the range allows a sample or two of slack in where a mark falls.
			Assert.InRange(cut.First(), 48, 50);
			Assert.InRange(cut.Last(), 349, 351);
		}

		// ---- job 4: report ----

		private class Report : BasicReport
		{
			public Report() : base("rep") { }

			public override void PrepareMethodSpecificReport()
			{
				IReportPage page = ReportingUtils.GetPageWithFooter(m_ReportWrapper, 0, 1, true, "Ivanov", new DateTime(2020, 1, 2, 10, 30, 0), "HRV");
				ReportingUtils.AddTorreNiaLogo(page, page.Margins.Left, page.Margins.Top, 4.5f);
				page.AddTextBox(6, 3, 8, 1).Text = "Results";
			}

			/// <summary>
			/// This name becomes the title of the preview window, which the fact checks.
			/// </summary>
			protected override string GetReportDocumentName() { return "HRV report"; }
		}

		[Fact]
		public void ReportPreviewsPrintsAndSavesAsRtfHtmlAndPdf()
		{
			using (Report report = new Report())
			{
				// Generate runs before any preview, save or print; it gets no output data, only an
				// empty settings pack.
				report.Generate(null, new SettingsPack());
				Report_UTest_DummyRenderingSite site = new Report_UTest_DummyRenderingSite();
				using (Form preview = report.PreviewNonModal(site))
				{
					// WaitOne(0) only tests the event, so rendering must already be complete when
					// PreviewNonModal returns.
					Assert.True(site.RenderingCompleteEvent.WaitOne(0));
					Assert.Equal("HRV report", preview.Text);
				}
				// Expected opening bytes for each format; Doc is written as RTF.
				string[] heads = { "{\\rtf1", "<!DOCTYPE html>", "%PDF-" };
				ReportFormat[] formats = { ReportFormat.Doc, ReportFormat.Html, ReportFormat.Pdf };
				for (int i = 0; i < formats.Length; i++)
				{
					string file = Path.Combine(m_Home, "report" + i);
					report.Save(site, formats[i], file, false);
					// Only as many bytes as the expected head are decoded as ASCII and compared.
					Assert.StartsWith(heads[i], Encoding.ASCII.GetString(File.ReadAllBytes(file), 0, heads[i].Length));
				}
				// This machine has no printer: the print job reaches the framework, which refuses it.
				Assert.Throws<System.Drawing.Printing.InvalidPrinterException>(() => report.Print(site, null, true));
				// cancelling the print dialog prints nothing
				System.Windows.Forms.Timer cancel = new System.Windows.Forms.Timer();
				// A WinForms timer ticks on the UI thread even while the modal print dialog runs
				// its own message loop, so it can close that dialog.
				cancel.Interval = 100;
				cancel.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
						if (f.Modal)
						{
							cancel.Stop();
							// Setting DialogResult on a modal form closes it; the timer is stopped
							// first so it cannot tick again.
							f.DialogResult = DialogResult.Cancel;
							return;
						}
				};
				cancel.Start();
				// Blocks in the dialog until the timer cancels it; the fact passes if this returns
				// without an exception.
				report.Print(site, null, false);
				cancel.Stop();
			}
		}

		// ---- job 5: settings ----

		public class CountSettings : BasicTestSettings
		{
			public int m_Count = 5;
			public CountSettings() : base("count.method") { }
			public override object Clone() { CountSettings c = new CountSettings(); c.CopyFrom(this); return c; }
			/// <summary>
			/// Chains to the base class so that its fields are copied along with m_Count.
			/// </summary>
			public override void CopyFrom(ISettings s) { base.CopyFrom(s); m_Count = ((CountSettings)s).m_Count; }
			public override bool Equals(object o) { return base.Equals(o) && ((CountSettings)o).m_Count == m_Count; }
			/// <summary>
			/// Equal objects share m_Count, so this hash stays consistent with Equals.
			/// </summary>
			public override int GetHashCode() { return m_Count; }
		}

		public class Smoothing : BasicProcessingSettings
		{
			public double m_Window = 2.5;
			public Smoothing() : base("count.method") { }
			public override object Clone() { return new Smoothing { m_Window = m_Window }; }
			public override void CopyFrom(ISettings s) { m_Window = ((Smoothing)s).m_Window; }
			public override bool Equals(object o) { return o is Smoothing && ((Smoothing)o).m_Window == m_Window; }
			/// <summary>
			/// A constant hash is consistent with any Equals.
			/// </summary>
			public override int GetHashCode() { return 0; }
		}

		[Fact]
		public void SettingsPackClonesComparesAndRoundTripsXmlAndSettingsPageRefusesOutOfRangeNumber()
		{
			SettingsPack pack = new SettingsPack();
			pack.Add(new CountSettings { m_Count = 9 });
			pack.Add(new Smoothing { m_Window = 4 });
			// The Test category holds the CountSettings added above; the extension casts it to
			// ITestSettings to reach its device settings.
			pack[Category.Test].DeviceSettings().SignalTypes = new[] { typeof(IPPGChannel).FullName };
			SettingsPack copy = (SettingsPack)pack.Clone();
			Assert.Equal(pack, copy);
			// Clone must copy the runtime settings rather than share them, so that editing the
			// copy leaves the original alone.
			Assert.NotSame(pack[Category.Runtime], copy[Category.Runtime]);
			((Smoothing)copy[Category.ProcessingSettings]).m_Window = 5;
			// Changing one field of the copy makes the packs differ, which shows that pack
			// equality compares the processing settings by value.
			Assert.NotEqual(pack, copy);

			// stored as MethodSettingsManager does: one XML node per category, loaded back into the method's defaults
			string file = Path.Combine(m_Home, "method.#0.xml");
			SettingsPack loaded = new SettingsPack();
			// loaded starts from the defaults (5 and 2.5), so equality afterwards proves the
			// values came from the XML.
			loaded.Add(new CountSettings());
			loaded.Add(new Smoothing());
			foreach (ISettings s in pack)
				Config.configs[file].SaveObject(s, "Method." + s.GetCategory() + ".0", "Method", s.GetCategory().ToString());
			foreach (ISettings s in loaded)
				s.CopyFrom((ISettings)Config.configs[file].LoadObject("Method." + s.GetCategory() + ".0", s.GetType()));
			Assert.Equal(pack, loaded);
			Assert.Equal(typeof(IPPGChannel).FullName, loaded[Category.Test].DeviceSettings().SignalTypes.Single());

			using (UserControl page = new UserControl())
			{
				TextBox box = new TextBox();
				page.Controls.Add(box);
				// The one delegate serves both directions: Exchange moves m_Count into or out of
				// the box, and Validate checks it against the range 1 to 20.
				BasicSettingsUI ui = new BasicSettingsUI(page, delegate(DataExchangeContext dx, ISettings data)
				{
					CountSettings s = (CountSettings)data;
					dx.Exchange(box, ref s.m_Count);
					dx.Validate(box, s.m_Count, 1, 20);
				});
				ui.SetPreferences(pack[Category.Test]);
				Assert.Equal("9", box.Text);
				// 21 is one past the upper bound.
				box.Text = "21";
				var refused = Assert.Throws<TorreNia.LanveMex.methods.core.settings.InvalidUserInputException>(() => ui.GetPreferences());
				Assert.Same(box, refused.m_FailingControl);
				// The message names the bound that was broken.
				Assert.Contains("20", refused.Message);
			}
		}

		// ---- job 6: old-format files ----

		private class Adaptor : IOldPdsMethodAdaptor
		{
			public GroupedBlocks Blocks;
			/// <summary>
			/// Keeps the parsed blocks for the fact to inspect and returns one marker object that
			/// must end up in the container.
			/// </summary>
			public List<object> Convert(GroupedBlocks blocks) { Blocks = blocks; return new List<object> { "converted" }; }
		}

		private class OldMethod : IMethod
		{
			public Adaptor Adaptor = new Adaptor();
			public IOldPdsMethodAdaptor CreateOldPdsMethodAdaptor() { return Adaptor; }
			/// <summary>
			/// Only the adaptor is used when an old file is read; every other member throws, so an
			/// unexpected call fails the fact.
			/// </summary>
			public string GetMethodID() { throw new NotSupportedException(); }
			public IMethodInfo GetMethodInfo() { throw new NotSupportedException(); }
			public ISettingsPack GetMethodSettings() { throw new NotSupportedException(); }
			public ITest CreateTestObject() { throw new NotSupportedException(); }
			public IMethodDataProcessor CreateMethodDataProcessor() { throw new NotSupportedException(); }
			public IMethodDataPresentation CreateMethodDataPresentation() { throw new NotSupportedException(); }
			public IMethodDynamicsPresentation CreateMethodDynamicsPresentation() { throw new NotSupportedException(); }
			public IMethodReportBuilder CreateMethodReportRenderer() { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Writes a block as type (int), body length (uint) and body; the body is built in memory
		/// first because its length must precede it.
		/// </summary>
		private static void WriteBlock(BinaryWriter w, BLOCK_TYPE type, Action<BinaryWriter> body)
		{
			MemoryStream ms = new MemoryStream();
			body(new BinaryWriter(ms));
			w.Write((int)type);
			w.Write((uint)ms.Length);
			w.Write(ms.ToArray());
		}

		/// <summary>
		/// Strings are stored as an int byte count followed by the bytes in the system's default
		/// code page.
		/// </summary>
		private static void Ansi(BinaryWriter w, string s)
		{
			byte[] b = Encoding.Default.GetBytes(s);
			w.Write(b.Length);
			w.Write(b);
		}

		[Fact]
		public void OldFormatFileIsReadIntoGroupedBlocksAndOtherFileRefused()
		{
			DateTime start = new DateTime(2005, 3, 4, 9, 15, 30);
			string file = Path.Combine(m_Home, "old.pds");
			using (BinaryWriter w = new BinaryWriter(File.Create(file)))
			{
				// File head: the signature bytes, then an int 1.
				w.Write(Encoding.ASCII.GetBytes("PDS\0"));
				w.Write(1);
				// Test info: the old method id, then start and finish, each an OLE date double
				// followed by an int 0.
				WriteBlock(w, BLOCK_TYPE.TEST_INFO, b => { b.Write((int)OldMethodIds.TE_CARDIO_TEST); b.Write(start.ToOADate()); b.Write(0); b.Write(start.AddMinutes(5).ToOADate()); b.Write(0); });
				WriteBlock(w, BLOCK_TYPE.PATIENT_INFO, b => { b.Write(12); Ansi(b, "Petrov"); b.Write((int)Patient.PatientGender.Male); b.Write(40); Ansi(b, "Lab"); Ansi(b, "Engineer"); });
				// A block that the assertions ignore; its length prefix lets the reader step past
				// it to the channel block.
				WriteBlock(w, BLOCK_TYPE.ARBITRARY, b => b.Write(new byte[] { 1, 2, 3 }));
				// Channel: the name, sampling frequency 100.0, an int 12, a sample count of 3,
				// then three shorts that must read back as the ints 10, -20 and 30.
				WriteBlock(w, BLOCK_TYPE.CHANNEL_DATA, b => { Ansi(b, "PPG"); b.Write(100.0); b.Write(12); b.Write(3); b.Write((short)10); b.Write((short)-20); b.Write((short)30); });
			}

			OldMethod method = new OldMethod();
			Assert.Equal("converted", OldPdsAdaptor.GetContainterForOldPdsFile(file, method).GetFirstObject(typeof(string)));
			GroupedBlocks blocks = method.Adaptor.Blocks;
			OldTestInfo info = (OldTestInfo)blocks[typeof(OldTestInfo)].Single();
			Assert.Equal(OldMethodIds.TE_CARDIO_TEST, info.OldMethodId);
			// The one-second range allows for rounding in the OLE date doubles.
			Assert.InRange((info.FinishTime - start).TotalSeconds, 299, 300);
			PatientBlock patient = (PatientBlock)blocks[typeof(PatientBlock)].Single();
			Assert.Equal(new object[] { 12, "Petrov", Patient.PatientGender.Male, 40, "Lab", "Engineer" }, new object[] { patient.id, patient.Name, patient.Sex, patient.Age, patient.Division, patient.Position });
			ChannelData channel = (ChannelData)blocks[typeof(ChannelData)].Single();
			Assert.Equal(new[] { 10, -20, 30 }, channel.Data);
			Assert.Equal(100.0, channel.SamplingFrequency);

			// The same path, now without the signature: the reader must throw its own exception
			// type.
			File.WriteAllText(file, "not a result file");
			Assert.Throws<TorreNia.LanveMex.methods.core.oldpds.Exception>(() => OldPdsAdaptor.GetContainterForOldPdsFile(file, method));
		}

		// ---- job 7: live pulse detection on the simulated sensor ----

		private class SampleCounter : IDataListener
		{
			public int Count;
			/// <summary>
			/// Counts every sample delivered, which gives the recording length used to bound the
			/// expected beats.
			/// </summary>
			public void OnData(IChannel channel, int[] data, int offset, int length, long timestamp, long raw_timestamp) { Count += length; }
		}

		[Fact]
		public void RealtimeDetectorRaisesOneFrontPerBeatOfTheRrFile()
		{
			double[] rr = { 800, 1000, 650 };
			// The values are whole numbers, so ToString writes them with no decimal separator
			// whatever the culture.
			File.WriteAllLines(Path.Combine(m_Home, "rr.txt"), rr.Select(x => x.ToString()));
			// The simulated sensor takes its RR intervals from the file named here.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", Path.Combine(m_Home, "rr.txt"));
			SimulatedSensor.Plug();
			// This product id makes the simulated sensor enumerate as that device type.
			SimulatedSensor.ProductId = TorreNia.LanveMex.device.hardware.rb_18.rb_18c.DeviceEnumerator.PRODUCT_ID;
			IDevice device = DeviceManager.MakeDevice(DeviceManager.EnumerationModesFactory.ForceEnumerateAllDevices, new[] { typeof(IPPGChannel).FullName }, new string[0]);
			List<double> fronts = new List<double>();
			IRealTimePulseDetector detector = RealTimePulseDetectorFactory.CreatePPGPulseDetector(device);
			// Fronts arrive on the device's thread, hence the lock.
			detector.FrontDetected += delegate(double sample_count, long timestamp) { lock (fronts) fronts.Add(sample_count); };
			detector.Enabled = true;
			SampleCounter counter = new SampleCounter();
			device.RegisterDataListener(counter, detector.Channel);
			device.Start();
			Thread.Sleep(6500);
			device.Stop();
			detector.Dispose();
			device.Close();

			// beats: the first 0.1 s after start, then the RR file over and over; a front lies within 0.1 s after its beat
			double rate = detector.Channel.GetSamplingRate(), end = counter.Count / rate - 0.2;
			List<double> beats = new List<double> { 0.1 };
			while (beats.Last() < end) beats.Add(beats.Last() + rr[(beats.Count - 1) % 3] / 1000);
			// The last listed beat may lack a front, so one fewer front is allowed.
			Assert.InRange(fronts.Count, beats.Count - 1, beats.Count);
			Assert.InRange(fronts[0] / rate, 0.1, 0.2);
			for (int i = 1; i < fronts.Count; i++)
				Assert.InRange((fronts[i] - fronts[i - 1]) / rate * 1000, rr[(i - 1) % 3] - 15, rr[(i - 1) % 3] + 15);
		}
	}

	internal static class SettingsExtensions
	{
		/// <summary>
		/// Casts a category's settings to ITestSettings to reach its device settings; any other
		/// settings type throws InvalidCastException.
		/// </summary>
		public static IDeviceSettings DeviceSettings(this ISettings s) { return ((ITestSettings)s).DeviceSettings; }
	}
}

/*
 * Runs the cardio plug-in from end to end through the method that StaticMethodFactory or
 * MethodFactory creates. Recording builds a saved test from a list of RR intervals, with a
 * synthetic pulse wave at 200 Hz, and Process feeds it to the method's data processor. The tests
 * then check the processor's interval statistics, spectrum, artefact rejection and state-matrix
 * conclusion, the presentation tree, the report and the settings pages. StartSensorTest runs a
 * live home test on the simulated sensor instead. It has to write the RR file, set LANVEMEX_SIM_RR
 * and plug the sensor before it makes the device, and Dispose clears that variable again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Chart;
using ICSharpCode.USBlib;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.factory;
using TorreNia.LanveMex.methods.core.presentation.report.built_in;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.methods.core.presentation.script.controls;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.settings.empty;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;
using TorreNia.LanveMex.methods.physio.cardio.presentation.report.home;
using TorreNia.LanveMex.methods.physio.cardio.processing;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.monitor.plotter;
using TorreNia.LanveMex.pds;
using Xunit;
using CardioStimulus = TorreNia.LanveMex.methods.physio.cardio.test.Stimulus;
using CardioReaction = TorreNia.LanveMex.methods.physio.cardio.test.Reaction;
using Label = System.Windows.Forms.Label;
using LogicalDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace CardioTests
{
	/// <summary>
	/// Jobs of the cardio plug-in (methods.physio.cardio), through the method the plug-in gives.
	/// </summary>
	[Collection("simulated sensor")]
	public class CardioTests : IDisposable
	{
		/// <summary>
		/// One temporary folder for each run of the test class, holding the sensor's RR file and
		/// the saved PDF; the constructor creates it again for each test, which is harmless once it
		/// exists.
		/// </summary>
		private static readonly string s_home = Path.Combine(Path.GetTempPath(), "cardio-tests-" + Guid.NewGuid().ToString("N"));

		public CardioTests()
		{
			Directory.CreateDirectory(s_home);
		}

		public void Dispose()
		{
			// Clearing the variable after each test leaves the next test in the "simulated sensor"
			// collection without an RR file unless it writes its own, since the sensor reads its
			// intervals from the file this variable names.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all descendants by name, unlike TestControls.Find; Single throws unless
			// exactly one control has the name, and the cast throws if that control is of another
			// type.
			return (T)parent.Controls.Find(name, true).Single();
		}

		private static double Num(Control c)
		{
			// Parses with the current culture, so it reads the decimal separator the same way the
			// GUI labels write it.
			return double.Parse(c.Text, System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>The beat of the simulated sensor: systolic wave 120 ms after the onset and a diastolic one.</summary>
		private static double Pulse(double x)
		{
			// Each beat affects only 1.6 s of samples around its onset, which keeps the wave
			// finite; for example at x = 0.12 the systolic term gives 1000 and the diastolic term,
			// with d about -3.1, adds almost nothing.
			if (x < -0.1 || x > 1.5) return 0;
			double s = (x - 0.12) / 0.04, d = (x - 0.34) / 0.07;
			return 1000 * Math.Exp(-s * s) + 350 * Math.Exp(-d * d);
		}

		/// <summary>A saved test as the shell stores it: test info, results with the test's marks and the pulse wave (200 Hz).</summary>
		private static IContainer Recording(double[] rr)
		{
			// The first beat starts at 0.3 s and each later one follows by an interval, so n
			// intervals give n + 1 beats; for rr {800, 850} the onsets are 0.3, 1.1 and 1.95 s.
			List<double> onsets = new List<double> { 0.3 };
			foreach (double ms in rr) onsets.Add(onsets[onsets.Count - 1] + ms / 1000);
			// The wave runs one second past the last onset at 200 samples a second, so the example
			// above gives (1.95 + 1) * 200 = 590 samples.
			int[] samples = new int[(int)((onsets[onsets.Count - 1] + 1.0) * 200)];
			// Each sample is a baseline of 1500 plus the overlapping waves of every beat at time i
			// / 200 s, rounded to an integer.
			for (int i = 0; i < samples.Length; i++)
				samples[i] = (int)Math.Round(1500 + onsets.Sum(o => Pulse(i / 200.0 - o)));

			PhysioData data = new PhysioData();
			// A single PPG channel named "ppg" at 200 Hz; the processor finds it through the
			// IPPGChannel type name.
			data.AddChannelData("ppg", "sim", 200, 12, typeof(IPPGChannel).FullName);
			PhysioData.ChannelData channel = data.GetChannelData("ppg");
			data.ResetStartTicks();
			// The first sample goes in alone so that the begin marker falls after it; the second
			// arguments grow by 5000 per sample, which is one 200 Hz period in microseconds.
			channel.AddData(samples.Take(1).ToArray(), 5000);
			long begin = data.CreateMarker().m_id;
			channel.AddData(samples.Skip(1).ToArray(), samples.Length * 5000);
			// The begin and end markers bracket the rest of the wave, and the stimulus below
			// carries their ids as the test's start and end.
			long end = data.CreateMarker().m_id;

			CardioStimulus stimulus = new CardioStimulus();
			stimulus.PhSyncBegin = begin;
			stimulus.PhSyncEnd = end;
			TestResults results = new TestResults();
			// One atom only: a stimulus holding the marker ids and an empty reaction.
			results.Atoms = new IAtom[] { new Atom(stimulus, new CardioReaction()) };
			results.Settings = new TestSettings();
			Patient patient = new Patient();
			patient.Name = "Ann Test";
			patient.Gender = Patient.PatientGender.Female;
			TestInfo info = new TestInfo();
			// The method id ties the container to the cardio method, and the patient's name later
			// heads the presentation tree and the report.
			info.MethodId = MethodID.CardioMethodID;
			info.StartTime = info.FinishTime = new DateTime(2024, 5, 6, 7, 8, 0);
			info.Patients = new[] { patient };

			// The container carries the three objects the processor reads: test info, results with
			// the marks, and the physio data of patient 1.
			IContainer container = PdsFactory.GetContainer();
			container.AddObject(info);
			container.AddObject(results);
			container.AddObject(new[] { new PatientPhysioData(1, data) });
			return container;
		}

		/// <summary>
		/// Each call builds a new method and settings pack; a restHeartRate of 0 or less leaves the
		/// default resting rate, and Set must come before ProcessData so that the processor uses
		/// the pack.
		/// </summary>
		private static CardioResults Process(double[] rr, double restHeartRate = 0)
		{
			IMethod method = StaticMethodFactory.CreateMethod();
			ISettingsPack pack = method.GetMethodSettings();
			if (restHeartRate > 0)
				((ProcessingSettings)pack[Category.Processing]).personalNorm.NormalHeartRate = restHeartRate;
			IMethodDataProcessor processor = method.CreateMethodDataProcessor();
			((ICustomizable)processor).Set(pack);
			return (CardioResults)processor.ProcessData(new InputData(new[] { Recording(rr) }, null));
		}

		/// <summary>
		/// 120 intervals around 800 ms with a 0.1 Hz rhythm; no value within 3 ms of a 50 ms bin edge and no
		/// successive difference within 3 ms of 50 ms, so the file's own values are unambiguous.
		/// </summary>
		private static double[] RhythmFile()
		{
			// The fixed seed gives the same 120 intervals on every run, so the exact checks on
			// mode and pNN50 stay valid.
			Random random = new Random(7);
			double[] rr = new double[120];
			double t = 0;
			for (int i = 0; i < rr.Length; i++)
			{
				// The value is 800 ms plus a ±60 ms sine at 0.1 Hz of elapsed time plus integer
				// jitter from -20 to 20, rounded.
				rr[i] = Math.Round(800 + 60 * Math.Sin(2 * Math.PI * 0.1 * t) + random.Next(-20, 21));
				// Values are integers, so the forbidden remainders are 48, 49, 0, 1 and 2, and one
				// step of 7 clears them all; for example 851 becomes 858. The loop checks again
				// because a step can bring the difference to the previous interval near 50.
				while (rr[i] % 50 < 3 || rr[i] % 50 > 47 || (i > 0 && Math.Abs(Math.Abs(rr[i] - rr[i - 1]) - 50) < 3))
					rr[i] += 7;
				// The clock advances by the interval in seconds, so the sine follows time rather
				// than beat count, and its 10 s period spans about 12 beats.
				t += rr[i] / 1000;
			}
			return rr;
		}

		/// <summary>
		/// Sample standard deviation with n - 1; a single value gives 0 / 0, which is NaN, and an
		/// empty sequence throws in Average.
		/// </summary>
		private static double Sd(IEnumerable<double> x)
		{
			double m = x.Average();
			return Math.Sqrt(x.Sum(v => (v - m) * (v - m)) / (x.Count() - 1));
		}

		[Fact]
		public void MethodFactoryFindsThePlugInWhoseMethodGivesItsSettingsPack()
		{
			// Looks the plug-in up by method id, while the loop below also checks the method that
			// StaticMethodFactory creates directly.
			IMethod method = MethodFactory.GetInstance().CreateMethod(MethodID.CardioMethodID);
			Assert.NotNull(method);
			Assert.Equal("HRV", MethodFactory.GetInstance().GetCardioMethodInfo().Alias);
			foreach (IMethod m in new[] { method, StaticMethodFactory.CreateMethod() })
			{
				ISettingsPack pack = m.GetMethodSettings();
				// Both routes give four categories: test settings limited to 100 intervals,
				// processing settings with the default resting rate, and empty settings for
				// Medital and Home.
				Assert.Equal(4, pack.Count);
				TestSettings test = Assert.IsType<TestSettings>(pack[Category.Test]);
				Assert.Equal(TestSettings.TestDurationLimitType.IntervalCountLimit, test.m_TestDurationLimitType);
				Assert.Equal(100, test.m_IntervalCountLimit);
				Assert.Equal(DefaultStateMatrix.GetHeartRateMidPointForSettings(), Assert.IsType<ProcessingSettings>(pack[Category.Processing]).PersonalNorm.NormalHeartRate);
				Assert.IsType<EmptySettings>(pack[Category.Medital]);
				Assert.IsType<EmptySettings>(pack[Category.Home]);
			}
		}

		/// <summary>
		/// The order matters: the RR file and variable exist before Plug, the product id is set
		/// before MakeDevice enumerates, the dispatcher starts before Open, and the GUI is on a
		/// shown form before Run.
		/// </summary>
		private static LogicalDevice StartSensorTest(Form host, int intervals, out ITest test, out PhysioDataDispatcher dispatcher, List<TestEventType> events)
		{
			string file = Path.Combine(s_home, "rr.txt");
			// The four interval values that the live tachogram is later checked against.
			File.WriteAllLines(file, new[] { "800", "850", "780", "820" });
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", file);
			SimulatedSensor.Plug();
			// Reports the rb_18c product id, so that model's enumerator finds the sensor.
			SimulatedSensor.ProductId = TorreNia.LanveMex.device.hardware.rb_18.rb_18c.DeviceEnumerator.PRODUCT_ID;
			LogicalDevice device = DeviceManager.MakeDevice(DeviceManager.EnumerationModesFactory.ForceEnumerateAllDevices,
				new[] { typeof(IPPGChannel).FullName }, new string[0]);
			dispatcher = new PhysioDataDispatcher(device, typeof(IPlotterPersonal), host);

			IMethod method = StaticMethodFactory.CreateMethod();
			// The runtime category entry is cast to TestSettings, and the cast throws if it holds
			// another type.
			TestSettings settings = (TestSettings)method.GetMethodSettings()[Category.Runtime];
			settings.m_IntervalCountLimit = intervals;
			test = method.CreateTestObject();
			test.Set(settings);
			// The handler adds to the shared list under a lock; the test later reads the list
			// through WaitFor.
			test.TestEvent += delegate(TestEventArgs e) { lock (events) events.Add(e.TestEvent); };
			Patient patient = new Patient();
			patient.Name = "Ann Test";
			TestParameters parameters = new TestParameters();
			parameters.patients = new[] { new PatientWithWorkplace(patient, null, dispatcher, null) };
			parameters.form = host;
			dispatcher.Start();
			test.Open(parameters);
			Control gui = test.GetPhysioGui().Control;
			gui.Dock = DockStyle.Fill;
			host.Size = new Size(1000, 560);
			host.Controls.Add(gui);
			host.Show();
			test.Run();
			return device;
		}

		/// <summary>
		/// Polls every 20 ms until the event appears or the time runs out, pumping messages so the
		/// GUI handlers run; the closing DoEvents lets the last updates land, and the assert fails
		/// if the event never came.
		/// </summary>
		private static void WaitFor(List<TestEventType> events, TestEventType type, int seconds)
		{
			DateTime until = DateTime.Now.AddSeconds(seconds);
			// ToArray copies the list so the search never enumerates it while the handler adds to
			// it.
			while (DateTime.Now < until && !events.ToArray().Contains(type))
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Application.DoEvents();
			Assert.Contains(type, events.ToArray());
		}

		[Fact]
		public void HomeTestOnTheSensorShowsLiveValuesAndEndsAfterTheSetIntervals()
		{
			List<TestEventType> events = new List<TestEventType>();
			using (Form host = new Form())
			{
				ITest test;
				PhysioDataDispatcher dispatcher;
				// Twelve intervals from a four-value file make the test end on its own with a
				// Finished event.
				StartSensorTest(host, 12, out test, out dispatcher, events);
				WaitFor(events, TestEventType.Finished, 40);
				dispatcher.Stop();
				// The pause and the message pump give the GUI time to show the final values before
				// they are read.
				Thread.Sleep(300);
				Application.DoEvents();
				Control gui = test.GetPhysioGui().Control;

				Assert.Equal("12", Find<Label>(gui, "labelIntervalsDetected").Text);
				Assert.Equal("0", Find<Label>(gui, "labelIntervalsRemaining").Text);
				Assert.Equal(100, Find<ProgressBar>(gui, "progressBar").Value);
				Assert.Equal("00:00", Find<Label>(gui, "lblTime").Text);
				var tacho = Find<C1Chart>(gui, "c1Chart_Tachogramm").ChartGroups.Group0.ChartData.SeriesList[0].Y;
				double[] shown = Enumerable.Range(0, tacho.Length).Select(i => (double)tacho[i]).ToArray();
				// One tachogram point for each detected interval.
				Assert.Equal(12, shown.Length);
				// Every interval but the first (the beat the test may have joined mid-way) is one of the file's.
				Assert.All(shown.Skip(1), v => Assert.Contains(new[] { 800.0, 850, 780, 820 }, f => Math.Abs(f - v) < 3));
				Assert.InRange(Num(Find<Label>(gui, "labelMeanNN")) - shown.Average(), -1, 1);
				Assert.InRange(Num(Find<Label>(gui, "labelSigmaNN")) - Sd(shown), -1, 1);
				// The coefficient of variation in percent: SD divided by mean, times 100.
				Assert.InRange(Num(Find<Label>(gui, "labelKvarNN")) - Sd(shown) / shown.Average() * 100, -0.1, 0.1);
				// Between the rates of the longest and shortest file intervals with 1 ms slack:
				// 60000 / 851 ≈ 70.5 and 60000 / 779 ≈ 77.0 beats a minute.
				Assert.InRange(Num(Find<Label>(gui, "labelHeartRate")), 60000 / 851.0, 60000 / 779.0);
				// A scattergram point pairs each interval with the next, so 12 intervals give 11
				// points.
				Assert.Equal(11, Find<C1Chart>(gui, "c1Chart_Scattergramm").ChartGroups.Group0.ChartData.SeriesList[0].X.Length);
				Assert.True(Find<C1Chart>(gui, "c1Chart_Distribution").ChartGroups.Group0.ChartData.SeriesList[0].Y.Length > 0);

				test.Finish();
				dispatcher.Close();
				Assert.Empty(events.Intersect(new[] { TestEventType.TestError, TestEventType.OperatorCancelled }));
			}
		}

		[Fact]
		public void StopButtonEndsTheHomeTestEarlyAsCancelled()
		{
			List<TestEventType> events = new List<TestEventType>();
			using (Form host = new Form())
			{
				ITest test;
				PhysioDataDispatcher dispatcher;
				// With 100 intervals of about 800 ms the test cannot finish within the half second
				// before Stop is clicked.
				StartSensorTest(host, 100, out test, out dispatcher, events);
				Thread.Sleep(500);
				Find<Button>(test.GetPhysioGui().Control, "buttonStop").PerformClick();
				WaitFor(events, TestEventType.OperatorCancelled, 5);
				// Interrupt rather than Finish ends the cancelled test.
				test.Interrupt();
				dispatcher.Close();
				Assert.DoesNotContain(TestEventType.Finished, events.ToArray());
			}
		}

		[Fact]
		public void ProcessingGivesTheFilesStatisticsAndItsRhythmInTheLowFrequencyBand()
		{
			double[] rr = RhythmFile();
			CardioResults r = Process(rr);

			Assert.Equal(rr.Length, r.CRV_INTERVALS.Length);
			// Each detected interval must match its file value within 1.5 ms, pairing them in
			// order.
			Assert.All(r.CRV_INTERVALS.Zip(rr, (ci, f) => ci.duration - f), d => Assert.InRange(d, -1.5, 1.5));
			double[] diffs = rr.Skip(1).Zip(rr, (b, a) => b - a).ToArray();
			// The expected mode is the centre of the fullest 50 ms bin, with ties going to the
			// lowest bin; for example 812 falls in bin 16 and gives 16 * 50 + 25 = 825. RhythmFile
			// keeps values 3 ms from bin edges, so a 1.5 ms error cannot change bins.
			var mode = rr.GroupBy(v => Math.Floor(v / 50)).OrderByDescending(g => g.Count()).ThenBy(g => g.Key).First().Key * 50 + 25;
			Assert.InRange(r.CRV_STAT.m - rr.Average(), -0.3, 0.3);
			Assert.InRange(r.CRV_STAT.sigma - Sd(rr), -0.3, 0.3);
			Assert.InRange(r.CRV_STAT.min - rr.Min(), -1.5, 1.5);
			Assert.InRange(r.CRV_STAT.max - rr.Max(), -1.5, 1.5);
			// Successive differences are never within 3 ms of 50, so a small measuring error
			// cannot change which ones count, and the percentage can be compared exactly.
			Assert.Equal(100.0 * diffs.Count(d => Math.Abs(d) > 50) / diffs.Length, r.CRV_STAT.pNN50, 6);
			Assert.InRange(r.CRV_STAT.RMSSD - Math.Sqrt(diffs.Average(d => d * d)), -0.5, 0.5);
			Assert.Equal(mode, r.CRV_STAT.distribution.mode);

			var s = r.IntervalsSpectrum;
			// Total power is the sum of the bins below the upper HF bound times the frequency
			// step, a rectangle integral that the four band powers must add up to.
			double total = s.SpectrumBins.Where((p, k) => k * s.FreqResolution < s.HF_HighBound).Sum() * s.FreqResolution;
			Assert.Equal(total, s.ULFTP + s.VLFTP + s.LFTP + s.HFTP, 6);
			// The 0.1 Hz sine must leave LF holding more than twice the power of the other three
			// bands together.
			Assert.True(s.LFTP > 2 * (s.VLFTP + s.HFTP + s.ULFTP), s.ULFTP + " " + s.VLFTP + " " + s.LFTP + " " + s.HFTP);
			Assert.Equal(s.LFTP / s.HFTP, r.CRV_STAT.IVR, 6);
		}

		[Fact]
		public void AnArtefactIntervalIsRejectedAndItsBeatsRatedAsEdges()
		{
			// Thirty-one beats with one 400 ms interval between beats 15 and 16.
			double[] rr = Enumerable.Repeat(800.0, 30).ToArray();
			rr[15] = 400;
			CardioResults r = Process(rr);

			// The short interval is rejected, leaving 29, but every beat keeps a rated mark.
			Assert.Equal(29, r.CRV_INTERVALS.Length);
			Assert.All(r.CRV_INTERVALS, ci => Assert.InRange(ci.duration, 798, 802));
			Assert.Equal(31, r.RATED_HR_MARKS.Length);
			// Marks 14 to 17: beats 15 and 16 each touch the rejected interval and keep one valid
			// neighbour interval, while beats 14 and 17 keep two.
			Assert.Equal(new[] { 2, 1, 1, 2 }, r.RATED_HR_MARKS.Skip(14).Take(4).Select(m => m.count_of_intervals));
		}

		[Fact]
		public void StateMatrixCellsFollowTheBoundariesAndThePersonalRestingRateShiftsTheRows()
		{
			IStateMatrixStateClassifier standard = StateMatrixStateClassifierFactory.GetStateMatrixClassifier(DefaultStateMatrix.GetHeartRateMidPointForSettings());
			// Rows rise with interval length and stop at 4, so 1000 and 2000 ms share the top row.
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 4 }, new[] { 600.0, 650, 700, 900, 1000, 2000 }.Select(standard.GetStateMatrix_Row));
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, new[] { 10.0, 25, 40, 60, 90 }.Select(standard.GetStateMatrix_Col));

			IStateMatrixStateClassifier slow = StateMatrixStateClassifierFactory.GetStateMatrixClassifier(60);
			// A resting rate of 60 moves the row boundaries, so 1000 ms falls in row 2 instead of
			// row 4, while the column boundaries stay the same.
			Assert.Equal(new[] { 0, 2, 4 }, new[] { 700.0, 1000, 1300 }.Select(slow.GetStateMatrix_Row));
			Assert.Equal(standard.GetColClassBoundary(), slow.GetColClassBoundary());

			// The processor concludes for the cell of the user's own matrix.
			CardioResults r = Process(Enumerable.Repeat(1000.0, 20).ToArray(), 60);
			// With a resting rate of 60, twenty intervals of 1000 ms must give the conclusion of
			// cell (3, 1) of the personal database.
			Assert.Equal(new CrvTwoDimConclusionDatabase_Personal().GetConclusion(3, 1), r.CRV_CONCLUSION);
		}

		/// <summary>The results' presentation tree as the results view shows it: the tree on the left, its views beside it.</summary>
		private static IPresentationTreeNode Present(CardioResults r, Form host)
		{
			Panel doc = new Panel();
			doc.Dock = DockStyle.Fill;
			PresentationTreeCtrl tree = new PresentationTreeCtrl();
			tree.Dock = DockStyle.Left;
			host.Controls.Add(doc);
			host.Controls.Add(tree);
			// Views that the tree opens are placed in the filling panel through this manager.
			tree.PresentationFormsManager = new PresentationFormsManager(doc);
			host.Size = new Size(1000, 760);
			host.Show();
			IPresentationTreeNode root = tree.AddNode("");
			IMethod method = StaticMethodFactory.CreateMethod();
			// Builds the nodes under an empty root; EndAdd must follow once all nodes exist, and
			// DoEvents lets the controls lay out.
			Assert.True(method.CreateMethodDataPresentation().MakePresentation(r, root, method.GetMethodSettings()));
			tree.EndAdd(root);
			Application.DoEvents();
			return root;
		}

		[Fact]
		public void ResultTreeHasTheNodesOfTheHomePresentationEachWithItsView()
		{
			CardioResults r = Process(RhythmFile());
			using (Form host = new Form())
			{
				IPresentationTreeNode root = Present(r, host);

				Assert.StartsWith("Ann Test, ", root.Text);
				Assert.Equal(new[] { "Detailed information", "Conclusion", "Tachogram", "Histogram of cardio interval lengths", "Probability density",
					"Statistical parameters", "Scattergram" }, root.SubNodes.Select(n => n.Text));
				Assert.Equal(new[] { "Interval lengths", "Spectrum of cardio interval lengths", "Signal: " + r.CRV_CARDIO_SIGNAL.SignalTypeName,
					"Signal spectrum: " + r.CRV_CARDIO_SIGNAL.SignalTypeName }, root.SubNodes[0].SubNodes.Select(n => n.Text));
				// The Conclusion view opens on its own, while the Tachogram view stays closed
				// until it is asked for.
				Assert.Equal(new[] { true, false }, root.SubNodes.Skip(1).Take(2).Select(n => n.ViewVisible));
				foreach (IPresentationTreeNode node in root.SubNodes.Skip(1).Concat(root.SubNodes[0].SubNodes))
				{
					node.ViewVisible = true;
					Application.DoEvents();
					// Reads the node's private view field by reflection; if the field's name
					// changes, GetField returns null and the test fails.
					Form view = (Form)typeof(PresentationTreeNode).GetField("m_View", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(node);
					Assert.True(view.Visible && ((PresentationViewForm)view).PresentationControlsCount > 0, node.Text);
				}
			}
		}

		[Fact]
		public void ConclusionWrapsInItsBoxAfterTheNewUserFormsDatePickerHasPainted()
		{
			// The user detail form is shown and disposed first, so the conclusion is laid out
			// after that form has painted.
			using (Form details = new TorreNia.LanveMex.shell.personal.users.UserDetailForm())
			{
				details.Show();
				Application.DoEvents();
			}
			CardioResults r = Process(RhythmFile());
			using (Form host = new Form())
			{
				Present(r, host).SubNodes.Single(n => n.Text == "Conclusion").ViewVisible = true;
				Application.DoEvents();

				CustomLabel text = host.Controls.Find("m_Text", true).OfType<CustomLabel>().Single(l => l.Text == r.CRV_CONCLUSION);
				// At a width of 200 the conclusion needs more than two lines of the label's font,
				// so it has to wrap.
				Assert.True(text.GetPreferredHeight(200) > 2 * text.Font.GetHeight(), text.Text);
			}
		}

		/// <summary>Renders the report as its preview does and gives the test the elements on its pages.</summary>
		private class OpenReport : PromoReport
		{
			public object[] Render(IReportRenderingSite site)
			{
				// The same steps the preview takes, in the same order: method-specific
				// preparation, background preparation, then AfterPrepare on the generated
				// document.
				PrepareMethodSpecificReport();
				PrepareInBackground(site);
				m_ReportWrapper.AfterPrepare(m_ReportGenerator.Document);
				// Collects the drawn control of every wrapper component on every page, giving the
				// tables, charts and text boxes the checks look for.
				return m_ReportGenerator.Document.Pages.Cast<PerpetuumSoft.Reporting.DOM.Page>().SelectMany(p => p.Controls)
					.OfType<ReportControlComponentWrapper>().Select(w => (object)w.DrawControl).ToArray();
			}
		}

		private class Site : IReportRenderingSite
		{
			/// <summary>
			/// CancelRender is never raised, and any error reported to the site is thrown, so
			/// rendering failures fail the test.
			/// </summary>
			public event EventHandler CancelRender;
			public void ProgressStart() { }
			public void ProgressEnd() { }
			public void ShowError(Exception e) { throw e; }
			public void HandleException(Exception e) { throw e; }
			public void ShowProgress(string message) { }
			public void RenderingComplete() { }
		}

		[Fact]
		public void ReportPageCarriesPatientStatisticsChartsAndConclusion()
		{
			CardioResults r = Process(RhythmFile());
			using (OpenReport report = new OpenReport())
			{
				report.Generate(r, StaticMethodFactory.CreateMethod().GetMethodSettings());
				object[] elements = report.Render(new Site());
				ITable[] tables = elements.OfType<ITable>().ToArray();
				// Flattens a table's cells row by row for searching.
				Func<ITable, IEnumerable<string>> cells = t => Enumerable.Range(0, t.RowCount).SelectMany(i => Enumerable.Range(0, t.ColCount).Select(j => t[i, j]));
				Assert.Contains(tables, t => cells(t).Contains("Ann Test"));
				ITable stats = tables.Single(t => t.Title == "Statistical parameters");
				Assert.Contains(r.CRV_STAT.m.ToString("0"), cells(stats));
				// Two line-type charts, one bar chart and one state matrix.
				Assert.Equal(2, elements.OfType<IChart>().Count(c => !(c is IBarChart)));
				Assert.Single(elements.OfType<IBarChart>());
				Assert.Single(elements.OfType<IStateMatrix>());
				Assert.Contains(elements.OfType<ITextBox>(), t => t.Text == r.CRV_CONCLUSION && r.CRV_CONCLUSION.Length > 0);

				string file = Path.Combine(s_home, "report.pdf");
				report.Save(new Site(), ReportFormat.Pdf, file, false);
				Assert.True(new FileInfo(file).Length > 10000);

				// as painted: each table's title ends where its grid begins, and all rows fit in the grid
				foreach (ITable t in tables)
				{
					// Each table's first child holds exactly one title label and one grid; title
					// and grid must touch, and the rows must fit in the grid's height.
					Control sizer = ((Control)t).Controls[0];
					Control title = sizer.Controls.OfType<Label>().Single(), grid = sizer.Controls.OfType<C1.Win.C1FlexGrid.C1FlexGrid>().Single();
					Assert.Equal(title.Bottom, grid.Top);
					Assert.True(Enumerable.Range(0, t.RowCount).Sum(i => t.GetRow(i).Height) <= grid.Height, t.Title);
				}
				Assert.True(elements.OfType<ITextBox>().Single(b => b.Title == "Conclusion").TitleHeight > 0);
			}
		}

		[Fact]
		public void SettingsPagesKeepTheIntervalCountRefuseABadCountAndKeepTheRestingRate()
		{
			TestSettings test = new TestSettings();
			ISettingsUI page = test.CreateUI(UILevel.Normal);
			// A count of 300 selects the "long" option on the page.
			test.m_IntervalCountLimit = 300;
			page.SetPreferences(test);
			Control c = page.GetTabPage();
			Assert.True(Find<RadioButton>(c, "radioButtonLong").Checked);
			Assert.Equal(300, ((TestSettings)page.GetPreferences()).m_IntervalCountLimit);

			Find<RadioButton>(c, "radioButtonManual").Checked = true;
			Find<TextBox>(c, "txtTestIntervalCount").Text = "250";
			TestSettings kept = (TestSettings)page.GetPreferences();
			// A manual count is stored both as the active limit and as the stored custom limit.
			Assert.Equal(new[] { 250, 250 }, new[] { kept.m_IntervalCountLimit, kept.m_StoredCustomIntervalCountLimit });
			Assert.Equal(TestSettings.TestDurationLimitType.IntervalCountLimit, kept.m_TestDurationLimitType);
			Find<TextBox>(c, "txtTestIntervalCount").Text = "49";
			// A count of 49 is refused by GetPreferences, and the exception names the text box to
			// fix along with the valid range of 50 to 100000.
			var refused = Assert.Throws<TorreNia.LanveMex.methods.core.settings.InvalidUserInputException>(() => page.GetPreferences());
			Assert.Equal("Enter a whole number between 50 and 100000.", refused.Message);
			Assert.Same(Find<TextBox>(c, "txtTestIntervalCount"), refused.m_FailingControl);

			ProcessingSettings processing = new ProcessingSettings();
			processing.personalNorm.NormalHeartRate = 65;
			ISettingsUI processingPage = processing.CreateUI(UILevel.Normal);
			processingPage.SetPreferences(processing);
			Assert.Contains("65", processingPage.GetTabPage().Controls[0].Text);
			((ProcessingSettings)processingPage.GetPreferences()).personalNorm.NormalHeartRate = 70;
			Assert.Equal(70, ((ProcessingSettings)processingPage.GetPreferences()).PersonalNorm.NormalHeartRate);
			Assert.False(processing.Equals(processingPage.GetPreferences()));
		}
	}
}

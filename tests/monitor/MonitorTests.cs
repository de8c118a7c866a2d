/*
 * Tests the monitor layer: how PhysioDataDispatcher saves what a device sends, PhysioData marks
 * and cuts, the chart plotter, and DeviceSupport's per-channel name, colour and filter. Each
 * instance of the test class makes its own temporary folder holding an interval file. It points
 * the simulated sensor at that file through an environment variable before plugging the sensor in,
 * so MakePpgDevice can enumerate a device with a PPG channel. Tests in the same xUnit collection
 * do not run in parallel, so these tests never share the simulator at once. Tests that need live
 * data start the dispatcher, sleep while samples arrive, stop it, and compare the saved data with
 * what a listener or the chart saw.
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
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.monitor.plotter;
using Xunit;
using LogicalDevice = TorreNia.LanveMex.device.logical.IDevice;
using static TorreNia.LanveMex.tests.TestControls;

namespace MonitorTests
{
	/// <summary>
	/// Jobs of monitor and monitor.plotter (C1Plotter), on the simulated sensor where a device is needed.
	/// </summary>
	[Collection("simulated sensor")]
	public class MonitorTests : IDisposable
	{
		/// <summary>
		/// A unique folder name per test instance keeps runs from sharing the interval file.
		/// </summary>
		private readonly string m_home = Path.Combine(Path.GetTempPath(), "monitor-tests-" + Guid.NewGuid().ToString("N"));

		public MonitorTests()
		{
			Directory.CreateDirectory(m_home);
			File.WriteAllLines(Path.Combine(m_home, "rr.txt"), new[] { "800", "1000", "650" });
			// The variable names the interval file; it is set before the sensor is plugged in and
			// cleared again in Dispose.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", Path.Combine(m_home, "rr.txt"));
			SimulatedSensor.Plug();
			SimulatedSensor.ProductId = TorreNia.LanveMex.device.hardware.rb_18.rb_18c.DeviceEnumerator.PRODUCT_ID;
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
		}

		private static LogicalDevice MakePpgDevice()
		{
			// Enumerates all devices and builds a logical device that asks for a channel of the
			// PPG type.
			return DeviceManager.MakeDevice(DeviceManager.EnumerationModesFactory.ForceEnumerateAllDevices,
				new[] { typeof(IPPGChannel).FullName }, new string[0]);
		}

		private class Recorder : IDataListener
		{
			public readonly List<int> Samples = new List<int>();

			public void OnData(IChannel channel, int[] data, int offset, int length, long timestamp, long raw_timestamp)
			{
				// Only data from offset for length values is kept; the lock guards the list if
				// OnData is called from more than one thread.
				lock (Samples) Samples.AddRange(data.Skip(offset).Take(length));
			}
		}

		private class EcgChannel : TorreNia.LanveMex.device.hardware.rb_18.Channel, IECGChannel
		{
			/// <summary>
			/// A channel of the ECG signal type on the simulated hardware, so DeviceSupport can be
			/// compared on a second signal type.
			/// </summary>
			public EcgChannel(TorreNia.LanveMex.device.hardware.IDevice device) : base(device, "ECG", 500, 16) { }
		}

		[Fact]
		public void DispatcherKeepsAllSamplesRateBitsAndSynchroMarksOfTheRun()
		{
			LogicalDevice device = MakePpgDevice();
			IChannel channel = device.GetChannels()[0];
			Recorder recorder = new Recorder();
			// The recorder is registered before the dispatcher starts, so both see the same
			// samples from the beginning.
			device.RegisterDataListener(recorder, channel);
			PhysioDataDispatcher dispatcher = new PhysioDataDispatcher(device, typeof(IPlotterProfessional), null);

			dispatcher.Start();
			// The sleeps give the simulator time to deliver samples before, between and after the
			// two marks, so both marks fall strictly inside the data.
			Thread.Sleep(300);
			long first = dispatcher.AddSynchroMark();
			Thread.Sleep(300);
			long second = dispatcher.AddSynchroMark();
			Thread.Sleep(200);
			dispatcher.Stop();

			PhysioData data = dispatcher.GetPhysioDataToSave();
			PhysioData.ChannelData saved = data.GetChannelData(device.GetFullyQualifiedChannelName(channel));
			// Equal lists show that the dispatcher kept every sample the listener received, in the
			// same order.
			Assert.Equal(recorder.Samples, saved.GetData());
			Assert.Equal(new object[] { 200.0, 12, typeof(IPPGChannel).FullName }, new object[] { saved.SamplingRate, saved.BitsPerSample, saved.PhysioSignalTypeName });
			// The marker table must hold exactly the two ids that AddSynchroMark returned.
			Assert.Equal(new[] { first, second }, data.m_markersHash.Keys.Cast<long>().OrderBy(id => id));
			long at1 = data.GetChannelDataCountForMarker(saved, first), at2 = data.GetChannelDataCountForMarker(saved, second);
			Assert.True(0 < at1 && at1 < at2 && at2 < saved.GetDataCount(), at1 + " " + at2);
			dispatcher.Close();
		}

		[Fact]
		public void CutBetweenMarksGivesTheirSamplesAndMovingAMarkMovesItsSampleOffset()
		{
			PhysioData data = new PhysioData();
			data.AddChannelData("ppg", "device", 10, 12, typeof(IPPGChannel).FullName);
			PhysioData.ChannelData channel = data.GetChannelData("ppg");
			int[] samples = Enumerable.Range(1000, 100).ToArray();
			data.ResetStartTicks();
			// 30 samples stamped 3000000; the left mark, created after them, is at sample count
			// 30.
			channel.AddData(samples.Take(30).ToArray(), 3000000);
			long left = data.CreateMarker().m_id;
			channel.AddData(samples.Skip(30).Take(40).ToArray(), 7000000);
			long right = data.CreateMarker().m_id;
			channel.AddData(samples.Skip(70).ToArray(), 10000000);

			// A mark after n samples falls on sample n-1 (stamped at the block's end); the cut keeps both ends.
			Assert.Equal(samples.Skip(29).Take(41), data.GetChannelDataFromLeftToRight("ppg", left, right).GetData());

			// The assertions expect the left mark to move from sample 30 to 50, and the cut then
			// to run from sample 49 to 69, which is 21 values.
			data.MoveMarker(left, 2000000);
			Assert.Equal(50, data.GetChannelDataCountForMarker(channel, left));
			Assert.Equal(samples.Skip(49).Take(21), data.GetFromLeftToRight(left, right).GetChannelData("ppg").GetData());

			// Moved far past the last block, the right mark cuts at the end of the data, so
			// everything from sample 49 on is kept.
			data.MoveMarker(right, 60000000);
			Assert.Equal(samples.Skip(49), data.GetChannelDataFromLeftToRight("ppg", left, right).GetData());
		}

		[Fact]
		public void PersonalPlotterIsC1PlotterShowingTheLiveChannelWithItsFilterAndKeepingItsSpan()
		{
			LogicalDevice device = MakePpgDevice();
			PhysioDataDispatcher dispatcher = new PhysioDataDispatcher(device, typeof(IPlotterPersonal), null);
			IPlotter plotter = dispatcher.GetMonitor().GetPlotter();
			// The personal plotter must be C1Plotter; the first series of its chart holds the
			// points it shows.
			Assert.Equal("TorreNia.LanveMex.monitor.plotter.C1Plotter", plotter.GetType().FullName);
			Control control = plotter.GetControl();
			ChartDataSeries series = Find<C1Chart>(control).ChartGroups.Group0.ChartData.SeriesList[0];

			dispatcher.Start();
			Thread.Sleep(400);
			// The points shown so far were drawn with the filter on; the filter is then switched
			// off and the span set to 20000 while data still flows.
			int shown = series.PointData.Length;
			Find<CheckBox>(control, "cbEnableFilter").Checked = false;
			Thread.Sleep(400);
			Find<ChannelCtrl>(control).Span = 20000;
			dispatcher.Stop();

			int count = series.PointData.Length;
			Assert.True(shown > 0 && count > shown, shown + " " + count);
			// Y values are joined with commas at both ends, so a match in raw can only be a whole
			// run of samples; the first ten points, drawn filtered, must not appear in the saved
			// raw data, and the last ten, drawn unfiltered, must.
			Func<int, int, string> points = (from, n) => "," + string.Join(",", Enumerable.Range(from, n).Select(i => ((PointF)series.PointData[i]).Y)) + ",";
			string raw = "," + string.Join(",", dispatcher.GetPhysioDataToSave().GetChannelData(device.GetFullyQualifiedChannelName(device.GetChannels()[0])).GetData()) + ",";
			Assert.DoesNotContain(points(0, 10), raw);
			Assert.Contains(points(count - 10, 10), raw);
			// The span is stored under timespan in PhysioMonitor's configuration node, and a newly
			// created plotter reads it back.
			Assert.Equal(20000, ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(PhysioMonitor)).GetValue("timespan", 0));
			using (Control again = PlotterFactory.CreatePlotter(typeof(IPlotterPersonal), device).GetControl())
				Assert.Equal(20000, Find<ChannelCtrl>(again).Span);
			dispatcher.Close();
		}

		[Fact]
		public void DeviceSupportGivesEachChannelItsNameColourAndFilter()
		{
			LogicalDevice device = MakePpgDevice();
			IChannel ppg = device.GetChannels()[0];
			IChannel ecg = new EcgChannel(ppg.GetDevice());
			DeviceSupport support = DeviceSupport.GetInstance();

			// The unique name is the device name, then /PPG., then the native name of the
			// channel's first resource.
			Assert.Equal(ppg.GetDevice().GetName() + "/PPG." + ppg.GetResources()[0].GetNativeName(), support.GetUniqueName(ppg));
			Assert.NotEqual(support.GetUniqueName(ppg), support.GetUniqueName(ecg));
			Assert.Equal(new[] { Color.Red, Color.Yellow }, new[] { support.GetSignalColor(ppg), support.GetSignalColor(ecg) });

			// A sine of amplitude 800 around 3000 with a period of 200 samples; after 600 samples,
			// the PPG filter must have removed the 3000 offset.
			int[] wave = Enumerable.Range(0, 1200).Select(i => 3000 + (int)(800 * Math.Sin(i * 2 * Math.PI / 200))).ToArray();
			support.GetStandardFilter(ppg).FilterDataDestructive(ref wave);
			Assert.InRange(wave.Skip(600).Average(), -50, 50);
			Random random = new Random(1);
			int[] noise = Enumerable.Range(0, 2000).Select(i => random.Next(-200, 200)).ToArray();
			// The ECG filter works in place, so a copy keeps the original noise to compare
			// against; the filter must at least halve the sum of absolute values.
			int[] denoised = (int[])noise.Clone();
			support.GetStandardFilter(ecg).FilterDataDestructive(ref denoised);
			Assert.True(denoised.Sum(v => Math.Abs(v)) < noise.Sum(v => Math.Abs(v)) / 2);
			device.Close();
		}

		[Fact]
		public void ThePointsThatOpenANewWindowStayShown()
		{
			LogicalDevice device = MakePpgDevice();
			IPlotter plotter = PlotterFactory.CreatePlotter(typeof(IPlotterPersonal), device);
			IChannel channel = device.GetChannels()[0];
			ChartDataSeries series = Find<C1Chart>(plotter.GetControl()).ChartGroups.Group0.ChartData.SeriesList[0];
			// Values 2000 to 2199; each block is stamped at its end, s * 1000000.
			int[] block = Enumerable.Range(0, 200).Select(i => 2000 + i).ToArray();
			// six 1-second blocks at 200 Hz: the sixth (5-6 s) opens the 5-10 s window
			for (int s = 1; s <= 6; s++)
				plotter.AddData(channel, block, 0, block.Length, s * 1000000L);
			// The series must hold the sixth block's 200 points rather than start empty after the
			// window moves.
			Assert.Equal(200, series.PointData.Length);
			plotter.GetControl().Dispose();
			device.Close();
		}
	}
}

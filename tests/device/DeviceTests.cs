/*
 * Drives the device layer through the simulated sensor, with a three-interval RR file and the
 * rb_18c product id set for each test. The tests cover streaming PPG blocks and their timestamps,
 * the missing-channel error, per-model enumeration, command timeouts, unplug events and emulator
 * settings that persist across two application domains. Dispose clears the RR variable and plugs
 * the sensor back in, so a test that unplugs it leaves no effect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ICSharpCode.USBlib;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.device.hardware.fs;
using TorreNia.LanveMex.device.logical;
using Xunit;
using LogicalDevice = TorreNia.LanveMex.device.logical.IDevice;
using rb_18 = TorreNia.LanveMex.device.hardware.rb_18;
using rb_20 = TorreNia.LanveMex.device.hardware.rb_20;

namespace DeviceLayerTests
{
	// Tests that use the simulated sensor (a process-wide stand-in) share this collection, so they never run at once.
	[Collection("simulated sensor")]
	public class DeviceTests : IDisposable
	{
		private static readonly string[] PPG = { typeof(IPPGChannel).FullName };
		// the RR file of the simulated sensor lies here
		private static readonly string s_home = Path.Combine(Path.GetTempPath(), "device-tests-" + Guid.NewGuid().ToString("N"));

		public DeviceTests()
		{
			Directory.CreateDirectory(s_home);
			File.WriteAllLines(Path.Combine(s_home, "rr.txt"), new[] { "800", "1000", "650" });
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", Path.Combine(s_home, "rr.txt"));
			SimulatedSensor.Plug();
			SimulatedSensor.ProductId = rb_18.rb_18c.DeviceEnumerator.PRODUCT_ID;
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
			SimulatedSensor.Plug();
		}

		private static LogicalDevice MakePpgDevice()
		{
			return DeviceManager.MakeDevice(DeviceManager.EnumerationModesFactory.ForceEnumerateAllDevices, PPG, new string[0]);
		}

		private class Listener : IDataListener
		{
			/// <summary>
			/// One entry per data block: the sample count and its timestamp, added under a lock on
			/// the list.
			/// </summary>
			public readonly List<long[]> Blocks = new List<long[]>();

			public void OnData(IChannel channel, int[] data, int offset, int length, long timestamp, long raw_timestamp)
			{
				lock (Blocks) Blocks.Add(new long[] { length, timestamp });
			}
		}

		[Fact]
		public void SensorGivesPpgDeviceStreamingBlocksStampedInMicroseconds()
		{
			LogicalDevice device = MakePpgDevice();
			Assert.Single(device.GetDevices());
			IChannel channel = Assert.Single(device.GetChannels());
			Assert.IsAssignableFrom<IPPGChannel>(channel);
			Listener listener = new Listener();
			device.RegisterDataListener(listener, channel);

			device.Start();
			Thread.Sleep(700);
			device.Stop();
			// Stop and Close are each called twice to show that repeats do not throw.
			device.Stop();
			device.Close();
			device.Close();

			List<long[]> blocks = listener.Blocks;
			Assert.True(blocks.Count >= 3, "blocks: " + blocks.Count);
			// The last stamp after 700 ms of streaming lies between 0.3 and 1 s in microseconds.
			Assert.InRange(blocks[blocks.Count - 1][1], 300000, 1000000);
			for (int i = 1; i < blocks.Count; i++)
			{
				// Each stamp must follow the previous one by its block's duration; for example, a
				// block of 40 samples at 200 per second adds 200000 µs, within 1 µs of integer
				// rounding.
				Assert.InRange(blocks[i][1] - blocks[i - 1][1] - blocks[i][0] * 1000000 / channel.GetSamplingRate(), -1, 1);
			}
		}

		[Fact]
		public void NoSensorNamesMissingPpgChannel()
		{
			// With no RR file named, MakeDevice throws and lists the PPG type as the channel it
			// could not find.
			Environment.SetEnvironmentVariable("LANVEMEX_SIM_RR", null);
			RequiredChannelsNotFoundException e = Assert.Throws<RequiredChannelsNotFoundException>(() => MakePpgDevice());
			Assert.Equal(PPG, e.NotFoundDataTypes);
		}

		[Fact]
		public void EachModelEnumeratorFindsOnlyItsProduct()
		{
			Dictionary<int, IDeviceEnumerator> models = new Dictionary<int, IDeviceEnumerator>
			{
				{ rb_18.rb_18b.DeviceEnumerator.PRODUCT_ID, new rb_18.rb_18b.DeviceEnumerator() },
				{ rb_18.rb_18c.DeviceEnumerator.PRODUCT_ID, new rb_18.rb_18c.DeviceEnumerator() },
				{ rb_20.rb_20b.DeviceEnumerator.PRODUCT_ID, new rb_20.rb_20b.DeviceEnumerator() },
				{ rb_20.rb_20c.DeviceEnumerator.PRODUCT_ID, new rb_20.rb_20c.DeviceEnumerator() },
				{ rb_20.rb_20x.DeviceEnumerator.PRODUCT_ID, new rb_20.rb_20x.DeviceEnumerator() },
			};
			// The sensor reports each product id in turn, and only the enumerator keyed by that id
			// may find a device; every device found is closed again.
			foreach (int reported in models.Keys)
			{
				SimulatedSensor.ProductId = reported;
				foreach (KeyValuePair<int, IDeviceEnumerator> model in models)
				{
					TorreNia.LanveMex.device.hardware.IDevice[] found = model.Value.EnumerateDevices();
					Assert.True((model.Key == reported ? 1 : 0) == found.Length, model.Value + " for product " + reported);
					Array.ForEach(found, d => d.Close());
				}
			}
		}

		private class Unanswered : Command
		{
			public Unanswered() : base(0x47) { Retries = 2; }
		}

		[Fact]
		public void VersionIsTheSensorsAndUnansweredCommandTimesOutAfterRetries()
		{
			rb_18.Device device = (rb_18.Device)new rb_18.rb_18c.DeviceEnumerator().EnumerateDevices()[0];
			try
			{
				// The device passes on the version that the sensor reports.
				Assert.Equal(SimulatedSensor.Version, device.GetVersion());
				Stopwatch watch = Stopwatch.StartNew();
				Assert.Throws<TimeoutExpiredException>(() => device.execute(new Unanswered()));
				Assert.InRange(watch.ElapsedMilliseconds, 900, 1400); // two attempts of 500 ms each
			}
			finally
			{
				device.Close();
			}
		}

		[Fact]
		public void UnplugRaisesHardwareAndLogicalEvents()
		{
			LogicalDevice device = MakePpgDevice();
			ManualResetEvent hardwareEvent = new ManualResetEvent(false), logicalEvent = new ManualResetEvent(false);
			LogicalDeviceEventDetail detail = LogicalDeviceEventDetail.None;
			// Waits for both the hardware device's disconnect event and the logical device's
			// event, 2 s each, and checks that the logical event reports a disconnection.
			device.GetDevices()[0].DeviceDisconnected += sender => hardwareEvent.Set();
			device.HardwareDeviceEvent += args => { detail = args.EventDetail; logicalEvent.Set(); };
			device.Start();

			SimulatedSensor.Unplug();

			Assert.True(hardwareEvent.WaitOne(2000));
			Assert.True(logicalEvent.WaitOne(2000));
			Assert.Equal(LogicalDeviceEventDetail.Disconnected, detail);
			device.Close();
		}

		[Fact]
		public void EmulatorSettingsAreReadBackAfterANewStart()
		{
			// Two application domains stand for two program starts. The second can only read the
			// values if the first stored them in the settings folder, which both domains share
			// through the process environment.
			AppDomain first = AppDomain.CreateDomain("first start", null, AppDomain.CurrentDomain.SetupInformation);
			first.DoCallBack(SetEmulatorSettings);
			AppDomain.Unload(first);
			AppDomain second = AppDomain.CreateDomain("second start", null, AppDomain.CurrentDomain.SetupInformation);
			second.DoCallBack(ReadEmulatorSettings);
			Assert.Equal("True|/tmp/emulated devices", second.GetData("settings"));
			AppDomain.Unload(second);
		}

		private static void SetEmulatorSettings()
		{
			DeviceSettingsSupport.setEnabled(true);
			DeviceSettingsSupport.SetDeviceDirectory("/tmp/emulated devices");
		}

		private static void ReadEmulatorSettings()
		{
			AppDomain.CurrentDomain.SetData("settings", DeviceSettingsSupport.getEnabled() + "|" + DeviceSettingsSupport.GetDeviceDirectory());
		}
	}
}

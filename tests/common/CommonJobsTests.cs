/*
 * Checks the jobs of the common library against the real settings folder. The module initializer
 * points that folder at a new temporary directory through XDG_CONFIG_HOME. The tests cover
 * configurator values written to the main XML settings file, duplicate elements, the executable's
 * log file and its length limit, compression round trips, and the network scanner protocol
 * strings. Log appenders added by a test are removed in finally blocks, so later tests log as
 * before.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;
using TorreNia.LanveMex.common.compression;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.log;
using TorreNia.LanveMex.common.network.NetworkScannerProtocol;
using ZipEntry = ICSharpCode.SharpZipLib.Zip.ZipEntry;
using ZipInputStream = ICSharpCode.SharpZipLib.Zip.ZipInputStream;
using ZipOutputStream = ICSharpCode.SharpZipLib.Zip.ZipOutputStream;
using Xunit;

namespace TorreNia.LanveMex.tests.common
{
	/// <summary>
	/// Jobs of common: settings, log file, compression, network scanner protocol.
	/// </summary>
	public class CommonJobsTests
	{
		private static string SettingsFile
		{
			get { return Path.Combine(ConfigManager.GetBaseSettingsFolderForCurrentProduct(), ConfigManager.GetMainSettingsFileName()); }
		}

		[Fact]
		public void SharedConfiguratorValueIsSavedToTheSettingsFileAndReadBack()
		{
			string value = Guid.NewGuid().ToString("N");
			// The node's path comes from the type's full name plus "job1"; the XPath below shows
			// each name segment becoming a nested XML element.
			INode node = ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(CommonJobsTests), "job1");
			node.SetValue("when", new DateTime(2020, 2, 29, 13, 5, 0));
			node.SetValue("text", value);
			node.Save();

			XmlDocument doc = new XmlDocument();
			doc.Load(SettingsFile);
			Assert.Equal(value, doc.SelectSingleNode("/config/TorreNia/LanveMex/tests/common/CommonJobsTests/job1/text").InnerText);

			using (ConfiguratorStorageXmlFile storage = new ConfiguratorStorageXmlFile(SettingsFile, false))
			{
				// A separate storage opened on the file reads back the same node by a backslash
				// path, including the date value.
				INode again = storage.RootNode.GetChildNoCreate(@"TorreNia\LanveMex\tests\common\CommonJobsTests\job1");
				Assert.Equal(value, again.GetValue("text", ""));
				Assert.Equal(new DateTime(2020, 2, 29, 13, 5, 0), again.GetValue("when", DateTime.MinValue));
			}
		}

		[Fact]
		public void TwoElementsOfOneNameAreReportedAndTheFirstIsUsed()
		{
			string file = Path.Combine(ConfigManager.GetBaseSettingsFolderForCurrentProduct(), "duplicates.xml");
			File.WriteAllText(file, "<config><a><b>first</b></a><a><b>second</b></a></config>");
			MemoryAppender memory = new MemoryAppender();
			// Adds the memory appender to the root logger, so the storage's error message can be
			// found; the finally block removes it.
			BasicConfigurator.Configure(memory);
			try
			{
				using (ConfiguratorStorageXmlFile storage = new ConfiguratorStorageXmlFile(file, false))
				{
					Assert.Equal("first", storage.RootNode.GetChildNoCreate("a").GetValue("b", ""));
					storage.RootNode.MakeChild("c").SetValue("d", 1);
					storage.Save();
				}
				Assert.Contains(memory.GetEvents(), e => e.Level == log4net.Core.Level.Error
					&& e.RenderedMessage.Contains("node 'config' has more than one child element named 'a'"));
				Assert.Contains("<d>1</d>", File.ReadAllText(file));
				// Saving after a new value is added keeps the second duplicate element in the
				// file, even though reads use the first one.
				Assert.Contains("second", File.ReadAllText(file));
			}
			finally
			{
				((Hierarchy)LogManager.GetRepository()).Root.RemoveAppender(memory);
			}
		}

		[Fact]
		public void LogFileOfTheExecutableIsWrittenInTheSettingsFolderAndCutWhenTooLong()
		{
			string file = Path.Combine(ConfigManager.GetBaseSettingsFolderForCurrentProduct(), ConfigManager.GetExecutableName() + ".log");
			// 1000 characters of old content exceed the 500 limit set next, so configuring the log
			// file must drop them.
			File.WriteAllText(file, new string('x', 1000));
			LogHelper.SetMaxLogFileLength(500);
			Hierarchy repository = (Hierarchy)LogManager.GetRepository();
			IAppender[] before = repository.GetAppenders();
			try
			{
				LogHelper.ConfigureLogFileForCurrentExecutable();
				LogManager.GetLogger(typeof(CommonJobsTests)).Info("job 2 line");
				// The Debug line must not reach the file, which shows the file's threshold lies
				// above Debug.
				LogManager.GetLogger(typeof(CommonJobsTests)).Debug("below the threshold");
			}
			finally
			{
				// Sets the limit to 4 MiB afterwards, so the 500 limit does not reach other tests.
				LogHelper.SetMaxLogFileLength(4 * 1024 * 1024);
				foreach (IAppender appender in repository.GetAppenders().Except(before))
				{
					repository.Root.RemoveAppender(appender);
					appender.Close();
				}
			}
			string text = File.ReadAllText(file);
			Assert.DoesNotContain("xxx", text);
			Assert.Contains("INFO  TorreNia.LanveMex.tests.common.CommonJobsTests", text);
			Assert.Contains("job 2 line", text);
			Assert.DoesNotContain("below the threshold", text);
		}

		[Theory]
		[InlineData(CompressionMethod.GZip)]
		[InlineData(CompressionMethod.BZip2)]
		[InlineData(CompressionMethod.Zip)]
		public void CompressionRoundTrip(CompressionMethod method)
		{
			// 500 repeats of an 11-character phrase give 5500 highly repetitive bytes, which must
			// shrink below a quarter.
			byte[] data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("RR 812 ms; ", 500)));
			MemoryStream target = new MemoryStream();
			using (Stream output = CompressionHelper.GetCompressedOutputStream(target, method))
			{
				// A Zip stream needs an entry before data is written, and GetNextEntry before it
				// is read.
				if (method == CompressionMethod.Zip)
					((ZipOutputStream)output).PutNextEntry(new ZipEntry("data"));
				output.Write(data, 0, data.Length);
			}
			Assert.True(target.Length < data.Length / 4);

			target.Position = 0;
			MemoryStream result = new MemoryStream();
			using (Stream input = CompressionHelper.GetDecompressedInputStream(target, method))
			{
				if (method == CompressionMethod.Zip)
					((ZipInputStream)input).GetNextEntry();
				input.CopyTo(result);
			}
			Assert.Equal(data, result.ToArray());
		}

		[Fact]
		public void NetworkScannerProtocolStrings()
		{
			ServerProtocol server = new ServerProtocol("ward");
			ClientProtocol client = new ClientProtocol("bed7", 11111, ClientType.PC);
			// Fields are separated by pipes: version, sender kind, name, message, and for the
			// welcome answer the RPC port.
			Assert.Equal("1.0|BioServer|ward|Server_MesWelcome", server.GetWelcomeString());
			Assert.Equal("1.0|BioServer|ward|Server_AnsPing", server.GetPingString());

			string answer = client.GetAnsToServer(server.GetWelcomeString());
			Assert.Equal("1.0|ClientFF|bed7|Client_AnsWelcome|11111", answer);
			ClientInfo info = server.GetClientInfo(answer);
			Assert.Equal(ClientType.PC, info.Type);
			Assert.Equal("bed7", info.Name);
			Assert.Equal(11111, info.PortRPC);
			Assert.Equal(ClientType.PDA, server.GetClientInfo(new ClientProtocol("pda", 1, ClientType.PDA).GetAnsToServer(server.GetWelcomeString())).Type);

			Assert.Equal("1.0|ClientFF|bed7|Client_MesPing", client.GetAnsToServer(server.GetPingString()));
			// A different protocol version gets a bad-protocol answer, and an unknown message gets
			// an empty string.
			Assert.Equal("1.0|Client_AnsBadProtocol", client.GetAnsToServer("2.0|BioServer|ward|Server_MesWelcome"));
			Assert.Equal("", client.GetAnsToServer("1.0|BioServer|ward|Unknown"));
		}
	}
}

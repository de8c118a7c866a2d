/*
 * Feeds a results file through a data processor. It tries the current container format first and
 * falls back to the old format when the stream is rejected. Either path wraps the single container
 * in an InputData, passing null as the second argument, calls ProcessData, and disposes the
 * container afterwards. Any other exception passes to the caller.
 */
namespace TorreNia.LanveMex.methods.core.processing
{
	using log4net;
	using TorreNia.LanveMex.common.verification;
	using TorreNia.LanveMex.methods.core.data;
	using TorreNia.LanveMex.methods.core.converter.importing;
	using TorreNia.LanveMex.methods.core.results;
	using TorreNia.LanveMex.methods.core.converter;
	using TorreNia.LanveMex.methods.core.oldpds;
	using TorreNia.LanveMex.pds;
	using TorreNia.LanveMex.pds.stream;

	public static class DataProcessorUnitTestUtil
	{
		private static ILog log = LogManager.GetLogger(typeof(DataProcessorUnitTestUtil));

		#region Public_API

		public static void GenerateTestDataSet(string filename, BasicDataProcessor processor)
		{
			GenerateTestDataSet(filename, processor, null);
		}

		/// <summary>
		/// method is used only by the old-format adaptor; the two-argument overload passes null.
		/// </summary>
		public static void GenerateTestDataSet(string filename, BasicDataProcessor processor, IMethod method)
		{
			try
			{
				log.InfoFormat(StringsVerifier.LoggedString("GenerateTestDataSet: Trying to load results from file '{0}' using PDS2 format..."), filename);

				// A PdsStreamFormatException raised here, whether while opening the file or while
				// processing it, sends control to the old-format retry.
				using (IContainer container = PdsFactory.GetContainer(filename))
				{
					OpenPdsContainer(processor, container);
				}
			}
			catch (PdsStreamFormatException)
			{
				log.InfoFormat(StringsVerifier.LoggedString("GenerateTestDataSet: Retrying to load results from file '{0}' using old PDS format..."), filename);

				using (IContainer container = OldPdsAdaptor.GetContainterForOldPdsFile(filename, method))
				{
					InputData inputData = new InputData(new IContainer[] { container }, null);
					processor.ProcessData(inputData);
				}
			}
		}

		#endregion // Public_API

		#region Private_Stuff

		/// <summary>
		/// Runs the processor on a one-element container array.
		/// </summary>
		private static void OpenPdsContainer(BasicDataProcessor processor, IContainer container)
		{
			InputData inputData = new InputData(new IContainer[] { container }, null);
			processor.ProcessData(inputData);
		}

		#endregion // Private_Stuff
	}
}

/*
 * Builds a DataProcessingContainer for one stored test, loads the method settings saved for the
 * test's context, and then either runs the processor or reuses cached output. Cached output is
 * used only when the cached processing settings and processor version match the current ones. When
 * a progress message is given, the work runs on a delegate's asynchronous call while a wait form
 * is shown and UI events keep being pumped. Otherwise it runs on the caller's thread. Any failure
 * is logged and rethrown.
 */
using System;
using log4net;

using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.common.gui.forms;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.shell.physio.common.methods;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	public class DataProcessingHelper
	{
		private delegate DataProcessingContainer ProcessDataOrUseCachedResultsInternalDelegate(TemporaryTestDataAndResultsContainer temp_container);

		private IMethodSettingsContextProvider m_contextProvider;
		private ILog log = LogManager.GetLogger(typeof(DataProcessingHelper));

		public DataProcessingHelper(IMethodSettingsContextProvider contextProvider)
		{
			m_contextProvider = contextProvider;
		}

		public DataProcessingContainer ProcessDataOrUseCachedResults(TemporaryTestDataAndResultsContainer temp_container, string progress_message)
		{
			// With no message, the work runs synchronously and no wait form is shown.
			if (progress_message == null)
			{
				return ProcessDataOrUseCachedResultsInternal(temp_container);
			}

			using (WaitForm wait_form = WaitForm.ShowInMainAppForm(progress_message))
			{
				ProcessDataOrUseCachedResultsInternalDelegate worker = new ProcessDataOrUseCachedResultsInternalDelegate(ProcessDataOrUseCachedResultsInternal);
				// BeginInvoke runs the internal method off the UI thread while Waiter pumps events
				// until completion. EndInvoke returns the container or rethrows any exception
				// thrown by the worker.
				IAsyncResult async_result = worker.BeginInvoke(temp_container, null, null);
				Waiter.WaitAsyncCompletionAndDoEvents(async_result);
				return worker.EndInvoke(async_result);
			}
		}

		private DataProcessingContainer ProcessDataOrUseCachedResultsInternal(TemporaryTestDataAndResultsContainer temp_container)
		{
			try
			{
				TestInfo ti = temp_container.FindTestInfo();
				if (ti == null)
				{
					// Missing test info is reported as incorrect data in the test results.
					throw new Exception(resources.IncorrectDataInTestResults);
				}

				ExtraDatabaseFields extra_fields = new ExtraDatabaseFields();
				extra_fields["COMMENT"] = temp_container.db_comment;

				IContainer[] pds_containers = new IContainer[] { temp_container.pds_container };
				IExtraDatabaseFields[] extra = new IExtraDatabaseFields[] { extra_fields };

				DataProcessingContainer container = new DataProcessingContainer(new InputData(pds_containers, extra), ti);
				// Settings start as the method's own, then stored settings for the method's
				// context overwrite them when a context exists.
				container.settings = container.method.GetMethodSettings();

				Context context = m_contextProvider.GetContext(ti.MethodId);
				if (context != null)
				{
					MethodSettingsManager manager = MethodSettingsManager.GetInstance();
					manager.LoadSettings(context, container.settings);
				}

				bool need_processing = true;
				// The cache is reused only if all five checks pass; any null part, a settings
				// mismatch or a different processor version forces reprocessing.
				if (temp_container.cached_processing_results != null
					&& temp_container.cached_processing_results.ProcessorOutputData != null
					&& temp_container.cached_processing_results.ProcessorSettings != null
					&& temp_container.cached_processing_results.ProcessorSettings.Equals(container.settings[Category.Processing])
					&& temp_container.cached_processing_results.ProcessorVersion == container.processor.Version)
				{
					need_processing = false;
				}

				if (need_processing)
				{
					((ICustomizable)container.processor).Set(container.settings);
					container.output_data = container.processor.ProcessData(container.input_data);
					// output_data_updated tells callers whether the output is fresh or was taken
					// from the cache.
					container.output_data_updated = true;
				}
				else
				{
					container.output_data = temp_container.cached_processing_results.ProcessorOutputData;
					container.output_data_updated = false;
					// Cached output without processing settings gets the cached settings, so the
					// output still carries the settings it was produced with.
					if (container.output_data.SingleMethodData.ProcessingSettings == null)
					{
						container.output_data.SingleMethodData.ProcessingSettings = temp_container.cached_processing_results.ProcessorSettings;
					}
				}

				return container;
			}
			catch (Exception ex)
			{
				log.Error(ex);
				// A bare throw keeps the original stack trace after logging.
				throw;
			}
		}
	}
}

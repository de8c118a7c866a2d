/*
 * Bundles what is needed to process one test's data: the method found from the test's method id,
 * its data processor, the input, and the output and settings. Construction creates the method and
 * its processor. Dispose releases the processor, and it can be called more than once.
 */
using System;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	public class DataProcessingContainer : IDisposable
	{
		public IMethod method;
		public IMethodDataProcessor processor;
		public IOutputData output_data;
		public bool output_data_updated;
		public IInputData input_data;
		public TestInfo ti;
		public ISettingsPack settings;

		/// <summary>
		/// The constructor calls this, so an override runs before the derived constructor's body
		/// has set its own fields.
		/// </summary>
		protected virtual IMethod GetMethod(string method_id)
		{
			return Workspace.MainInstance.MethodFactory.CreateMethod(method_id);
		}

		public DataProcessingContainer(IInputData idata, TestInfo ti)
		{
			// ti must not be null, because its MethodId is read before any field is assigned.
			method = GetMethod(ti.MethodId);
			processor = method.CreateMethodDataProcessor();
			this.ti = ti;
			input_data = idata;
		}

		#region IDisposable Members

		public void Dispose()
		{
			if (processor != null)
			{
				processor.Dispose();
				processor = null;
			}

			if (method != null)
			{
				method = null;
			}
		}

		#endregion
	}
}

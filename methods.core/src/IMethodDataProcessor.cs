using System;
using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.script;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.results;
using TorreNia.LanveMex.methods.core.settings;

using TorreNia.LanveMex.methods.core.processing;

namespace TorreNia.LanveMex.methods.core
{
   //---------------------------------------------------------------------------
   /// <remarks>
   /// when this interface is used as a basis for scriptable test processor,
   /// only the python interpreted script should handle the folowing results
   /// </remarks>
   public interface IMethodDataProcessor : ICustomizable, IDisposable
   {
		/// <summary>
		/// Integer version of the processor, separate from the string IMethodInfo.Version.
		/// </summary>
		int						Version { get; }

		/// <summary>
		/// </summary>
		/// <param name="data">patient physio data and binary data for this test</param>
        /// <returns></returns>
		IOutputData				ProcessData(IInputData data);

		//--- connected to previous method - start a new internal object for data output generation -- <
		void					GetScriptInputData(ParamArray script_data);
		//--- connected to previous method - start a new internal object for data output generation -- >

		IMethodDataConverter	GetDataConverter(object param);
   }
}

/*
 * Bundles what a processor needs for one test: the data container, a reader, a source processor
 * and extra database fields by name.
 */
namespace TorreNia.LanveMex.methods.core
{
   using TorreNia.LanveMex.pds;
   using TorreNia.LanveMex.common.io;
   using TorreNia.LanveMex.methods.core.raw_data;
   using TorreNia.LanveMex.methods.core.data;
   using TorreNia.LanveMex.methods.core.settings;

   /// <summary>
   /// combined patient physio & results data source
   /// </summary>
   //---------------------------------------------------------------------------
   public interface ISingleMethodInputData
   {
      IContainer container { get; }
      IObjectInput reader { get; }
      IMethodDataProcessor source_processor { get; }
      IExtraDatabaseFields extra_db_fields { get; }
   }
}

/*
 * Groups the per-method input records of a processing run; ExtractSingleMethodData picks one
 * record by method id and index.
 */
using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.methods.core.raw_data;
using TorreNia.LanveMex.methods.core.data;

namespace TorreNia.LanveMex.methods.core
{
   //---------------------------------------------------------------------------
   public interface IInputData
   {
      ISingleMethodInputData[] data { get; }

      ISingleMethodInputData ExtractSingleMethodData(string required_method_id, int index);
   }
}

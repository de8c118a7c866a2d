#if INCLUDE_BIONEURO_CODE


using TorreNia.LanveMex.shell.physio.common.workspace;

using data = TorreNia.LanveMex.common.data;
using inspection = TorreNia.LanveMex.methods.core.data;
using pds = TorreNia.LanveMex.pds;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
    public class TemporaryTestDataAndResultsContainer
    {
        public pds::IContainer          pds_container = null;
        public IOutputDataCache         cached_processing_results = null;

		public string                   db_comment = null;
        public int                      db_inspection_test_id = -1;

        public string					method_id = string.Empty; 

        public TemporaryTestDataAndResultsContainer()
        {
        }

		public TemporaryTestDataAndResultsContainer(data::InspectionTest test)
		{
			cached_processing_results = DatabaseHelper.ReadResultsCache(test.cached_results);
			pds_container = PresentationHelper.GetPdsContainerForStream(test.data);
			db_comment = test.comment;
			db_inspection_test_id = test.dbId;
			method_id = test.method_id;
		}

		internal inspection::TestInfo FindTestInfo()
		{
			if (cached_processing_results != null && cached_processing_results.ProcessorOutputData != null)
			{
				return cached_processing_results.ProcessorOutputData.SingleMethodData.TestInfo;
			}
			else if (pds_container != null)
			{
				return (inspection::TestInfo)pds_container.GetFirstObject(typeof(inspection::TestInfo), true);
			}

			return null;
		}
	}
}
#else //INCLUDE_BIONEURO_CODE

#endif

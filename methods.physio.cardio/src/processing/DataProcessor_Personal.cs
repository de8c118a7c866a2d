/*
 * Cardio data processor that keeps BasicCardioDataProcessor's behaviour but returns a new personal
 * two-dimensional conclusion database on each request.
 */
using log4net;

using TorreNia.LanveMex.methods.core;

namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
	public class DataProcessor_Personal : BasicCardioDataProcessor
	{
		private ILog log = LogManager.GetLogger(typeof(DataProcessor_Personal));

		public DataProcessor_Personal()
		{
		}

		protected override CrvTwoDimConclusionDatabase GetTwoDimConslusionDatabase()
		{
			return new CrvTwoDimConclusionDatabase_Personal();
		}
	}
}

using System.Windows.Forms;

using TorreNia.LanveMex.shell.physio.common.methods;
using TorreNia.LanveMex.shell.physio.common.settings;
using TorreNia.LanveMex.methods.core.presentation;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.settings;
using core = TorreNia.LanveMex.methods.core;


namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	/// <summary>
	/// Called with the container when processing of recent test results has finished.
	/// </summary>
	public delegate void RecentTestResultsProcessingCompleteDelegate(TemporaryTestDataAndResultsContainer container);
	
	/// <summary>
	/// Holds processor output together with the settings and version used to produce it.
	/// </summary>
	public interface IOutputDataCache
	{
		TorreNia.LanveMex.methods.core.settings.ISettings ProcessorSettings { get; set; }
		int ProcessorVersion { get; set; }
		IOutputData ProcessorOutputData { get; set; }
	}

	public interface IMethodSettingsContextProvider
	{
		/// <summary>
		/// Gives the settings context for one method id.
		/// </summary>
		Context GetContext(string method_id);
	}

	/// <summary>
	/// Raised with the id of the inspection that has finished.
	/// </summary>
	public delegate void InspectionFinishedEventHandler(int inspection_id);
		
	public interface ITestCommentProvider
	{		
		string GetComment();
	}



	/// <summary>
	/// глубинный интерфейс доступа из middle part к фнуе обновления результатов построенных
	/// раннее тестов. при этом методы метода не участвуют. остальная перекомпоновка данных
	/// происходит в low части.
	/// </summary>
	public interface IDbResultsCacheUpdater
	{
		/// <summary>
		/// Replaces the stored results for one inspection test with the given output cache.
		/// </summary>
		void UpdateTestResultsCache(int inspection_test_id, IOutputDataCache iOutputData);
	}
}

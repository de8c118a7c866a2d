namespace TorreNia.LanveMex.methods.core
{
    /// <summary>
    /// processing results of a single test and of all processed tests
    /// </summary>
    //---------------------------------------------------------------------------
    public interface IOutputData
    {
        /// <summary>
        /// Produced by ProcessData and consumed by presentations and report builders, which all
        /// take IOutputData.
        /// </summary>
        ISingleMethodOutputData   SingleMethodData { get; set; }
        ISingleMethodOutputData[] AllTestsData     { get; set; }
    }
}

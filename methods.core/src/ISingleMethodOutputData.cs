/*
 * Holds one test's processing results: the test information, which is read-only, and the
 * processing settings, which callers may replace.
 */
namespace TorreNia.LanveMex.methods.core
{
    using TorreNia.LanveMex.device;
    using TorreNia.LanveMex.methods.core.data;
    using TorreNia.LanveMex.methods.core.settings;
    using TorreNia.LanveMex.methods.core.results;
    using TorreNia.LanveMex.methods.core.impl.inquirer;
    using TorreNia.LanveMex.methods.core.test;

    /// <summary>
    /// Container interface for processing results
    /// </summary>
    //---------------------------------------------------------------------------
    public interface ISingleMethodOutputData
    {
        TestInfo        TestInfo               { get; }
        /// <summary>
        /// IOutputData exposes one of these as SingleMethodData and an array of them as
        /// AllTestsData.
        /// </summary>
        ISettings       ProcessingSettings     { get; set; }
    }
}

/*
 * Declares the entry point of a method plug-in. It reports its id, its info and its settings, and
 * creates the object for each stage: running a test, processing its data, presenting results,
 * showing dynamics across results, rendering reports and converting old-format blocks.
 */
namespace TorreNia.LanveMex.methods.core
{
    using TorreNia.LanveMex.methods.core.settings;
    using TorreNia.LanveMex.methods.core.oldpds;

    /// <summary>
    /// main method interface, creating all method-specific parts
    /// </summary>
    //---------------------------------------------------------------------------
    public interface IMethod
    {
        string                      GetMethodID();
        IMethodInfo                 GetMethodInfo();
        ISettingsPack               GetMethodSettings();

        ITest                       CreateTestObject();
        IMethodDataProcessor        CreateMethodDataProcessor();
        IMethodDataPresentation     CreateMethodDataPresentation();
        IMethodDynamicsPresentation CreateMethodDynamicsPresentation();
        IMethodReportBuilder        CreateMethodReportRenderer();
        IOldPdsMethodAdaptor        CreateOldPdsMethodAdaptor();
    }
}

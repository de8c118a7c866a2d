namespace TorreNia.LanveMex.methods.core.presentation.screen.extensions
{
    using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
    using TorreNia.LanveMex.methods.core.settings;

    /// <summary>
    /// A plug-in that adds trend (dynamics) views to the results of the method it names.
    /// </summary>
    public interface IMethodDynamicsPresentationExtension : IExtension, IMethodDynamicsPresentation
    {
    }

    /// <summary>
    /// A plug-in that adds views to the screen presentation of one result of the method it names.
    /// </summary>
    public interface IMethodDataPresentationExtension : IExtension
    {
        bool MakePresentation(IOutputData processing_results, IPresentationTreeNode presentation_tree_node, ISettingsPack settings);
    }
}

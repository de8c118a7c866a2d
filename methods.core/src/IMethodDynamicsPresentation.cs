namespace TorreNia.LanveMex.methods.core
{
   using System;

   using TorreNia.LanveMex.pds;
   using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

    /// <summary>
    /// method's processed data presentation interface
    /// </summary>
    /// <remarks>
    /// This interface allows for the method package to arrange combined script-driven 
    /// presentation of processed physio and psychological data
    /// </remarks>
    //---------------------------------------------------------------------------
    public interface IMethodDynamicsPresentation : IDisposable
    {
		/// <summary>
		/// Takes results of several tests at once, unlike IMethodDataPresentation, which takes one.
		/// </summary>
		bool	MakePresentation(IOutputData[] processed_data, IPresentationTreeNode presentation_tree_node);

		bool	SupportSingleResultDynamics { get; }
    }
}

using System;
using TorreNia.LanveMex.device;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.script;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.impl.inquirer;
using TorreNia.LanveMex.methods.core.variant;
using TorreNia.LanveMex.methods.core.processing;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core
{
   //---------------------------------------------------------------------------
   /// <summary>
   /// method's processed data presentation interface
   /// </summary>
   /// <remarks>
   /// This interface allows for the method package to arrange combined script-driven 
   /// presentation of processed physio and psychological data
    /// </remarks>
   public interface IMethodDataPresentation : ICustomizable, IDisposable
   {
		/// <summary>
		/// Builds the on-screen presentation of one test's results under the given tree node using
		/// the passed settings pack; returns whether a presentation was made.
		/// </summary>
		bool	MakePresentation(IOutputData processing_results, IPresentationTreeNode presentation_tree_node, ISettingsPack settings);
   }

}

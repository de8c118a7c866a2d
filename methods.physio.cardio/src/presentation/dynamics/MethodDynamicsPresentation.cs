/*
 * Dynamics presentation for the cardio method that draws nothing itself and hands the work to
 * plug-in extensions found for the cardio method ID. The constructor probes the extensions once to
 * learn whether any supports single-result dynamics, then disposes them. MakePresentation has the
 * utilities find and run the extensions again.
 */
using System;

using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.presentation;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.methods.core.presentation.script.dom;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.screen.extensions;
using TorreNia.LanveMex.methods.core.settings;

using TorreNia.LanveMex.methods.physio.cardio.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.presentation.dynamics
{
	internal class MethodDynamicsPresentation : IMethodDynamicsPresentation
	{
		private bool m_bSupportsDynamicsPresentationForSingleResultDynamics;

		public MethodDynamicsPresentation()
		{
			TorreNia.LanveMex.methods.core.presentation.screen.extensions.IMethodDynamicsPresentationExtension[] extensions =
				PresentationExtensionUtils.FindDynamicsPresentationExtensions(
					TorreNia.LanveMex.methods.core.MethodID.CardioMethodID);
			// With no extensions the constructor throws, and Method_Home's factory turns that into
			// a null presentation.
			if (extensions.Length == 0)
				throw new Exception("Dynamics presentation is not implemented and no extensions could be found that provide this functionality.");
			foreach (IMethodDynamicsPresentationExtension e in extensions)
			{
				// The flags are OR-ed, so one supporting extension is enough: false, true, false
				// gives true.
				m_bSupportsDynamicsPresentationForSingleResultDynamics |= e.SupportSingleResultDynamics;
				e.Dispose();
			}
		}

		public bool SupportSingleResultDynamics
		{
			get
			{
				return m_bSupportsDynamicsPresentationForSingleResultDynamics;
			}
		}

		public bool MakePresentation(IOutputData[] processed_data, TorreNia.LanveMex.methods.core.presentation.script.interfaces.IPresentationTreeNode presentation_tree_node)
		{
			// Run 'leaf' tasks
			TorreNia.LanveMex.methods.core.presentation.screen.extensions.PresentationExtensionUtils.FindAndRunDynamicsPresentationExtensionsForMethod(
				TorreNia.LanveMex.methods.core.MethodID.CardioMethodID, processed_data, presentation_tree_node);

			// Returns true whatever the extensions did.
			return true;
		}

		/// <summary>
		/// Holds nothing to release: the plug-ins are disposed in the constructor.
		/// </summary>
		public void Dispose()
		{
		}
	}
}

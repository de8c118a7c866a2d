/*
 * Builds the home-variant screen view of cardio results. MakePresentation runs the shared
 * ScreenPresentation engine through the Presentation subclass, which supplies the personal
 * two-dimensional conclusion table and shows only the patient info, state matrix and conclusion
 * node at first. It then runs any registered data presentation extensions on the same tree.
 */
using System.Windows.Forms;

using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.presentation;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.methods.core.presentation.script.dom;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.screen;
using TorreNia.LanveMex.methods.core.presentation.screen.extensions;
using TorreNia.LanveMex.methods.core.settings;

using TorreNia.LanveMex.methods.physio.cardio.processing;
using TorreNia.LanveMex.methods.physio.cardio.presentation.screen;
using TorreNia.LanveMex.methods.physio.cardio.presentation.common;

namespace TorreNia.LanveMex.methods.physio.cardio.presentation.screen.home
{
	public class DataPresentation : ScriptedDataPresentation
	{
		/// <summary>
		/// If the results are not CardioResults, the "as" casts give null, and both the engine and
		/// the extensions receive null.
		/// </summary>
		public override bool MakePresentation(IOutputData processing_results,
			TorreNia.LanveMex.methods.core.presentation.script.interfaces.IPresentationTreeNode presentation_tree_root,
			ISettingsPack settings)
		{
			// Create presentation engine object
			Presentation p = new Presentation(processing_results as CardioResults);
			// Set presentation tree
			p.gPresentationTreeRoot = presentation_tree_root;
			// Do not add Bayevski conclusion
			p.AddBayevskiConclusion = false;
			// Build presentation
			bool bSucceeded = p.Main();

			// Now run presentation extensions

			TorreNia.LanveMex.methods.core.presentation.screen.extensions.PresentationExtensionUtils.FindAndRunDataPresentationExtensionsForMethod(
				TorreNia.LanveMex.methods.core.MethodID.CardioMethodID,
				processing_results as CardioResults, presentation_tree_root, settings);

			// Only p.Main() decides the result; the extensions run even after a failed build and
			// cannot change the return value.
			return bSucceeded;
		}
	}

	internal class Presentation : ScreenPresentation
	{
		internal Presentation(CardioResults iData)
			: base(iData)
		{
		}

		protected override string GetTwoDimConclusion(int row, int col)
		{
			// Delegates to the static version so the personal table can be queried without a
			// Presentation instance.
			return GetTwoDimConclusionGeneric(row, col);
		}

		public static string GetTwoDimConclusionGeneric(int row, int col)
		{
			// A new conclusion database is created on every lookup, and row and column pass
			// through unchanged.
			CrvTwoDimConclusionDatabase_Personal TwoDimConslusionDatabase = new CrvTwoDimConclusionDatabase_Personal();
			return TwoDimConslusionDatabase.GetConclusion(row, col);
		}

		protected override IPresentationTreeNode[] GetInitiallyVisibleNodes()
		{
			return new IPresentationTreeNode[] { nodePatientInfoStateMatrixAndConclusion };
		}
	}
}

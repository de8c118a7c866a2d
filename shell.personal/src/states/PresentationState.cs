using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.shell.physio.common.workspace;
using TorreNia.LanveMex.shell.personal.users;

namespace TorreNia.LanveMex.shell.personal.states
{
	/// <summary>
	/// The results screen: first the browser of the user's tests (or of a saved file), then the
	/// chosen results in the presentation tree with their views beside it.
	/// </summary>
	class PresentationState : BasicState
	{
		SplitContainer m_PresentationView = new SplitContainer();
		PresentationHelper m_PresentationHelper;
		presentation.ResultsSelectionView m_SelectionView;

		public PresentationState(MainForm MainForm, ProgramContext Context)
			: base(MainForm, Context)
		{
			PresentationTreeCtrl tree = new PresentationTreeCtrl();
			tree.Dock = DockStyle.Fill;
			m_PresentationView.Panel1.Controls.Add(tree);
			// a new SplitContainer is 150 px wide and would clamp the distance
			m_PresentationView.Width = MainForm.ClientSize.Width;
			m_PresentationView.SplitterDistance = 220;
			m_PresentationView.FixedPanel = FixedPanel.Panel1;
			UserResultsSupport support = new UserResultsSupport(Context);
			m_PresentationHelper = new PresentationHelper(tree, m_PresentationView.Panel2, support, support);
		}

		public PresentationHelper PresentationHelper
		{
			get { return m_PresentationHelper; }
		}

		public override void Enter()
		{
			m_SelectionView = new presentation.ResultsSelectionView(Context.DatabaseHelper.CurrentDbManager,
				Context.DatabaseHelper.CurrentAccessController, MainForm, true);
			m_SelectionView.ResultsSelectedEvent += new presentation.ResultsSelectionView.ResultsSelectedDelegate(SelectionView_ResultsSelected);
			m_SelectionView.FileSelectedEvent += new presentation.ResultsSelectionView.FileSelectedDelegate(SelectionView_FileSelected);
			m_SelectionView.UserCancelledEvent += new EventHandler(SelectionView_UserCancelled);
			MainForm.InstallView(m_SelectionView);
		}

		public override void Leave()
		{
			// Another view becomes the current one before the browser is disposed.
			MainForm.InstallView(m_PresentationView, false);
			m_PresentationHelper.CloseAll();
			if (m_SelectionView != null)
			{
				m_SelectionView.Dispose();
				m_SelectionView = null;
			}
		}

		/// <summary>
		/// Opens the results in the tree, in place of any shown before.
		/// </summary>
		public void ShowResults(TemporaryTestDataAndResultsContainer[] results)
		{
			MainForm.InstallView(m_PresentationView);
			m_PresentationHelper.CloseAll();
			m_PresentationHelper.OpenResults(results, null);
		}

		void SelectionView_ResultsSelected()
		{
			MakePresentationOfSelectedResults();
		}

		public override void MakePresentationOfSelectedResults()
		{
			List<TemporaryTestDataAndResultsContainer> results = new List<TemporaryTestDataAndResultsContainer>();
			foreach (Inspection inspection in m_SelectionView.SelectedInspections ?? new Inspection[0])
			{
				foreach (InspectionTest test in inspection.tests)
				{
					results.Add(new TemporaryTestDataAndResultsContainer(test));
				}
			}
			ShowResults(results.ToArray());
		}

		void SelectionView_FileSelected(string[] filenames)
		{
			MainForm.InstallView(m_PresentationView);
			m_PresentationHelper.CloseAll();
			m_PresentationHelper.OpenResults(filenames);
		}

		void SelectionView_UserCancelled(object sender, EventArgs e)
		{
			CancelPresentation();
		}

		public override void CancelPresentation()
		{
			Context.CurrentState = Context.States.LoggedInState;
		}

		public override void PrepareInspection()
		{
			Context.CurrentState = Context.States.InspectionState;
		}
	}

	/// <summary>
	/// Results are processed with the logged-in user's method settings, and newly processed
	/// results are kept in the user's database.
	/// </summary>
	class UserResultsSupport : IDbResultsCacheUpdater, IMethodSettingsContextProvider
	{
		ProgramContext m_Context;

		public UserResultsSupport(ProgramContext context)
		{
			m_Context = context;
		}

		public void UpdateTestResultsCache(int inspection_test_id, IOutputDataCache iOutputData)
		{
			m_Context.DatabaseHelper.UpdateTestResultsCache(inspection_test_id, iOutputData);
		}

		public TorreNia.LanveMex.shell.physio.common.methods.Context GetContext(string method_id)
		{
			return new UserMethodSettingsManager(m_Context.DatabaseHelper.CurrentUser).GetContext();
		}
	}
}

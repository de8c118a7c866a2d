using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.methods.core.presentation.script.controls;
using TorreNia.LanveMex.methods.core.presentation.script.controls.chart;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	/// <summary>
	/// A node of the results tree: its TreeNode in the PresentationTreeCtrl and its view window,
	/// which holds the controls added through the node, stacked top to bottom at the view's width.
	/// </summary>
	public class PresentationTreeNode : IPresentationTreeNode
	{
		internal TreeNode m_ctrlNode;
		internal PresentationViewForm m_View;
		private string m_Text = string.Empty;

		private const int DefaultTableHeight = 200;

		/// <summary>
		/// The tree control owns node creation (it gives each node its view); its inner tree's Tag
		/// points back at it.
		/// </summary>
		private PresentationTreeCtrl TreeCtrl
		{
			get { return m_ctrlNode.TreeView.Tag as PresentationTreeCtrl; }
		}

		/// <summary>
		/// Selects the node of a view that the user clicked, which brings the view forward.
		/// </summary>
		internal void ViewActivatedByMouse()
		{
			if (m_ctrlNode != null && m_ctrlNode.TreeView != null)
				m_ctrlNode.TreeView.SelectedNode = m_ctrlNode;
		}

		#region IPresentationTreeNode Members

		public IPresentationTreeNode[] SubNodes
		{
			get
			{
				List<IPresentationTreeNode> nodes = new List<IPresentationTreeNode>();
				foreach (TreeNode tn in m_ctrlNode.Nodes)
					nodes.Add((IPresentationTreeNode)tn.Tag);
				return nodes.ToArray();
			}
		}

		/// <summary>
		/// Setting the text also sets the caption shown in the tree and on the view.
		/// </summary>
		public string Text
		{
			get { return m_Text; }
			set
			{
				m_Text = value;
				ViewText = value;
			}
		}

		public string ViewText
		{
			get { return m_ctrlNode.Text; }
			set
			{
				m_ctrlNode.Text = value;
				m_View.Text = value;
			}
		}

		/// <summary>
		/// Ticking the node shows its view; a node whose view holds no control cannot be ticked.
		/// </summary>
		public bool ViewVisible
		{
			get { return m_ctrlNode.Checked; }
			set { m_ctrlNode.Checked = value; }
		}

		public IPresentationTreeNode Root
		{
			get
			{
				TreeNode tn = m_ctrlNode;
				while (tn.Parent != null)
					tn = tn.Parent;
				return (IPresentationTreeNode)tn.Tag;
			}
		}

		public IPresentationTreeNode AddNode()
		{
			return TreeCtrl.AddNode(this);
		}

		public IPresentationTreeNode AddNode(string text)
		{
			IPresentationTreeNode node = AddNode();
			node.Text = text;
			return node;
		}

		/// <summary>
		/// Closes the node's subtree with its views and takes it out of the tree.
		/// </summary>
		public void RemoveNode(IPresentationTreeNode node)
		{
			TreeCtrl.Clean(node);
		}

		public ITextBox AddTextBox(string title, string text, int cy)
		{
			return Add(new TextCtrl(title, text, 0, 0, Width, cy));
		}

		public ITable AddTable(string title)
		{
			TableCtrl table = TableCtrl.CreateTableControlForScreenPresentation(0, 0, Width, DefaultTableHeight);
			((ITable)table).Title = title;
			return Add(table);
		}

		public ITable AddTable(string title, int rows, int cols)
		{
			TableCtrl table = TableCtrl.CreateTableControlForScreenPresentation(0, 0, Width, DefaultTableHeight, rows, cols);
			((ITable)table).Title = title;
			return Add(table);
		}

		public IPie AddPie(string title, int height)
		{
			return Add(new PieCtrl(title, 0, 0, Width, height));
		}

		public IClouds AddClouds(string title, int height)
		{
			return Add(new CloudsCtrl(title, 0, 0, Width, height));
		}

		public IChart AddChart(string title, int height)
		{
			return Add(new ChartCtrl(title, 0, 0, Width, height));
		}

		public IBarChart AddHistogram(string title, int height)
		{
			return Add(new BarChartCtrl(title, 0, 0, Width, height));
		}

		public IPersonProfile AddPersonProfile(string title, int height)
		{
			return Add(new ProfileGraphHoldUserCtrl(title, 0, 0, Width, height));
		}

		public ITermDictionary AddDictionary(string title, int height)
		{
			return Add(new DictionaryUserCtrl(title, 0, 0, Width, height));
		}

		/// <summary>
		/// No screen control exists for it (the report page refuses it too).
		/// </summary>
		public ITestChoicesInfo AddTestChoicesInfo(string title, int height)
		{
			throw new NotImplementedException("Метод 'AddTestChoicesInfo' не реализован.");
		}

		public IStateMatrix AddStateMatrix(string title, int height)
		{
			return Add(new StateMatrixControl(0, 0, Width, height, title));
		}

		public IRadar AddRadar(string title, int height)
		{
			return Add(new RadarCtrl(0, 0, Width, height, title));
		}

		public IWorkLevel AddWorkLevel(string title, int height)
		{
			return Add(new WorkLevelCtrl(title, new Point(0, 0), new Size(Width, height)));
		}

		public void AddControl(Control control, int height)
		{
			control.Height = height;
			m_View.AddControl(control);
		}

		#endregion

		private int Width
		{
			get { return m_View.PresentationAreaWidth; }
		}

		private T Add<T>(T control)
		{
			m_View.AddControl((Control)(object)control);
			return control;
		}
	}
}

/*
 * A user control that shows a checkable tree in which each node owns a view form obtained from the
 * PresentationFormsManager. Checking a node shows its view and unchecking hides it. Each
 * TreeNode's Tag holds its PresentationTreeNode, which points back to the TreeNode and to a view
 * whose Tag holds the same PresentationTreeNode; the handlers rely on these back-links. Nodes are
 * built with AddNode, finished with EndAdd and torn down with Clean, which walk subtrees through
 * ExecuteForAllNodes. Closing a view is turned into unchecking its node, while delete and report
 * requests go to subscribers of NeedDeleteNode and NeedMakeReportForNode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PerpetuumSoft.Reporting;
using PerpetuumSoft.Reporting.View;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

using TorreNia.LanveMex.common.gui.forms.arrangement;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	public class PresentationTreeCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ContextMenu m_Menu;
        private System.Windows.Forms.MenuItem m_DeleteNode;
        private System.Windows.Forms.MenuItem m_ViewReport;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuTile;
        private System.Windows.Forms.MenuItem menuCascade;
        private System.Windows.Forms.MenuItem menuItem1;
        /// <summary>
        /// Creates and tracks the view forms; it stays null until the PresentationFormsManager
        /// property is set, and AddNode, Clean and AfterSelect all call into it.
        /// </summary>
        private PresentationFormsManager m_PresentationFormsManager = null;

        /// <summary>
        /// DeleteCurrentNode only raises this with the selected node; removing the node, for
        /// example through Clean, is left to the subscriber.
        /// </summary>
        public NodeEventHandler NeedDeleteNode = null;
        public NodeEventHandler NeedMakeReportForNode = null;
        /// <summary>
        /// Tree with checkboxes; every node's Tag holds its PresentationTreeNode.
        /// </summary>
        private CustomCheckedTreeView m_internalTree;
     
        /// <summary>
        /// Null when nothing is selected or when the selected node's Tag is not an
        /// IPresentationTreeNode.
        /// </summary>
        public IPresentationTreeNode SelectedNode
        {
            get
            {
                IPresentationTreeNode result = null;
                TreeNode tn = m_internalTree.SelectedNode;
                if (tn != null)
                {
                    result = tn.Tag as IPresentationTreeNode;
                }

                return result;
            }
        }

        /// <summary>
        /// Climbs Parent links to the top-level ancestor, so selecting a grandchild returns the
        /// root it hangs under.
        /// </summary>
        public IPresentationTreeNode SelectedRootNode
        {
            get
            {
                IPresentationTreeNode result = null;
                TreeNode tn = m_internalTree.SelectedNode;
                if (tn != null)
                {
                    while (tn.Parent != null)
                        tn = tn.Parent;

                    result = tn.Tag as IPresentationTreeNode;
                }

                return result;
            }
           
        }



		public PresentationTreeCtrl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_internalTree.Tag = this;
            m_internalTree.ContextMenu = m_Menu;
        
		}



        /// <summary>
        /// Adds the new TreeNode under node's TreeNode, or at top level when node is null or not a
        /// PresentationTreeNode, then creates its view and wires the back-links; the returned node
        /// starts with no text.
        /// </summary>
        public IPresentationTreeNode AddNode(IPresentationTreeNode node)
        {
            PresentationTreeNode target =  null;
            if (node != null)
            {
                target = node as PresentationTreeNode;
            }
            
            TreeNode NewNode = new TreeNode();
            if (target != null)
            {
                target.m_ctrlNode.Nodes.Add(NewNode);
            }
            else
                m_internalTree.Nodes.Add(NewNode);

            PresentationTreeNode pTN = new PresentationTreeNode();
            NewNode.Tag = pTN;
            pTN.m_ctrlNode = NewNode;
            // Requires the PresentationFormsManager property to have been set.
            pTN.m_View = m_PresentationFormsManager.CreateViewForm();
            pTN.m_View.Tag = pTN;
            // Routes closing of the view into OnClosing; clean removes this handler again.
            pTN.m_View.Closing += OnClosing;
            return pTN;
        }

        public IPresentationTreeNode AddNode(string text)
        {

            // A typed null makes the call bind to the IPresentationTreeNode overload instead of
            // this string overload, giving a top-level node.
            IPresentationTreeNode target = null;

            IPresentationTreeNode result = AddNode(target);
            result.Text = text;
            return result;
        }

        
        private delegate void ForAllNodesHandler(TreeNode ctrlNode);
        
        /// <summary>
        /// Visits every descendant of rootNode, or every node when rootNode is null, in pre-order
        /// without recursion; rootNode itself is not visited, so callers handle it separately. With
        /// root R holding A (child A1) and B, the order is A, A1, then a climb to A and on to B; B
        /// has no next sibling and its parent is R, so tn becomes null and the loop ends.
        /// </summary>
        private void ExecuteForAllNodes(TreeNode rootNode, ForAllNodesHandler h)
        {
            TreeNodeCollection nodes = m_internalTree.Nodes;
            if (rootNode != null)
            {
                nodes = rootNode.Nodes;
            }

            if (nodes.Count == 0)
                return;

            TreeNode tn = nodes[0];

            while (tn != null)
            {
                h(tn);
                if (tn.FirstNode != null)
                    tn = tn.FirstNode;
                else
                    if (tn.NextNode != null)
                    tn = tn.NextNode;
                else
                {
                    // The climb stops at rootNode so the walk never leaves the subtree; for a null
                    // root, top-level nodes have a null Parent and stop it there.
                    while (tn.Parent != rootNode)
                    {
                        tn = tn.Parent;
                        if (tn.NextNode != null)
                            break;
                    }
                    tn = tn.NextNode;
                }
            }
        }
        
        /// <summary>
        /// Closes and unregisters the node's view and breaks the links between view, payload and
        /// TreeNode; a node whose view is already null is skipped, so a second call does nothing
        /// more.
        /// </summary>
        private void clean(TreeNode ctrlNode)
        {
            PresentationTreeNode pTN = ctrlNode.Tag as PresentationTreeNode;
            if (pTN.m_View != null)
            {
                pTN.m_View.Close();
                m_PresentationFormsManager.RemoveForm(pTN.m_View);
                pTN.m_View.Closing -= OnClosing;
                pTN.m_View.Tag = null;
                pTN.m_View = null;
                pTN.m_ctrlNode = null;
            }            
        }

        /// <summary>
        /// With a node, tears down its descendants, clears its children, tears down the node itself
        /// and detaches it from its parent or the top level; with null, tears down every node and
        /// empties the tree.
        /// </summary>
        public void Clean(IPresentationTreeNode rootNode)
        {
            if (rootNode != null)
            {
                PresentationTreeNode target = rootNode as PresentationTreeNode;

                // Kept in a local because clean(root) sets target.m_ctrlNode to null before the
                // node is detached below.
                TreeNode root = target.m_ctrlNode;
                if (root != null)
                {
                    ExecuteForAllNodes(root, clean);
                    target.m_ctrlNode.Nodes.Clear();
                    clean(root);
                    if (root.Parent != null)
                        root.Parent.Nodes.Remove(root);
                    else
                        m_internalTree.Nodes.Remove(root);
                }
            }
            else
            {
                ExecuteForAllNodes(null, clean);
                m_internalTree.Nodes.Clear();
            }
             
		} 
	
        /// <summary>
        /// Unchecking raises AfterCheck, which hides the node's view; nodes already unchecked are
        /// left untouched.
        /// </summary>
        private void hideAllViews(TreeNode ctrlNode)
        {
            if (ctrlNode.Checked)
            {
                ctrlNode.Checked = false;
            }
        }
        
        public void HideAllViews()
        {
            ExecuteForAllNodes(null, hideAllViews);
        }

        /// <summary>
        /// Finishes filling the view, then sizes it to 0.95 of its parent's size.
        /// </summary>
        private void endAdd(TreeNode ctrlNode)
        {
            PresentationTreeNode pTN = ctrlNode.Tag as PresentationTreeNode;
            pTN.m_View.EndAdd();
            pTN.m_View.ExpandViewSizeToParentSize(0.95);
        }
        
        /// <summary>
        /// With a node, finishes its descendants, then the node itself, then expands its subtree;
        /// with null, the walk already covers every node, top-level ones included.
        /// </summary>
        public void EndAdd(IPresentationTreeNode rootNode)
        {
            if (rootNode != null)
            {
                PresentationTreeNode target = rootNode as PresentationTreeNode;

                ExecuteForAllNodes(target.m_ctrlNode, endAdd);
                TreeNode root = target.m_ctrlNode;
                endAdd(root);
                root.ExpandAll();
            }
            else
            {
                ExecuteForAllNodes(null, endAdd);
            }
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_internalTree = new CustomCheckedTreeView();
            this.m_Menu = new System.Windows.Forms.ContextMenu();
            this.menuCascade = new System.Windows.Forms.MenuItem();
            this.menuTile = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.m_ViewReport = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.m_DeleteNode = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // m_internalTree
            // 
            this.m_internalTree.CheckBoxes = true;
            this.m_internalTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_internalTree.HideSelection = false;
            this.m_internalTree.Location = new System.Drawing.Point(0, 0);
            this.m_internalTree.Name = "m_internalTree";
            this.m_internalTree.Size = new System.Drawing.Size(321, 248);
            this.m_internalTree.TabIndex = 0;
            this.m_internalTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_internalTree_NodeMouseDoubleClick);
            this.m_internalTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_internalTree_AfterCheck);
            this.m_internalTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_internalTree_MouseDoubleClick);
            this.m_internalTree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.m_internalTree_BeforeCheck);
            this.m_internalTree.DoubleClick += new System.EventHandler(this.m_internalTree_DoubleClick);
            this.m_internalTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_internalTree_AfterSelect);
            this.m_internalTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_internalTree_MouseDown);
            // 
            // m_Menu
            // 
            this.m_Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuCascade,
            this.menuTile,
            this.menuItem1,
            this.m_ViewReport,
            this.menuItem2,
            this.m_DeleteNode});
            // 
            // menuCascade
            // 
            this.menuCascade.Index = 0;
            this.menuCascade.Text = "Каскад";
            this.menuCascade.Click += new System.EventHandler(this.menuCascade_Click);
            // 
            // menuTile
            // 
            this.menuTile.Index = 1;
            this.menuTile.Text = "Мозаика";
            this.menuTile.Click += new System.EventHandler(this.menuTile_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.Text = "-";
            // 
            // m_ViewReport
            // 
            this.m_ViewReport.Index = 3;
            this.m_ViewReport.Text = "Отчет";
            this.m_ViewReport.Click += new System.EventHandler(this.m_ViewReport_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.Text = "-";
            // 
            // m_DeleteNode
            // 
            this.m_DeleteNode.Index = 5;
            this.m_DeleteNode.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.m_DeleteNode.Text = "Закрыть";
            this.m_DeleteNode.Click += new System.EventHandler(this.m_DeleteNode_Click);
            // 
            // PresentationTreeCtrl
            // 
            this.CausesValidation = false;
            this.Controls.Add(this.m_internalTree);
            this.Name = "PresentationTreeCtrl";
            this.Size = new System.Drawing.Size(321, 248);
            this.Load += new System.EventHandler(this.PresentationTreeCtrl_Load);
            this.ResumeLayout(false);
		}
		#endregion
		

        /// <summary>
        /// Cancelling keeps the form alive; unchecking the node raises AfterCheck, which hides the
        /// view instead.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Form form = sender as Form;
            PresentationTreeNode psc = form.Tag as PresentationTreeNode;
            psc.m_ctrlNode.Checked = false;
        }
       

        private void menuCascade_Click(object sender, System.EventArgs e)
        {
            ArrangeCascade();
        }
        /// <summary>
        /// The arrangement methods hand the request to the manager supplied by the default factory
        /// of ManagerSupport.
        /// </summary>
        public void ArrangeCascade()
        {
            ManagerSupport.GetDefaultManagerFactory().GetManager().Cascade();
        }

        public void ArrangeTileVertically()
        {
            ManagerSupport.GetDefaultManagerFactory().GetManager().TileVertically();
        }

        public void ArrangeTileHorizontally()
        {
            ManagerSupport.GetDefaultManagerFactory().GetManager().TileHorizontally();
        }
        private void menuTile_Click(object sender, System.EventArgs e)
        {
            ArrangeTile();
        }

        public void ArrangeTile()
        {
            ManagerSupport.GetDefaultManagerFactory().GetManager().Tile();
        }
     

        private void m_DeleteNode_Click(object sender, System.EventArgs e)
        {
            DeleteCurrentNode();
        }

        /// <summary>
        /// Does nothing when no node is selected or no handler is attached.
        /// </summary>
        public void DeleteCurrentNode()
        {
            IPresentationTreeNode rtn = SelectedNode;
            if (rtn == null)
                return;



            if (NeedDeleteNode != null)
            {
                NeedDeleteNode(rtn);
            }
        }


        private void m_ViewReport_Click(object sender, System.EventArgs e)
        {
            ViewReport();
        }

        /// <summary>
        /// Does nothing when no node is selected or no handler is attached.
        /// </summary>
        public void ViewReport()
        {
            IPresentationTreeNode rtn = SelectedNode;
            if (rtn == null)
                return;

            if (NeedMakeReportForNode != null)
            {
                NeedMakeReportForNode(rtn);
            }

        }

     
       



        /// <summary>
        /// A right click selects the node under the cursor, so the context menu commands, which act
        /// on SelectedNode, target the clicked node.
        /// </summary>
        private void m_internalTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseButtons.Right == e.Button)
            {
                TreeNode tn = m_internalTree.GetNodeAt(e.X, e.Y);
                if (tn != null)
                    m_internalTree.SelectedNode = tn;
            }

        }
  
        /// <summary>
        /// Blocks both checking and unchecking of nodes whose view holds no presentation controls.
        /// </summary>
        private void m_internalTree_BeforeCheck(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            PresentationTreeNode pTN = e.Node.Tag as PresentationTreeNode;
            if (pTN.m_View.PresentationControlsCount == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// When checked, shows the view and selects the node; if it is already selected,
        /// AfterSelect would not fire, so it is called directly to raise the view.
        /// </summary>
        private void m_internalTree_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            PresentationTreeNode pTN = e.Node.Tag as PresentationTreeNode;
            if (e.Node.Checked)
            {
                pTN.m_View.ShowView();
                if (!e.Node.Equals(m_internalTree.SelectedNode))
                {
                    m_internalTree.SelectedNode = e.Node;
                }
                else
                {
                    m_internalTree_AfterSelect(sender, e);
                }
            }
            else
            {
                // Walks backward in display order, to the previous sibling's deepest last
                // descendant or else to the parent, and selects the first checked node found. For
                // top-level A (children A1, A2) and B, unchecking B tries A2, A1, then A, and
                // stops because A has no previous sibling or parent.
                pTN.m_View.Hide();
                TreeNode currentNode = e.Node;

                do
                {
                    if (currentNode.PrevNode != null)
                    {
                        currentNode = currentNode.PrevNode;
                        while (currentNode.LastNode != null)
                            currentNode = currentNode.LastNode;
                    }
                    else if (currentNode.Parent != null)
                    {
                        currentNode = currentNode.Parent;
                    }
                    else
                    {
                        break;
                    }

                    if (currentNode.Checked)
                    {
                        m_internalTree.SelectedNode = currentNode;
                        break;
                    }

                } while (currentNode != null);

            }


        }

        /// <summary>
        /// The caption is activated for every selected node with a view, but only checked nodes'
        /// views are raised and scrolled into view within their scrollable parent.
        /// </summary>
        private void m_internalTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {

            PresentationTreeNode pTN = e.Node.Tag as PresentationTreeNode;
            if (pTN != null
                && pTN.m_View != null)
            {
               m_PresentationFormsManager.ActivateFormCaption(pTN.m_View);
                if (!e.Node.Checked) return;
                pTN.m_View.BringToFront();
                if (pTN.m_View.Parent != null)
                {
                    ScrollableControl sc = pTN.m_View.Parent as ScrollableControl;
                    sc.ScrollControlIntoView(pTN.m_View);
                }
            }

        }

        public PresentationFormsManager PresentationFormsManager
        {
            get
            {
                return m_PresentationFormsManager;
            }
            set
            {
                m_PresentationFormsManager = value;
            }
        }


        /// <summary>
        /// Hooked at load rather than in the constructor, and skipped in design mode.
        /// </summary>
        private void PresentationTreeCtrl_Load(object sender, System.EventArgs e)
        {
            if (this.DesignMode) return;

            m_internalTree.CheckNodeNeedsCheckBox = 
                        new CustomCheckedTreeView.CheckNodeNeedsCheckBoxDelegate(
                              m_internalTree_CheckNodeNeedsCheckBox);
        }

        /// <summary>
        /// Shows a checkbox only when the view has at least one presentation control, matching the
        /// rule in BeforeCheck.
        /// </summary>
        private Boolean m_internalTree_CheckNodeNeedsCheckBox(TreeNode node)
        {
            PresentationTreeNode pTN = node.Tag as PresentationTreeNode;

            if ( pTN != null 
              && pTN.m_View != null
              && pTN.m_View.PresentationControlsCount > 0)
            {
                return true;
            }
            return false;
        }

        private void m_internalTree_DoubleClick(object sender, System.EventArgs e)
        {
        }

        private void m_internalTree_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

  

        private void m_internalTree_NodeMouseDoubleClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// Detaches the TreeNode without closing or unregistering its view, unlike Clean; input
        /// that is not a PresentationTreeNode is ignored.
        /// </summary>
        public void RemoveNode(IPresentationTreeNode node)
        {
            PresentationTreeNode pTN = node as PresentationTreeNode;
            if (pTN != null)
            {
                m_internalTree.Nodes.Remove(pTN.m_ctrlNode);
            }
            
        }
    }
    
 

  
}

/*
 * Data attached to a node of a departments tree: the record id, whether the node is a department
 * or an organization, and the node's edit state.
 */
using System.Windows.Forms;

namespace TorreNia.LanveMex.database.gui
{
	public class DepartmentsTreeNodeData
	{
		/// <summary>
		/// node_item has the same value as department (0), so the two names cannot be told apart at
		/// run time.
		/// </summary>
		public enum NodeType: int {department = 0,organization = 1, node_item = department};
		public enum State: int {None=0, Modifed, Inserted};
		public DepartmentsTreeNodeData.NodeType nodeType;
		public DepartmentsTreeNodeData.State m_State;
		public int id;

		public DepartmentsTreeNodeData( int _id, DepartmentsTreeNodeData.NodeType ntype)
		{
			id = _id;
			nodeType = ntype;
			m_State = State.None;
		}
		/// <summary>
		/// This constructor does not set id, so it stays 0.
		/// </summary>
		public DepartmentsTreeNodeData(  DepartmentsTreeNodeData.State state, DepartmentsTreeNodeData.NodeType ntype)
		{
			nodeType = ntype;
			m_State = state;
		}
		
	}//end of class
}//end of namespace

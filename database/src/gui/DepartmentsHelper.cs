/*
 * Fills a tree view with organizations as top nodes and their departments nested beneath them by
 * parent id, querying the database once per node. Top-level departments are those with no parent
 * that belong to the organization. Each deeper level is fetched by the parent's id until a
 * department has no children.
 */
using System.Text;
using System.Windows.Forms;
using System.Data;
using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database.gui
{
    public class DepartmentsHelper
    {
        public static void GetChildren(TreeNodeCollection parent_nodes, IDbConnection connection)
        {
            IDbCommand command=connection.CreateCommand();
            command.CommandText = "SELECT ID, NAME FROM ORGANIZATIONS ORDER BY NAME";
            IDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                TreeNode node = new TreeNode(reader.GetString(1));
                node.Tag = new DepartmentsTreeNodeData(DbConnectionFactory.GetInt32(reader, 0, 0),
                    DepartmentsTreeNodeData.NodeType.organization);
                parent_nodes.Add(node);
            }
            // The reader is closed before any recursive query runs, since those queries reuse the
            // same connection.
            reader.Close(); reader.Dispose();
            command.Dispose();

            foreach (TreeNode node in parent_nodes)
            {
                // The condition finishes the WHERE clause: for organization 7 the query reads
                // WHERE PARENT_ID IS NULL AND ORGANIZATION_ID=7.
                GetChildren(node.Nodes, connection,
                    "IS NULL AND ORGANIZATION_ID=" + ((DepartmentsTreeNodeData)node.Tag).id);
            }
        }
        internal static void GetChildren(TreeNodeCollection parent_nodes, IDbConnection connection,
            string condition)
        {
            IDbCommand command = connection.CreateCommand();
            command.CommandText = "SELECT ID, NAME FROM DEPARTMENTS WHERE PARENT_ID "+condition+" ORDER BY NAME";
            IDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                TreeNode node = new TreeNode(reader.GetString(1));
                node.Tag = new DepartmentsTreeNodeData(DbConnectionFactory.GetInt32(reader, 0, 0),
                    DepartmentsTreeNodeData.NodeType.department);
                parent_nodes.Add(node);
            }
            reader.Close(); reader.Dispose();
            command.Dispose();

            foreach (TreeNode node in parent_nodes)
            {
                // Here an id of 12 gives WHERE PARENT_ID =12, selecting that department's direct
                // children.
                GetChildren(node.Nodes,connection,
                    "="+((DepartmentsTreeNodeData)node.Tag).id);
            }
        }
    }
}

using System.Data;
using System.Windows.Forms;

using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.gui.home
{
	/// <summary>
	/// The results browser of the personal version: SelectInspections with a wide comment column,
	/// since the comment is the one thing the user edits there.
	/// </summary>
	public class SelectInspectionsHome : SelectInspections
	{
		public SelectInspectionsHome(IDatabaseConnector connector, GuiAccessMode mode, IAccessController accessController, SelectInspectionsParams scb)
			: base(connector, mode, accessController, scb)
		{
		}

		protected override void SetColumnWidth(DataGridColumnStyle style, DataColumn column, DbGrid datagrid)
		{
			if (column.ColumnName == "COMMENTS")
			{
				style.Width = 300;
			}
		}
	}
}

/*
 * Reads every POSITIONS row, ordered by NAME, through the given connector and turns each row into
 * a Position that holds its name and id.
 */
using System.Data;
using System.Windows.Forms;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database.collections
{
	/// <summary>
	/// Summary description for Positions.
	/// </summary>
	internal class PositionsDataCollection : DataCollection
	{
        internal PositionsDataCollection(IDatabaseConnector connector)
		{
            OpenReader(connector, "SELECT * FROM POSITIONS ORDER BY NAME");
		}

		protected override object GetObject(System.Data.IDataReader reader)
		{
            Position pos = new Position();
            pos.name      = DbConnectionFactory.GetString(reader, "NAME");
            // The new Position's own id is passed as the third argument to GetInt32.
            pos.id        = DbConnectionFactory.GetInt32(reader, "ID", pos.id);

			return pos;
		}
	}
}

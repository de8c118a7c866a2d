/*
 * Opens a reader over actions joined with their access-right codes, optionally narrowed by extra
 * SQL text that is appended to the query.
 */
using System;
using TorreNia.LanveMex.database.connections;
using System.Data;

namespace TorreNia.LanveMex.database.collections.security
{
	class AccessRightsDataCollection: DataCollection
	{
		internal AccessRightsDataCollection(IDatabaseConnector connector, string whereCondition)
		{
			string sql="SELECT Actions.*, AccessRights.Code FROM AccessRights, Actions WHERE AccessRights.ActionID = Actions.ID";
			if (whereCondition != null && whereCondition.Length > 0)
				sql += ' ' + whereCondition;
			OpenReader(connector, sql);
		}

		#region DataCollection Members

		protected override object GetObject(IDataReader reader)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}

/*
 * Loads departments joined with their organization's name, optionally only the children of one
 * parent department, sorted by department name; OpenReader runs the query and the base class turns
 * each row into a Department through GetObject.
 */
using System;
using System.Data;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database.collections
{
	internal class DepartmentsDataCollection: DataCollection
	{
		internal DepartmentsDataCollection(IDatabaseConnector connector, int nMasterDeptID) 
		{
			string sql = "SELECT DEPARTMENTS.*, ORGANIZATIONS.NAME AS ORGANIZATION_NAME FROM DEPARTMENTS, ORGANIZATIONS WHERE DEPARTMENTS.ORGANIZATION_ID = ORGANIZATIONS.ID";
			// Zero means no parent filter, so every department is listed; e.g. 7 adds "AND
			// PARENT_ID=7".
			if (nMasterDeptID != 0)
			{
				sql += " AND PARENT_ID=" + nMasterDeptID;
			}
			sql += " ORDER BY DEPARTMENTS.NAME";

			OpenReader(connector,sql);
		}

		#region DataCollection members

		protected override System.Object GetObject(IDataReader reader)
		{
			Department dept = new Department();

			// Passing the field's current value as the fallback keeps Department's default when
			// the column is NULL.
			dept.id = DbConnectionFactory.GetInt32(reader, "ID", dept.id);
			dept.name = DbConnectionFactory.GetString(reader, "NAME");
			dept.parent_id = DbConnectionFactory.GetInt32(reader, "PARENT_ID", dept.parent_id);
			dept.organization_id = DbConnectionFactory.GetInt32(reader, "ORGANIZATION_ID", dept.organization_id);
			dept.organization_name = DbConnectionFactory.GetString(reader, "ORGANIZATION_NAME");

			return dept;
		}
		#endregion
	}
}

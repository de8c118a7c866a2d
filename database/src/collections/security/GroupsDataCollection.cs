/*
 * Reads user groups from the GROUPS table, optionally narrowed by a caller-supplied WHERE clause,
 * then attaches to each group the actions loaded for it by ActionsDataCollection. The constructor
 * drains the reader into a GroupCollection, closes it, and only then runs one action query per
 * group. After that, enumeration returns the cached collection instead of reading from the
 * database.
 */
using System;
using System.Collections;
using System.Data;

using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.security;
using Action = TorreNia.LanveMex.security.Action;

namespace TorreNia.LanveMex.database.collections.security
{
	/// <summary>
	/// Collection of objects stored in GROUPS database table.
	/// </summary>
	internal class GroupsDataCollection: DataCollection
	{
		#region data member(s)
		/// <summary>
		/// Stays null while the reader is being drained, which makes GetEnumerator fall back to the
		/// base reader-driven enumeration during construction.
		/// </summary>
		protected GroupCollection      m_Groups = null;
		#endregion

		#region object construction(s)
		internal GroupsDataCollection(IDatabaseConnector connector, string whereCondition) 
		{
			string sql = "SELECT * FROM GROUPS";
			if (whereCondition != null && whereCondition.Length > 0)
			{
				sql = sql + " WHERE " + whereCondition;
			}

			OpenReader(connector,sql);

			GroupCollection res = new GroupCollection();
			// This enumeration goes through the base class because m_Groups is still null,
			// yielding one UserGroup per row via GetObject.
			foreach (object group in this)
			{
				res.Add(group as UserGroup);
			}

			m_Groups = res;
			// The reader is closed before the per-group action queries so they do not run while it
			// is still open.
			this.Close();
			
			foreach (UserGroup group in res)
			{
				// 'G' together with the group ID selects the actions of that group.
				ActionsDataCollection actions = new ActionsDataCollection(connector, 'G',group.ID.ToString());
				if (actions != null)
				{
					ArrayList actions_list = null;
					foreach (Action act in actions)
					{
						if (actions_list == null)
						{
							actions_list = new ArrayList();
						}
						actions_list.Add(act);
					}
					actions.Dispose();

					// A group with no actions keeps its existing AvailableActions rather than
					// getting an empty array.
					if (actions_list != null && actions_list.Count > 0)
					{
						Action[] result = new Action[actions_list.Count];
						actions_list.CopyTo(0,result,0,actions_list.Count);
						
						group.AvailableActions = result;
						actions_list.Clear();
					}
				}
			}
		}
		#endregion

		#region GetEnumerator member
		/// <summary>
		/// Returns the loaded groups.
		/// </summary>
		public GroupCollection GetCollection()
		{
			return m_Groups;
		}
		#endregion

		#region DataCollection member(s)
		protected override System.Object GetObject(IDataReader reader)
		{
			UserGroup res = new UserGroup();

			res.ID = DbConnectionFactory.GetInt32(reader, "ID", res.ID);
			res.Uid = DbConnectionFactory.GetString(reader, "UID");
			res.Title = DbConnectionFactory.GetString(reader, "Title");
			res.Description = DbConnectionFactory.GetString(reader, "Description");
			return res;
		}

		/// <summary>
		/// Query data if necessary (as part of IEnumerable interface implementaion).
		/// </summary>
		/// <returns></returns>
		public override System.Collections.IEnumerator GetEnumerator()
		{
			// Non-null once construction finishes, so later enumerations reuse the loaded groups.
			if (m_Groups != null)
			{
				return m_Groups.GetEnumerator();
			}
			return base.GetEnumerator();
		}
		#endregion
	}
}

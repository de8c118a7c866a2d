/*
 * Loads users, either all of them or those matching one login name, sorted by user name, then runs
 * further queries for each user's groups and user-level actions. The reader is drained into a list
 * and closed before those per-user queries start. Afterwards, enumeration serves the cached list
 * rather than the reader.
 */
using System.Collections;
using System.Data;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.collections.security
{
	internal class UsersDataCollection: DataCollection
	{
		/// <summary>
		/// Holds the users read by the constructor; while it is null, enumeration falls back to the
		/// base class.
		/// </summary>
		protected ArrayList m_Users;

		internal UsersDataCollection(IDatabaseConnector connector, string loginName)
		{
			string s;
			if (loginName != null && loginName.Length > 0)
				s = "SELECT * FROM USERS WHERE LoginName ='" + loginName.Trim().Replace("'", "''") + "' ORDER BY UserName";
			else s = "SELECT * FROM USERS ORDER BY UserName";
			this.OpenReader(connector, s);
			ArrayList tmp = new ArrayList();
			// m_Users is still null here, so this loop uses the base enumeration and builds each
			// item through GetObject.
			foreach (object obj in this)
			{
				tmp.Add(obj);
			}
			m_Users=tmp;
			// The reader is closed before the loop below opens new collections on the same
			// connector.
			Close();
			foreach (User u in m_Users)
			{
				GroupsDataCollection gr = new GroupsDataCollection(connector, "Groups.ID in (select UserGroups.GroupID from UserGroups where UserGroups.UserId = "+u.ID+")");
				u.Groups = gr.GetCollection();
				gr.Dispose();
				// Passing 'U' with the user's ID requests the actions tied to this user.
				ActionsDataCollection ac = new ActionsDataCollection(connector, 'U', u.ID.ToString());
				if (ac != null)
				{
					tmp = null;
					foreach (Action a in ac)
					{
						if (tmp == null)
							tmp = new ArrayList();
						tmp.Add(a);
					}
					ac.Dispose();
					// tmp stays null when no action was read, so AvailableActions is set only for
					// users with at least one action and otherwise keeps its existing value.
					if (tmp != null && tmp.Count > 0)
					{
						Action[] tmpActs = new Action[tmp.Count];
						tmp.CopyTo(0, tmpActs, 0, tmp.Count);
						u.AvailableActions = tmpActs;
						tmp.Clear();
					}
				}
			}
		}

		protected override object GetObject(IDataReader reader)
		{
			User us = new User();
			us.ID = DbConnectionFactory.GetInt32(reader, "ID",us.ID);
			us.Uid = DbConnectionFactory.GetString(reader, "UID");
			us.LoginName = DbConnectionFactory.GetString(reader, "LoginName");
			us.Password = DbConnectionFactory.GetString(reader, "PWD");
			us.RealName = DbConnectionFactory.GetString(reader, "UserName"); 
			us.Description = DbConnectionFactory.GetString(reader, "Description");
			us.CheckQuestion = DbConnectionFactory.GetString(reader, "CheckQuestion");
			us.CheckReply = DbConnectionFactory.GetString(reader, "CheckReply");
			string tmp = DbConnectionFactory.GetString(reader, "ReadOnly", (string)null);
			// The flag is true only for the exact value "Y"; null, "N" or "y" all give false.
			us.ReadOnly = (tmp != null)?0 == tmp.CompareTo("Y"):false;
			tmp = DbConnectionFactory.GetString(reader, "Visible", (string)null);
			us.Visible = (tmp != null)?0 == tmp.CompareTo("Y"):false;
			return us;
		}

		public override System.Collections.IEnumerator GetEnumerator()
		{
			if (m_Users != null)
				return m_Users.GetEnumerator();
			else
				return base.GetEnumerator();
		}
	}
}

/*
 * Represents a group of users that has a numeric level and is identified by uid. Five static
 * properties build the predefined groups, each time as a new object whose actions come from
 * scanning the loaded action types for DefaultAccessRight attributes that allow that group.
 * Equality and hashing use only the uid, while the comparison operators rank groups by level.
 */
using System;
using System.Collections;

namespace TorreNia.LanveMex.security
{
	public class UserGroup : Accessor
	{
		private string		m_Title = String.Empty;
		private string		m_Description = String.Empty;
		private int 		m_ID	= 0;
		private string		m_uid	= String.Empty;
		/// <summary>
		/// Ranks groups for the comparison operators; the presets use 0, 10, 20, 50 and 1000000,
		/// from All users up to Developers.
		/// </summary>
		private int			m_level = 0;



		public override string AccessorUid
		{
			get {return m_uid;}
		}

		public override string AcessorTitle
		{
			get {return this.Title;}
		}

		public override string AcessorDescription
		{
			get {return String.Empty;}
		}

		public	UserGroup():base(null)
		{
		}


		public string Title
		{
			get
			{
				return m_Title;
			}
			set
			{
				m_Title = value;
			}
		}

		public string Description
		{
			get
			{
				return m_Description;
			}
			set
			{
				m_Description = value;
			}
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}

		public string			Uid
		{
			get
			{
				return m_uid;
			}
			set
			{
				m_uid = value;
			}
		}

		public int				Level
		{
			get
			{
				return m_level;
			}
			set
			{
				m_level = value;
			}
		}


		/// <summary>
		/// Each read repeats the whole assembly scan in GetGroupDefaultActions, so callers that
		/// need the group often should keep the returned object.
		/// </summary>
		public static UserGroup AllUsers
		{
			get
			{
				UserGroup ag = new UserGroup();
				ag.m_Title = "All users";
				ag.m_Description = String.Empty;
				ag.m_uid = "{926B34A5-E0D6-48d5-B435-CBD7BD355B76}";
				ag.ID = 0;
				ag.m_level = 0;

				ag.ReadOnly = true;
				ag.Visible = true;
				ag.AvailableActions = UserGroup.GetGroupDefaultActions(security.DefaultAccessor.AllUsers);
				return ag;
			}
		}

		public static UserGroup Operators
		{
			get
			{
				UserGroup d = new UserGroup();
				d.m_Title = "Operators";
				d.m_Description = String.Empty;
				d.m_uid = "{965B1E4A-1680-4514-B1B2-51D3D1E449C5}";
				d.ID = 1;
				d.m_level = 10;

				d.ReadOnly = true;
				d.Visible = true;
				d.AvailableActions = UserGroup.GetGroupDefaultActions(security.DefaultAccessor.Operators);
				return d;
			}
		}

		public static UserGroup Physiologists
		{
			get
			{
				UserGroup d = new UserGroup();
				d.m_Title = "Physiologists";
				d.m_Description = String.Empty;
				d.m_uid = "{BE8F8192-0E86-4848-AD0B-3C3C0FB6708C}";
				d.ID = 2;
				d.m_level = 20;

				d.ReadOnly = true;
				d.Visible = true;
				d.AvailableActions = UserGroup.GetGroupDefaultActions(security.DefaultAccessor.Physiologists);
				return d;
			}
		}

		public static UserGroup Administrators
		{
			get
			{
				UserGroup d = new UserGroup();
				d.m_Description = String.Empty;
				d.m_Title = "Administrators";
				d.m_uid = "{E4052140-EC85-4976-A3A4-8640E1BFE635}";
				d.ID = 3;
				d.m_level = 50;

				d.ReadOnly = true;
				d.Visible = true;
				d.AvailableActions = UserGroup.GetGroupDefaultActions(security.DefaultAccessor.Administrators);
				return d;
			}
		}

		public static UserGroup Developers
		{
			get
			{
				UserGroup d = new UserGroup();
				d.m_Description = String.Empty;
				d.m_Title = "Developers";
				d.m_uid = "{DA64A72D-5031-4154-872C-F3AD2ADDEB4F}";
				d.ID = 4;
				// Developers rank far above every other preset in level comparisons, and unlike
				// them this group is hidden.
				d.m_level = 1000000;

				d.ReadOnly = true;
				d.Visible = false;
				d.AvailableActions = UserGroup.GetGroupDefaultActions(security.DefaultAccessor.Developers);
				return d;
			}
		}


		/// <summary>
		/// Compares levels only, so UserGroup.Operators &lt; UserGroup.Administrators holds because
		/// 10 &lt; 50; both operands must be non-null, and == is not overloaded, so it still
		/// compares references.
		/// </summary>
		public static bool operator < (UserGroup role1, UserGroup role2)
		{
			return (role1.m_level < role2.m_level);
		}

		public static bool operator > (UserGroup role1, UserGroup role2)
		{
			return (role1.m_level > role2.m_level);
		}

		public static bool operator <= (UserGroup role1, UserGroup role2)
		{
			return (role1.m_level <= role2.m_level);
		}

		public static bool operator >= (UserGroup role1, UserGroup role2)
		{
			return (role1.m_level >= role2.m_level);
		}

		public override string ToString()
		{
			return m_Title;
		}

		public override bool Equals(object obj)
		{
			UserGroup ug = obj as UserGroup;
			if (ug == null)
			{
				return false;
			}

			// Groups with the same uid are equal even if their title, level or actions differ, and
			// GroupCollection's Contains, IndexOf and Remove depend on this.
			return m_uid.Equals(ug.m_uid);
		}

		public override int GetHashCode()
		{
			if (m_uid == null)
				return 0;

			return m_uid.GetHashCode();
		}

		/// <summary>
		/// Returns all actions, that have the DefaultAccessRight.m_Accessor == <paramref name="GroupType"/>
		/// and DefaultAccessRight.m_Access == Access.Allow attribute
		/// </summary>
		/// <param name="GroupType"></param>
		/// <returns></returns>
		public static Action[]	GetGroupDefaultActions(DefaultAccessor GroupType)
		{
			ArrayList al = new ArrayList();

			object[]	objAttr;

			foreach (Action	act in AccessController.GetAvailableActions())
			{
				// Inherited attributes are included, but the exact type test below does not match
				// subclasses of DefaultAccessRight.
				objAttr = act.GetType().GetCustomAttributes(true);

				foreach (Attribute attr in objAttr)
				{
					if (attr.GetType().Equals(typeof(DefaultAccessRight)))
					{
						// Deny and Neither entries are skipped. Each action arrives as a fresh
						// instance, so setting its ReadOnly from the attribute changes only this
						// result, and an action with two Allow attributes for the same group is
						// added twice.
						if ((((DefaultAccessRight)attr).m_accessor == GroupType)&&(((DefaultAccessRight)attr).m_access == Access.Allow))
						{
							act.ReadOnly = ((DefaultAccessRight)attr).m_ReadOnly;
							al.Add(act);
						}
					}
				}
			}

			Action[] result = new Action[al.Count];
			al.CopyTo(result);

			return result;
		}


	}
}

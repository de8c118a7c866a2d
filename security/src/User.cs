/*
 * Models an account with login, real name, stored password, recovery question and reply, groups
 * and personal actions, exposed as an Accessor whose uid, title and description are its uid, login
 * name and real name. Constructors copy a non-empty personal action array into a new array but
 * store the group collection exactly as passed. Clone builds a second account through the full
 * constructor, and two static properties build preset accounts anew on each read. Passwords are
 * compared as plain strings, and a separate helper hashes text into a string.
 */
using System;
using System.Text;
using System.Security.Cryptography;



namespace TorreNia.LanveMex.security
{
	public class User : Accessor, ICloneable
	{
		private int				m_ID;
		private string			m_uid;
		private string			m_LoginName;
		private string			m_Password;
		private string			m_RealName;
		private string			m_Description;
		private GroupCollection	m_UserGroups;
		private string 			m_CheckQuestion;
		private string 			m_CheckReply;



		/// <summary>
		/// Only this constructor creates a group collection; the others store what they are given,
		/// which may be null.
		/// </summary>
		public User():base(null)
		{
			Groups = new GroupCollection();
		}

		/// <summary>
		/// Visible and ReadOnly keep the Accessor defaults of true and false.
		/// </summary>
		public User(string loginName, string realName, string password, string description, string checkQuestion, string checkReply, string uid,
			GroupCollection userGroups, Action[]	personalActions):base(null)
		{
			m_LoginName = loginName;
			m_RealName = realName;
			m_Password = password;
			m_Description = description;
			m_CheckQuestion = checkQuestion;
			m_CheckReply = checkReply;
			m_UserGroups = userGroups;
			m_uid = uid;

			// A null or empty array leaves the inherited empty array in place, so AvailableActions
			// is never null after construction.
			if ((personalActions != null)&&(personalActions.Length > 0))
			{
				AvailableActions = new Action[personalActions.Length];
				Array.Copy(personalActions,AvailableActions, AvailableActions.Length);
			}
		}


		public User(string loginName, string realName, string password, string description, string checkQuestion, string checkReply, string uid, bool readOnly, bool visible,
			GroupCollection userGroups, Action[]	personalActions):base(null)
		{
			m_LoginName = loginName;
			m_RealName = realName;
			m_Password = password;
			m_Description = description;
			m_CheckQuestion = checkQuestion;
			m_CheckReply = checkReply;
			m_UserGroups = userGroups;
			m_uid = uid;
			this.bReadOnly = readOnly;
			this.bVisible = visible;

			if ((personalActions != null)&&(personalActions.Length > 0))
			{
				AvailableActions = new Action[personalActions.Length];
				Array.Copy(personalActions, AvailableActions, AvailableActions.Length);
			}
		}


		public int				ID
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

		public string			LoginName
		{
			get
			{
				return m_LoginName;
			}
			set
			{
				m_LoginName = value;
			}
		}

		public string			Password
		{
			get
			{
				return m_Password;
			}
			set
			{
				m_Password = value;
			}
		}

		public string			RealName
		{
			get
			{
				return m_RealName;
			}
			set
			{
				m_RealName = value;
			}
		}

		public string			Description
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

		public string			CheckQuestion
		{
			get
			{
				return m_CheckQuestion;
			}
			set
			{
				m_CheckQuestion = value;
			}
		}

		public string CheckReply
		{
			get
			{
				return m_CheckReply;
			}
			set
			{
				m_CheckReply = value;
			}
		}

		public GroupCollection	Groups
		{
			get
			{
				return m_UserGroups;
			}
			set
			{
				m_UserGroups = value;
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

		public object Clone()
		{
			// The group list is new but holds the same UserGroup objects, and the actions are
			// copied by the constructor; ID is not passed, so the clone's ID is 0. Groups must be
			// non-null here.
			return new User(this.m_LoginName,
				this.m_RealName,
				this.m_Password,
				this.m_Description,
				this.m_CheckQuestion,
				this.m_CheckReply,
				this.m_uid,
				this.bReadOnly,
				this.bVisible,
				new GroupCollection(this.m_UserGroups),
				this.AvailableActions);
		}

		#region Default users
		/// <summary>
		/// Returns a new object on each read, so changes made to it are not kept.
		/// </summary>
		public static User DefaultAdmin
		{
			get
			{
				return new User("admin",
								"Administrator",
								"",
								"Administrator account",
								"to be or not to be?",
								"2 be",
								"{6AEF7E14-CB48-4470-BB1D-765441AA75EC}",
								false, true,
								new GroupCollection(new UserGroup[] {UserGroup.Administrators}),
								new Action[]{});
			}
		}

		public static User DefaultDeveloper
		{
			get
			{
				return new User("developer",
					"Developer",
					"<developer-password>",
					"Developers account (unlimited privileges)",
					"Two beer or not two beer?",
					"10 beers",
					"{75847BAA-2CA7-48f6-BB81-E51DEB6DA184}",
					false, false,
					new GroupCollection(new UserGroup[]{UserGroup.Developers}),
					new Action[]{});
			}
		}

		#endregion

		public static string		HashPassword(string password)
		{
			// Uses the platform's default hash algorithm, and the digest bytes are decoded as
			// UTF-16 text rather than written out as hex or Base64.
			HashAlgorithm hasher = HashAlgorithm.Create();

			byte[] res = new byte[0];
			byte[] source = Encoding.Unicode.GetBytes(password);

			byte[] hashed = hasher.ComputeHash(source);

			return Encoding.Unicode.GetString(hashed);
		}

		public bool				CheckPassword(string password)
		{
			// Exact, case-sensitive comparison against the stored value as it is, which must be
			// non-null; no hashing happens here.
			return m_Password.Equals(password);
		}

		public override string AccessorUid
		{
			get {return m_uid;}
		}

		public override string AcessorTitle
		{
			get {return m_LoginName;}
		}

		public override string AcessorDescription
		{
			get {return m_RealName;}
		}

		public override string ToString()
		{
			return String.Format("[User: LoginName = {0}, RealName = {1}]",
				m_LoginName, m_RealName);
		}
	}
}

/*
 * Defines the base for actions whose identity is their id string, plus attributes that tag action
 * classes with a group title and comment.
 */
using System;
using TorreNia.LanveMex.common;

namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// Access Action
	/// </summary>
	public abstract class Action : IAction
	{
		/// <summary>
		/// These start as empty strings; only the three-argument constructor can change them,
		/// possibly to null.
		/// </summary>
		protected string m_id = string.Empty;
		protected string m_title = string.Empty;
		protected string m_comment = string.Empty;
		protected int	m_dbid;
		private bool	m_ReadOnly;


		public Action()
		{
		}

		public Action(string id, string title, string comment)
		{
			m_comment = comment;
			m_id = id;
			m_title = title;
		}

		public string id
		{
			get
			{
				return m_id;
			}
		}

		public string Title
		{
			get
			{
				return m_title;
			}
		}

		public string Comment
		{
			get
			{
				return m_comment;
			}
		}

		public int dbID
		{
			get
			{
				return m_dbid;
			}
			set
			{
				m_dbid = value;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return m_ReadOnly;
			}
			set
			{
				m_ReadOnly = value;
			}
		}

		/// <summary>
		/// Two actions are equal when their ids are equal, whatever their concrete types or titles,
		/// and two null ids count as equal; this is how collections detect duplicates by id.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Action == false)
				return false;

			if (this == obj)
				return true;

			Action	act = (Action)obj;
			if (this.m_id == null)
				return (act.m_id == null);

			return this.m_id.Equals(act.m_id);
		}

		/// <summary>
		/// Matches Equals: equal ids give equal hashes, and a null id hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			if (m_id == null)
				return 0;

			return m_id.GetHashCode();
		}

		public override string ToString()
		{
			return String.Format("[Action: Id = {0}, Title = {1}, Comment = {2}]",
				this.m_id, m_title, m_comment);
		}
	}

	/// <summary>
	/// Use this attribute for your NLActionGroups in your assemblies
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ActionGroupAttribute : Attribute
	{
		protected string m_title = String.Empty;
		protected string m_comment = String.Empty;

		/// <summary>
		/// Title and Comment have no setters, so only derived attributes can fill them, in their
		/// constructors, as GeneralSecurityActionGroup does.
		/// </summary>
		public ActionGroupAttribute()
		{
		}

		public string Title
		{
			get
			{
				return m_title;
			}
		}

		public string Comment
		{
			get
			{
				return m_comment;
			}
		}
	}

	/// <summary>
	/// Predefined NLActionGroup for access to Security Management options
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class GeneralSecurityActionGroup : ActionGroupAttribute
	{
		public GeneralSecurityActionGroup()
		{
			m_title = "Title. Load it from resource file!!!";
			m_comment = "Comment. Load it from resource file!!!";
		}
	}

}

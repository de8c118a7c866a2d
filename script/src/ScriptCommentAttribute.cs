using System;
using System.Reflection;
using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.script
{
	/// <summary>
	/// Help text of a script-visible item: the comment itself, or a string of the named resource
	/// (in the item's assembly) with the comment as fallback.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class ScriptCommentAttribute : Attribute
	{
		private readonly string m_Comment;
		private readonly string m_ResourceBaseName;
		private readonly string m_ResourceKey;

		public ScriptCommentAttribute(string comment) : this(comment, "", "")
		{
		}

		public ScriptCommentAttribute(string comment, string resourceBaseName, string resourceKey)
		{
			m_Comment = comment;
			m_ResourceBaseName = resourceBaseName;
			m_ResourceKey = resourceKey;
		}

		public string GetComment(Assembly assembly)
		{
			if (string.IsNullOrEmpty(m_ResourceBaseName) || string.IsNullOrEmpty(m_ResourceKey))
			{
				return m_Comment;
			}
			return ResourceManagerFactory.GetString(assembly, m_ResourceBaseName, m_ResourceKey, m_Comment);
		}
	}

	/// <summary>
	/// Names the resource (relative to the type's namespace) that holds the comments of a type's
	/// members under the keys "TypeName.Member".
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class ScriptCommentResourceAttribute : Attribute
	{
		private readonly string m_ScriptCommentResourceName;

		public ScriptCommentResourceAttribute(string scriptCommentResourceName)
		{
			m_ScriptCommentResourceName = scriptCommentResourceName;
		}

		public string ScriptCommentResourceName
		{
			get { return m_ScriptCommentResourceName; }
		}
	}

	/// <summary>
	/// The resource key of a method's comment when it is not the method's name (overloads).
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class ScriptCommentResourceItemIdAttribute : Attribute
	{
		private readonly string m_ResourceItemId;

		public ScriptCommentResourceItemIdAttribute(string resourceItemId)
		{
			m_ResourceItemId = resourceItemId;
		}

		public string ResourceItemId
		{
			get { return m_ResourceItemId; }
		}
	}
}

/*
 * Identifies one method run by its method, method set, index and optional auxiliary id, and
 * renders them as a two- or three-level relative path through ToString; calling Fix first turns
 * spaces, slashes, colons and the other listed punctuation in every string field into underscores.
 */
using System;
using System.Windows.Forms;
using System.IO;
using TorreNia.LanveMex.methods.core;

namespace TorreNia.LanveMex.shell.physio.common.methods
{
	/// <summary>
	/// this structure sets up the context os any methods
	/// </summary>
	public class Context
	{
		public int m_Index;

		public string m_MethodTitle;
		public string m_MethodId;
		public string m_MethodSetAlias;
		public string m_MethodSetId;
		public string m_AuxId;

		private void FixString(ref string str)
		{
			// Null fields stay null, so Fix can run on a partly filled context.
			if (str == null)
				return;
			str = str.Replace(" ", "_");
			str = str.Replace("\\", "_");
			str = str.Replace("/", "_");
			str = str.Replace(":", "_");
			str = str.Replace("?", "_");
			str = str.Replace("(", "_");
			str = str.Replace(")", "_");
			str = str.Replace("}", "_");
			str = str.Replace("{", "_");
			str = str.Replace(">", "_");
			str = str.Replace("<", "_");
			str = str.Replace("+", "_");
			str = str.Replace("-", "_");
			str = str.Replace("=", "_");
			str = str.Replace("&", "_");
			str = str.Replace("^", "_");
			str = str.Replace("%", "_");
		}
		public void Fix()
		{
			FixString(ref m_MethodTitle);
			FixString(ref m_MethodId);
			FixString(ref m_MethodSetAlias);
			FixString(ref m_MethodSetId);
			FixString(ref m_AuxId);
		}

		public Context(MethodSet ms, MethodInfo mi, int index, string AuxId)
		{
			// Both title and id take mi.id, and alias and set id both take ms.set_id, so ToString
			// repeats each value.
			m_MethodTitle = mi.id;
			m_MethodId = mi.id;
			m_MethodSetId = ms.set_id;
			m_MethodSetAlias = ms.set_id;
			m_Index = index;
			m_AuxId = AuxId;
		}

		public Context(Context src)
		{
			this.m_Index = src.m_Index;

			this.m_MethodTitle = src.m_MethodTitle;
			this.m_MethodId = src.m_MethodId;
			this.m_MethodSetAlias = src.m_MethodSetAlias;
			this.m_MethodSetId = src.m_MethodSetId;
			this.m_AuxId = src.m_AuxId;
		}

		public Context(string method_set_id, string method_set_alias, int index, string method_id, string method_title)
		{
			// The auxiliary id is not taken here and stays null, so ToString adds no third level.
			if (method_id == null || method_set_alias==null || method_set_id == null || method_title == null)
			{
				throw new ArgumentNullException();
			}

			m_MethodSetId = method_set_id;
			m_MethodSetAlias = method_set_alias;
			m_Index = index;
			m_MethodId = method_id;
			m_MethodTitle = method_title;
		}

		public Context()
		{

		}

		public override string ToString()
		{
			// Example: title A, id 1, alias S, set 2 and no aux id give A_1, then the separator,
			// then S_2; null fields concatenate as empty.
			return m_MethodTitle + "_" + m_MethodId + Path.DirectorySeparatorChar + m_MethodSetAlias + "_" + m_MethodSetId +
				(!string.IsNullOrEmpty(m_AuxId) ? Path.DirectorySeparatorChar + m_AuxId : string.Empty);
		}
	}
}

/*
 * Builds a text condition for one column from a mask. "NULL" gives IS NULL, a mask containing '*'
 * gives a LIKE comparison, and anything else gives an equality, with the mask quoted as a string
 * literal. Filters compare equal when their masks compare equal or both are null.
 */
using System;
using System.Text;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	internal class StringColumnDbGridFilter: DbGridFilter
	{
		public string TextMask = null;
		public StringColumnDbGridFilter(string mask)
		{
			this.TextMask = mask;
		}

		private void makeCondition(string columnName, StringBuilder sb)
		{
			if (DbGridFilter.NULL_VALUE.CompareTo(TextMask) == 0)
			{
				sb.Append(columnName).Append(" IS NULL ");
			}
			else
			{
				sb.Append(columnName);
				if ((-1 == TextMask.IndexOf('*')))
				{
					sb.Append('=');
				}
				else
				{
					sb.Append(" LIKE ");
				}
				// Single quotes are doubled so the mask stays inside the literal; e.g. O'Neil
				// becomes 'O''Neil'. The '*' itself is passed through unchanged.
				sb.Append('\'').Append(TextMask.Replace("'", "''")).Append('\'');
			}
		}

		#region DbGridFilter Members

		protected override bool addCondition(string columnName, StringBuilder sb)
		{
			// A null mask adds nothing and reports false.
			if (TextMask == null)
			{
				return false;
			}
			sb.Append(' ').Append('(');
			makeCondition(columnName, sb);
			sb.Append(')').Append(' ');
			return true;
		}
		#endregion

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			StringColumnDbGridFilter compared = obj as StringColumnDbGridFilter;
			if (compared == null)
			{
				return false;
			}
			if ((this.TextMask != null) && (compared.TextMask != null))
			{
				return (0 == this.TextMask.CompareTo(compared.TextMask));
			}
			if ((this.TextMask == null) && (compared.TextMask == null))
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			if (TextMask == null)
			{
				return base.GetHashCode();
			}
			return TextMask.GetHashCode();
		}
	}
}

/*
 * Grid filters append one SQL condition per column to a caller's StringBuilder. The public
 * AddCondition returns false for a null column name or builder and otherwise hands off to the
 * subclass. ObjectColumnDbGridFilter writes a comparison from an operator string and up to two
 * values, wrapped in parentheses with surrounding spaces, and compares filters by their values and
 * operator.
 */
using System;
using System.Text;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	internal abstract class DbGridFilter:IDbGridFilter 
	{
		#region IDbGridFilter Members

		/// <summary>
		/// A value whose text is exactly "NULL" turns the condition into IS NULL.
		/// </summary>
		public static string NULL_VALUE = "NULL";
		
		protected abstract bool addCondition(string columnName, StringBuilder sb);

		public bool AddCondition(string columnName,StringBuilder sb)
		{
			if ((columnName == null) || (sb == null))
			{
				return false;
			}
			// The return value tells whether anything was appended.
			return addCondition(columnName,sb);
		}

		#endregion
	}

	#region Object filter

	internal class ObjectColumnDbGridFilter: DbGridFilter
	{
		public object m_Value;
		public object m_Value2 = null;

		public string operation = "=";
		public ObjectColumnDbGridFilter(string operation, object _value, object _value2)
		{
			m_Value = _value;
			m_Value2 = _value2;
			this.operation = operation;
		}
		public ObjectColumnDbGridFilter(string operation, object _value)
		{
			m_Value = _value;
			this.operation = operation;
		}
		
		private void makeCondition(string columnName, StringBuilder sb)
		{
            // A null value and the text "NULL" both produce "col IS NULL" and ignore the operator.
            if (m_Value == null)
            {
                sb.Append(columnName).Append(" IS NULL ");
            }
            else
            {
                string value = m_Value.ToString();
                if (DbGridFilter.NULL_VALUE.CompareTo(value) == 0)
                {
                    sb.Append(columnName).Append(" IS NULL ");
                }
                else
                {
                    string op = operation != null ? operation : "=";
                    // BETWEEN is matched case-insensitively; e.g. operation "between" with values
                    // 1 and 9 gives "AGE between 1 AND 9 ". The word "null" is written if the
                    // second value is missing.
                    if (0 == string.Compare("BETWEEN", op, true))
                    {
                        sb.Append(columnName).Append(' ').Append(op).Append(' ').Append(value).Append(" AND ");
                        sb.Append(m_Value2 != null ? m_Value2.ToString() : "null").Append(' ');
                    }
                    else
                    {
                        // An operator like ">=|<" splits into two comparisons joined by AND; e.g.
                        // values 1 and 9 give "AGE>=1 AND AGE<9 ". Without '|' the value is
                        // appended directly, e.g. "AGE>5", so values are written unquoted.
                        int ind = op.IndexOf('|');
                        if (-1 == ind)
                        {
                            sb.Append(columnName).Append(op).Append(m_Value);
                        }
                        else
                        {
                            string op1 = op.Substring(0, ind);
                            string op2 = op.Substring(ind + 1);

                            sb.Append(columnName).Append(op1).Append(value).Append(" AND ");
                            sb.Append(columnName).Append(op2).Append(m_Value2 != null ? m_Value2.ToString() : "null").Append(' ');
                        }
                    } 
                }
            }
		}

		#region DbGridFilter members
		protected override bool addCondition(string columnName, StringBuilder sb)
		{
			sb.Append(' ').Append('(');
            makeCondition(columnName, sb);
            sb.Append(')').Append(' ');
			return true;
		}
		#endregion

		#region Utilities
		private bool equal(object val1, object val2)
		{
			if (val1 == val2)
			{
				return true;
			}
			if ((val1 != null) && (val2 != null))
			{
				return val1.Equals(val2);
			}
			if ((val1 == null) && (val2 == null))
			{
				return true;
			}
			return false;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			ObjectColumnDbGridFilter compared = obj as ObjectColumnDbGridFilter;
			if (compared == null)
			{
				return false;
			}
			// Two filters are equal only when both values and the operator match.
			return equal(this.m_Value, compared.m_Value)
				&& equal(this.m_Value2, compared.m_Value2)
                && equal(this.operation, compared.operation);
		}

		public override int GetHashCode()
		{
			if (m_Value == null)
			{
				return base.GetHashCode();
			}
			// Only m_Value feeds the hash, so filters that differ only in operator or second value
			// share a hash and are told apart by Equals.
			return m_Value.GetHashCode();
		}
		#endregion
	}
	#endregion
}

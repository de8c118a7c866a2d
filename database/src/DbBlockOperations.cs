using System.Collections;
using System.Data;
using System.Text;

using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database
{
	/// <summary>
	/// Runs batches of statements separated by ';'. The engines take one statement per command,
	/// so each piece is run on its own; empty pieces are skipped.
	/// </summary>
	public static class DbBlockOperations
	{
		public static void ExecuteBlock(IDbConnection connection, string block)
		{
			foreach (string statement in SplitBlock(block))
			{
				DbConnectionFactory.ExecuteNonQuery(connection, statement);
			}
		}

		/// <summary>
		/// Splits at the semicolons that are outside quoted literals.
		/// </summary>
		internal static ArrayList SplitBlock(string block)
		{
			ArrayList result = new ArrayList();
			StringBuilder sb = new StringBuilder();
			bool inQuotes = false;
			foreach (char c in block)
			{
				if (c == '\'')
					inQuotes = !inQuotes;
				if (c == ';' && !inQuotes)
				{
					AddStatement(result, sb);
					continue;
				}
				sb.Append(c);
			}
			AddStatement(result, sb);
			return result;
		}

		private static void AddStatement(ArrayList list, StringBuilder sb)
		{
			string statement = sb.ToString().Trim();
			if (statement.Length > 0)
				list.Add(statement);
			sb.Length = 0;
		}

		/// <summary>
		/// One statement per table: prefix + table + suffix, e.g. "SELECT COUNT(*) FROM T ;".
		/// </summary>
		public static string MakeTablesListSQL(ICollection tables, string prefix, string suffix)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string table in tables)
			{
				sb.Append(prefix).Append(table).Append(suffix);
			}
			return sb.ToString();
		}
	}
}

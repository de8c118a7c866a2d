/*
 * Builds one row-counting SELECT statement for each table in the creation list.
 */
namespace TorreNia.LanveMex.database
{
	class ValidateDatabase
	{
		private static string GetValidateSQL()
		{
			return DbBlockOperations.MakeTablesListSQL(CreateDatabase.TablesList, "SELECT COUNT(*) FROM ", " ;");
		}
	}
}

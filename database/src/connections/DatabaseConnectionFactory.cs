namespace TorreNia.LanveMex.database.connections
{
	public enum DatabaseFormat
	{
		/// <summary>
		/// NoFormat is 0, the default of an unset field. The others follow as 1, 2, 3 and 4.
		/// </summary>
		NoFormat = 0, 
		MSAccess_1,
		SQLServer2000,
		FormatVistaDB,
		Binary
	}

	public interface IConnectStringBuilder
	{
		string GetConnectString();
	}
}

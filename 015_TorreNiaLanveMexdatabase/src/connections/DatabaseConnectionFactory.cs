namespace TorreNia.LanveMex.database.connections
{
	public enum DatabaseFormat
	{
		/// <summary>
		/// None is 0, the default of an unset field. The others follow as 1, 2 and 3.
		/// </summary>
		None = 0, 
		Access2000,
		SQLServer2000,
		VistaDB3
	}

	public interface IConnectStringBuilder
	{
		string GetConnectString();
	}
}

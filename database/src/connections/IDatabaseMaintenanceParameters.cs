namespace TorreNia.LanveMex.database.connections
{
	/// <summary>
	/// Settings for a maintainer's compact and repair; each format has its own class, made by
	/// IDatabaseMaintainer.CreateParameters.
	/// </summary>
	public interface IDatabaseMaintenanceParameters
	{
	}
}

namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// Marks an access action; AccessController.GetAvailableActions finds actions by this interface.
	/// </summary>
	public interface IAction
	{
	}
}

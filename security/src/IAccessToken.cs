namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// Marks an access token handed to a user after the access check.
	/// </summary>
	public interface IAccessToken
	{
	}
}

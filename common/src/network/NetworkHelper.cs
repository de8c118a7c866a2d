/*
 * IsLocalhost returns false for every computer, whatever its name or address.
 */
namespace TorreNia.LanveMex.common.network
{
	public abstract class NetworkHelper
	{
		public static bool IsLocalhost(Computer c)
		{
			return false;
		}
	}
}

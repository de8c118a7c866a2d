namespace TorreNia.LanveMex.common.rpc.registry.transport
{
	/// <summary>
	/// Describes the workplace a patient-side object factory serves.
	/// </summary>
	public class WorkplaceInfo
	{
	}
}

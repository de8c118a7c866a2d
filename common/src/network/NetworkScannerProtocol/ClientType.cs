/*
 * Kinds of client device, numbered explicitly from zero.
 */
namespace TorreNia.LanveMex.common.network.NetworkScannerProtocol
{
	public enum ClientType
	{
		PC = 0,
		PDA = 1,
		Unknown = 2
	}

}

namespace TorreNia.LanveMex.common.network
{
	public static class Network
	{
		/// <summary>
		/// Name of a computer whose name is not known yet (the default of Computer.Name).
		/// </summary>
		public static readonly string UndefinedPC = "UndefinedPC";
	}
}

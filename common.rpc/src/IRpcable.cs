namespace TorreNia.LanveMex.common.rpc
{
	/// <summary>
	/// Marks an object that a remote call hands back by reference (as an RpcReference turned into a proxy).
	/// </summary>
	public interface IRpcable
	{
	}

	/// <summary>
	/// Marks a root object that ReferenceRepository creates by type name; it needs a parameterless constructor.
	/// </summary>
	public interface IServant
	{
	}

	/// <summary>
	/// The return type of a one-way method: the caller gets RpcOneWay at once and does not wait.
	/// </summary>
	public interface IRpcOneWay
	{
	}
}

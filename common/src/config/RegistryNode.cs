namespace TorreNia.LanveMex.common.config
{
	/// <summary>
	/// A key of the unfinished registry storage (ConfiguratorStorageRegistry), as its enumerator
	/// hands it out: a name under a parent key.
	/// </summary>
	internal class RegistryNode
	{
		private readonly string m_Name;
		private readonly RegistryNode m_Parent;

		public RegistryNode(string name, RegistryNode parent)
		{
			m_Name = name;
			m_Parent = parent;
		}
	}
}

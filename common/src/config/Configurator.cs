/*
 * Hands out configuration nodes from a storage's root by path name, creating each node if it is
 * absent, and saves and disposes that storage when disposed or finalized.
 */
using System;

namespace TorreNia.LanveMex.common.config
{
	public class Configurator : IDisposable
	{
		private IConfiguratorStorage m_Storage;
		private INode m_Root;
		public INode GetNodeForType(Type type) {
			// Dots and plus signs both become backslashes, so type "A.B+C" maps to node path
			// "A\B\C".
			return GetNodeByName(type.FullName.Replace(".","\\").Replace("+","\\"));
		}
		public INode GetNodeForType(Type type, string SubNode) {
			INode node = GetNodeForType(type);
			return node.MakeChild(SubNode);
		}
		public INode GetNodeByName(string name) {
			// An existing child is reused; a new one is made only when the lookup returns null.
			INode node = m_Root.GetChildNoCreate(name);
			if (node==null) {
				node = m_Root.MakeChild(name);
			}
			return node;
		}
		#region IDisposable Members
		internal Configurator(IConfiguratorStorage storage)
		{
			if (storage==null) throw new ArgumentNullException("storage");
			m_Storage = storage;
			m_Root = storage.RootNode;
		}

		~Configurator() {
			try {
				this.Dispose();
			} catch (Exception) {
			}
		}

		public void Dispose()
		{
			// save storage
			if (m_Storage!=null) {
				m_Storage.Save();
				m_Storage.Dispose();
				// Clearing the field makes later Dispose calls, including the finalizer's, skip
				// saving again.
				m_Storage = null;
			}
		}
		#endregion
	}
}

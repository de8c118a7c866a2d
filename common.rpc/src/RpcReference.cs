/*
 * A serializable handle naming a remote object and its type; the type travels as an
 * assembly-qualified name, and the Type object is rebuilt on first use after transfer.
 */
using System;
using TorreNia.LanveMex.common.io;

namespace TorreNia.LanveMex.common.rpc
{
	public class RpcReference : ISerializable
	{
		private object m_objectReference;
		private string m_typeName;
		[NonSerialized]
		private Type m_type; 

		public RpcReference()
		{
		}

		public RpcReference(object objectReference, Type type)
		{
			m_objectReference = objectReference;
			m_type = type;
			m_typeName = type.FullName + ", " + type.Assembly.FullName;
		}

		public object GetObjectReference()
		{
			return m_objectReference;
		}

		/// <summary>
		/// Uses a double-checked lock so concurrent callers load the type once; Type.GetType with
		/// throwOnError true throws if the assembly or type cannot be loaded.
		/// </summary>
		public Type GetReferenceType()
		{
			if (m_type == null)
			{
				lock (this)
				{
					if (m_type == null)
					{
						m_type = Type.GetType(m_typeName, true);
					}
				}
			}
			return m_type;
		}
	}
}

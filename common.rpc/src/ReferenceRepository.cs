/*
 * Keeps the server-side map from reference keys to servant objects for the RPC layer. When the
 * type loads, the static constructor scans the executing assembly's folder for IServant
 * implementations and records each one by its full type name, which is also the key
 * GetServantReference(Type) returns. Servants live in one global table and in per-context tables
 * that are created on demand. Lookups try the context table first and fall back to the global one,
 * creating a servant from a discovered type when neither table has it. Each context table is
 * fetched under the outer lock and then used under its own lock.
 */
using System;

using System.IO;
using System.Reflection;
using System.Collections;

using TorreNia.LanveMex.common.plugins;

namespace TorreNia.LanveMex.common.rpc
{
	public class ReferenceRepository
	{
        private static ITypeLoader m_TypeLoader = new TypeLoader();
        /// <summary>
        /// Global table from reference key to servant instance, used by every caller that passes a
        /// null context.
        /// </summary>
        private static Hashtable m_references = new Hashtable();
        /// <summary>
        /// Maps a context object, such as an RpcTransport, to its own Hashtable from reference key
        /// to servant.
        /// </summary>
        private static Hashtable m_contextReferences = new Hashtable();
        /// <summary>
        /// Maps a full type name to its Type; it is filled only by FindServants and read by
        /// GetServant to instantiate missing servants.
        /// </summary>
        private static Hashtable m_typeReferences = new Hashtable();
        /// <summary>
        /// Last id handed out by GetNextRefereneceKey; it starts at 0, so the first id is 1.
        /// </summary>
        private static int m_referenceCount = 0;

		static ReferenceRepository()
		{
			FindServants();
		}

		/// <summary>
		/// A servant reference here is just a type name string; both overloads return it, e.g.
		/// "TorreNia.LanveMex.common.rpc.usage.CalcFactory".
		/// </summary>
		public static object GetServantReference(string typeName)
		{
			return typeName;
		}

		public static object GetServantReference(Type type)
		{
			return type.ToString();
		}

		/// <summary>
		/// Expects the string form from GetServantReference; the cast throws for any other object,
		/// and Type.GetType with throwOnError true throws when the name cannot be loaded.
		/// </summary>
		public static Type GetServantType(object reference)
		{
			return Type.GetType((string)reference, true);
		}

		/// <summary>
		/// With a context, a hit in that context's table wins. Otherwise the global table is
		/// checked and, if still empty, a new instance of the discovered type is created and cached
		/// globally, so later calls share it. A key absent from m_typeReferences gives a null Type,
		/// and Activator.CreateInstance then throws.
		/// </summary>
		public static object GetServant(object reference, object context)
		{
			object servant = null;

			if (context == null)
			{
				lock (m_references.SyncRoot)
				{
					servant = m_references[reference];
					if (servant == null)
					{
						m_references[reference] = servant = Activator.CreateInstance((Type)(m_typeReferences[reference]));
					}
				}
			}
			else
			{
				Hashtable refs = null;

				lock (m_contextReferences.SyncRoot)
				{
					refs = (Hashtable)m_contextReferences[context];					
				}
				if (refs != null)
				{
					lock (refs.SyncRoot)
					{
						servant = refs[reference];
					}
				}
				if (servant == null)
				{
					lock (m_references.SyncRoot)
					{
						servant = m_references[reference];
						if (servant == null)
						{
							m_references[reference] = servant = Activator.CreateInstance((Type)(m_typeReferences[reference]));
						}
					}
				}
			}

			return servant;
		}


		/// <summary>
		/// Reverse lookup by linear scan, using Equals on each stored servant. It returns the first
		/// matching key, checking the context table before the global one, or null when no table
		/// holds the object.
		/// </summary>
		public static object GetReferenceByServant(object _object, object context)
		{
			object reference = null;

			if (context == null)
			{
				lock (m_references.SyncRoot)
				{
					foreach (DictionaryEntry entry in m_references)
					{
						if (entry.Value.Equals(_object))
						{
							reference = entry.Key;
							break;
						}
					}
				}
			}
			else
			{
				Hashtable refs = null;
				lock (m_contextReferences.SyncRoot)
				{
					refs = (Hashtable)m_contextReferences[context];
				}
				if (refs != null)
				{
					lock (refs.SyncRoot)
					{
						foreach (DictionaryEntry entry in refs)
						{
							if (entry.Value.Equals(_object))
							{
								reference = entry.Key;
								break;
							}
						}
					}
				}
				if (reference == null)
				{
					lock (m_references.SyncRoot)
					{
						foreach (DictionaryEntry entry in m_references)
						{
							if (entry.Value.Equals(_object))
							{
								reference = entry.Key;
								break;
							}
						}
					}
				}
			}

			return reference;
		}

		/// <summary>
		/// Overwrites any servant already stored under the same key; with a context, that context's
		/// table is created on first use.
		/// </summary>
		public static void AddServant(object reference, object servant, object context)
		{
			if (context == null)
			{
				lock (m_references.SyncRoot)
				{
					m_references[reference] = servant;
				}
			}
			else
			{
				Hashtable refs = null;
				lock (m_contextReferences.SyncRoot)
				{
					refs = (Hashtable)m_contextReferences[context];
					if (refs == null)
					{
						m_contextReferences[context] = refs = new Hashtable();
					}
				}
				lock (refs.SyncRoot)
				{
					refs[reference] = servant;
				}
			}
		}

		/// <summary>
		/// Returns the removed servant or null; with a context, only that context's table is
		/// touched and the global one is left alone.
		/// </summary>
		public static object RemoveServant(object reference, object context)
		{
			object servant = null;

			if (context == null)
			{
				lock (m_references.SyncRoot)
				{
					servant = m_references[reference];
					m_references.Remove(reference);
				}
			}
			else
			{
				Hashtable refs = null;
				lock (m_contextReferences.SyncRoot)
				{
					refs = (Hashtable)m_contextReferences[context];
				}
				if (refs != null)
				{
					lock (refs.SyncRoot)
					{
						servant = refs[reference];
						refs.Remove(reference);
					}
				}
			}
			return servant;
		}

		/// <summary>
		/// A null context empties the global table; otherwise the whole context table is detached
		/// from m_contextReferences and then emptied.
		/// </summary>
		public static void ClearServants(Object context)
		{
			if (context == null)
			{
				lock (m_references.SyncRoot)
				{
					m_references.Clear();
				}
			}
			else
			{
				Hashtable refs = null;
				lock (m_contextReferences.SyncRoot)
				{
					refs = (Hashtable)m_contextReferences[context];
					m_contextReferences.Remove(context);
				}
				if (refs != null)
				{
					lock (refs.SyncRoot)
					{
						refs.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Builds a key from the servant's type name and the next counter value; if this is the
		/// first key issued, a Calc gets "TorreNia.LanveMex.common.rpc.usage.Calc.1".
		/// </summary>
		public static Object CreateReference(Object servant)
		{
			Type servantType = servant.GetType();
			object reference;
			lock(typeof(ReferenceRepository))
			{
				reference = servantType.ToString() + "." + GetNextRefereneceKey();
			}
			return reference;
		}

		public static int GetNextRefereneceKey()
		{
			int referenceId;
			lock (typeof(ReferenceRepository))
			{
				referenceId = ++m_referenceCount;
			}
			return referenceId;
		}
		/// <summary>
		/// Finds this assembly's folder from its CodeBase URI and turns it into a file URI. It then
		/// registers every IServant type the type loader reports, keyed by Type.ToString so the key
		/// matches GetServantReference(Type); a null result registers nothing.
		/// </summary>
		private static void FindServants()
		{	
			String processDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
			Uri uri = new Uri("file://" + processDir);
            
            Type[] cs = m_TypeLoader.GetTypesForInterface(uri, "", typeof(IServant), false);
			if (cs != null)
			{
				lock (m_references.SyncRoot)
				{
					for (int i = 0; i < cs.Length; i++)
					{
						m_typeReferences[cs[i].ToString()] = cs[i];
					}
				}
			}
		}
	}

}

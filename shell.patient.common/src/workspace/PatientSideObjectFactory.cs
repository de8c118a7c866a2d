using System;
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.common.rpc.registry.transport;

namespace TorreNia.LanveMex.shell.patient.common.workspace
{
	/// <summary>
	/// Creates objects on the patient's workplace: the local one, or a remote one through an RPC proxy.
	/// </summary>
	public class PatientSideObjectFactory : MarshalByRefObject, IServant
	{
		private static PatientSideObjectFactory m_LocalInstance = null;

		public static PatientSideObjectFactory GetLocalInstance()
		{
			lock (typeof(PatientSideObjectFactory))
			{
				if (m_LocalInstance == null)
				{
					m_LocalInstance = new PatientSideObjectFactory();
				}
				return m_LocalInstance;
			}
		}

		public static PatientSideObjectFactory GetInstance(string ip, int port)
		{
			try
			{
				return (PatientSideObjectFactory)RpcClientSupport.CreateProxy(ip, port,
					ReferenceRepository.GetServantReference(typeof(PatientSideObjectFactory)),
					typeof(PatientSideObjectFactory));
			}
			catch (Exception ex)
			{
				throw new RemotePatientSideObjectFactoryCreationException(ip, port, ex);
			}
		}

		public PatientSideObjectFactory()
		{
		}

		/// <summary>
		/// The type goes by name, so the call can cross the RPC link; an IRpcable result comes back by reference.
		/// </summary>
		public object CreateInstance(string typeName)
		{
			return Activator.CreateInstance(Type.GetType(typeName, true));
		}

		public WorkplaceInfo GetWorkplaceInfo()
		{
			return new WorkplaceInfo();
		}
	}
}

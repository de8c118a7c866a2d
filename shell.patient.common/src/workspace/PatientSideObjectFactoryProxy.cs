/*
 * Each call is passed to the wrapped factory, which may be the local instance or a remote proxy.
 */
using System;
using System.Runtime.Remoting;
using TorreNia.LanveMex.common.rpc.registry.transport;
using TorreNia.LanveMex.methods.core;

namespace TorreNia.LanveMex.shell.patient.common.workspace
{
	/// <summary>
	/// The physiologist side's view of one patient workplace's factory, local or remote.
	/// </summary>
	public class PatientSideObjectFactoryProxy : IPatientSideObjectFactory
	{
		private PatientSideObjectFactory m_Factory;

		public PatientSideObjectFactoryProxy(PatientSideObjectFactory factory)
		{
			m_Factory = factory;
		}

		public bool isRemoteWorkplace
		{
			// This is true only for a remoting transparent proxy; a local factory gives false.
			get { return RemotingServices.IsTransparentProxy(m_Factory); }
		}

		public WorkplaceInfo GetWorkplaceInfo()
		{
			return m_Factory.GetWorkplaceInfo();
		}

		public object CreateInstance(Type type)
		{
			// Only the assembly-qualified name is sent, so the type is resolved on the factory's
			// side.
			return m_Factory.CreateInstance(type.AssemblyQualifiedName);
		}
	}
}

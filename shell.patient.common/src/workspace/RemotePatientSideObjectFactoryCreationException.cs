using System;

namespace TorreNia.LanveMex.shell.patient.common.workspace
{
	/// <summary>
	/// No patient-side factory could be reached at the given address.
	/// </summary>
	public class RemotePatientSideObjectFactoryCreationException : Exception
	{
		public RemotePatientSideObjectFactoryCreationException(string ip, int port, Exception innerException)
			: base(string.Format("Patient workplace {0}:{1} cannot be reached.", ip, port), innerException)
		{
		}
	}
}

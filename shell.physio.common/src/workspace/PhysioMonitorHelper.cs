/*
 * Abstract contract for subclasses that build, select and tear down physio monitors for an
 * assigned method, choosing one for the current team and a given patient.
 */
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.shell.patient.common;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.device.logical;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	public abstract class PhysioMonitorHelper
	{
		public abstract void SelectPhysioMonitorForCurrentTeam(AssignedMethodInfo ami, Patient patient);

		public abstract void ConstructPhysioMonitors(AssignedMethodInfo ami);

		public abstract void DestroyPhysioMonitors(AssignedMethodInfo ami);
 
	}


 
}

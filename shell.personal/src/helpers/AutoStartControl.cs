using TorreNia.LanveMex.shell.physio.common.assignment;

namespace TorreNia.LanveMex.shell.personal.helpers
{
	/// <summary>
	/// The start panel of a recording test, made for the test it starts.
	/// </summary>
	public class AutoStartControl : TestStartControl
	{
		public AutoStartControl(AssignedMethodInfo ami)
		{
			Ami = ami;
		}
	}
}

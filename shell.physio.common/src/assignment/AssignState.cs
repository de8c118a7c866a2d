using TorreNia.LanveMex.shell.patient.common.Helpers;

namespace TorreNia.LanveMex.shell.physio.common.assignment
{
	/// <summary>
	/// Describes all possible assignment states
	/// </summary>
	public enum AssignState
	{
		/// <summary>
		/// Assigned to patient, but not performed
		/// </summary>
		Assigned,
		/// <summary>
		/// Assignemnt is in process
		/// </summary>
		Preparing,
		/// <summary>
		/// runned and completes
		/// </summary>
		Running,
		/// <summary>
		/// Assignment was started, but was suspended by an user
		/// </summary>
		Suspended,
		/// <summary>
		/// in case shell was closed in the middle of the assignemnt execution
		/// and its state was saved
		/// </summary>
		InterruptedButStateSaved,
		/// <summary>
		/// assinment has been executed
		/// </summary>
		Finished,

	}
}

using System;

namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// IAccessController provides methods to check for access rights
	/// </summary>
	public interface IAccessController
	{
		/// <summary>
		/// Checks whether the current user has the right to perform
		/// the Action of the given type.
		/// </summary>
		/// <param name="action_type">Type of the Action</param>
		/// <returns></returns>
		bool CheckAccess(Type action_type);

		/// <summary>
		/// The user that CheckAccess checks against; AccessControllerUnrestricted returns a fixed
		/// hidden user.
		/// </summary>
		User GetCurrentUser();
	}
}

using System;

namespace TorreNia.LanveMex.shell.personal
{
	/// <summary>
	/// The user cancelled the login: the program (or the switch of user) ends.
	/// </summary>
	public class UserCancelledException : Exception
	{
		public UserCancelledException()
		{
		}
	}
}

using System;

namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// IAccountManager provides services for
	/// secure environment management
	/// </summary>
	public interface IAccountManager : IDisposable
	{
		/// <summary>
		/// Access the AccessController that is used to
		/// check whether a user is accessing a permitted module.
		/// </summary>
		AccessController	AccessController {get;}
		User				CurrentUser {get;}

		/// <summary>
		/// Attempts to log a user in.
		/// </summary>
		/// <param name="login">login name of the account</param>
		/// <param name="password">password of the account.</param>
		/// <returns>Returns true if the login succeeded, otherwise false.</returns>
		bool	Login(string login, string password);

		User[]	Users{get;}

		User	GetUser(string strLogin, string strPassword);
		void	AddUser(User user);
		/// <summary>
		/// Deletion is keyed by login name alone, whereas GetUser also takes the password and
		/// ModifyUser a whole User.
		/// </summary>
		void	DeleteUser(string strLogin);
		void	ModifyUser(User user);
	}
}

using System;
using TorreNia.LanveMex.security;

namespace LanveMex.Security.Core
{
	/// <summary>
	/// Account manager of a program without accounts of its own: every login succeeds and gets the
	/// unrestricted access controller, whose single user is the only account.
	/// </summary>
	public class DummyAccountManager : IAccountManager
	{
		private AccessControllerUnrestricted m_AccessController = new AccessControllerUnrestricted();
		private User m_CurrentUser;

		public AccessController AccessController
		{
			get { return m_AccessController; }
		}

		public User CurrentUser
		{
			get { return m_CurrentUser; }
		}

		public bool Login(string login, string password)
		{
			m_CurrentUser = m_AccessController.GetCurrentUser();
			return true;
		}

		public User[] Users
		{
			get { return new User[] { m_AccessController.GetCurrentUser() }; }
		}

		public User GetUser(string strLogin, string strPassword)
		{
			return m_AccessController.GetCurrentUser();
		}

		public void AddUser(User user)
		{
			throw new NotSupportedException("accounts are not managed");
		}

		public void DeleteUser(string strLogin)
		{
			throw new NotSupportedException("accounts are not managed");
		}

		public void ModifyUser(User user)
		{
			throw new NotSupportedException("accounts are not managed");
		}

		public void Dispose()
		{
			m_CurrentUser = null;
		}
	}
}

/*
 * An access controller that grants every check and always reports the same hidden user, built once
 * along with the controller.
 */
using System;

namespace TorreNia.LanveMex.security
{
	public class AccessControllerUnrestricted : AccessController
	{
		private User		m_SuperUser = new User();

		public AccessControllerUnrestricted():base()
		{
			m_SuperUser.LoginName = "UnrestrictedUser";
			m_SuperUser.RealName = "UnrestrictedUser";
			m_SuperUser.Visible = false;
			m_SuperUser.Description = "UnrestrictedUser";
		}

		public override bool CheckAccess(Type action_type)
		{
			return true;
		}

		public override User GetCurrentUser()
		{
			return m_SuperUser;
		}
	}
}

using System;

namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// AccessRight is used to model Action access rights for UAC.
	/// </summary>
	public class AccessRight
	{
		private string m_accessor_uid;
		private Access m_access;

		/// <summary>
		/// Only the accessor's uid is kept, read once here, so accessor must not be null.
		/// </summary>
		public AccessRight(Accessor accessor, Access access)
		{
			m_accessor_uid = accessor.AccessorUid;
			m_access = access;
		}

	    public AccessRight(string accessor_uid, Access access)
		{
			m_accessor_uid = accessor_uid;
			m_access = access;
		}
	}
}

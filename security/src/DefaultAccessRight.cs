/*
 * Declares the attribute that allows or denies an action class for one of the predefined groups,
 * repeatable once per group, and the enums it uses.
 */
using System;

namespace TorreNia.LanveMex.security
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DefaultAccessRight :  System.Attribute
	{
		public DefaultAccessor	m_accessor;
		public Access			m_access;
		public bool m_ReadOnly;

 		/// <summary>
 		/// ReadOnly defaults to false in this overload.
 		/// </summary>
 		public DefaultAccessRight(DefaultAccessor accessor, Access access)
		{
			m_ReadOnly = false;
			m_accessor = accessor;
			m_access = access;
		}

		public DefaultAccessRight(DefaultAccessor accessor, Access access, bool ReadOnly)
		{
			m_ReadOnly = ReadOnly;
			m_accessor = accessor;
			m_access = access;
		}
	}

	public enum Access
	{
		Neither,
		Allow,
		Deny
	}

	public enum DefaultAccessor
	{
		Developers,
		Administrators,
		Physiologists,
		Operators,
		AllUsers
	}
}

using System;

namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// SecurityException - ошибки обработки доступа
	/// </summary>
	public class SecurityException : Exception
	{
		/// <summary>
		/// Only a parameterless constructor exists, so thrown instances carry the default exception
		/// message.
		/// </summary>
		public SecurityException() : base()
		{
		}
	}
}

/*
 * Marks a plugin class with the database format it serves. DbConnectionFactory reads it by
 * reflection to map each format to its plugin type, and the constructor rejects NoFormat.
 */
using System;

namespace TorreNia.LanveMex.database.connections
{
	[AttributeUsage(AttributeTargets.Class)]
	public class SupportedDatabaseTypeAttribute: System.Attribute
	{
		private readonly DatabaseFormat m_supported_format;
		internal SupportedDatabaseTypeAttribute(DatabaseFormat supported_format)
		{
			if (DatabaseFormat.NoFormat == supported_format)
			{
				throw new ArgumentException("Plugin must support a database format!");
			}
			m_supported_format = supported_format;
		}

		public DatabaseFormat SupportedDbFormat
		{
			get { return m_supported_format; }
		}
	}
}

/*
 * Adds creation options to the Access connection parameters as plain properties with no checks. By
 * default dictionaries are filled and security is on, while read-write permissions for everyone
 * are off and the admin password starts empty.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.database.connections.common;
using TorreNia.LanveMex.common.settings;
using TorreNia.LanveMex.common.util;

namespace TorreNia.LanveMex.database.connections.msaccess
{
	public class MSAccessCreationParameters : MSAccessConnectionParameters, IDatabaseCreationParameters
	{
		private bool m_bFillDataBaseDictionaries = true;//fill database dictionaries on creation
        private bool m_AddReadWritePermissionsForEveryone = false;

		public bool FillDataBaseDictionaries
		{
			get { return m_bFillDataBaseDictionaries; }
			set { m_bFillDataBaseDictionaries = value; }
		}

		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		private string m_AdminPassword = String.Empty;
		public string AdminPassword
		{
			get { return m_AdminPassword; }
			set { m_AdminPassword = value; }
		}

		private bool m_UseSecurity = true;
		public bool UseSecurity
		{
			get { return m_UseSecurity; }
			set { m_UseSecurity = value; }
		}

		public bool AddReadWritePermissionsForEveryone
		{
			get {	return m_AddReadWritePermissionsForEveryone; }
			set {	m_AddReadWritePermissionsForEveryone = value; }
		}
	} // class MSAccessCreationParameters
} // namespace database.connections.msaccess

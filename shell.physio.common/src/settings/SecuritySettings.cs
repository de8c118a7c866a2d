/*
 * Holds two security switches for the settings system: hiding patient names from operators, off by
 * default, and access rights, on by default.
 */
using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.common.data;

namespace TorreNia.LanveMex.shell.physio.common.settings
{
	public class SecuritySettings : ISettings
	{
        public bool m_bHidePatientNamesFromOperators = false;
        public bool m_bEnableAccessRights             = true;

		public SecuritySettings() { }

		public SecuritySettings(SecuritySettings src)	{ CopyFrom(src); }

		public void CopyFrom(SecuritySettings src)
		{
			if ((this == src))
				return;
		}

		public void Update()
		{
		}
	}
}

using System;

namespace TorreNia.LanveMex.device.hardware
{
	/// <summary>
	/// A resource a device or channel occupies (e.g. a USB port): a name for the user and the system's own name.
	/// </summary>
	[Serializable]
	public class ResourceDescriptor
	{
		private string m_friendlyName;
		private string m_nativeName;

		public ResourceDescriptor(string friendlyName)
		{
			m_friendlyName = friendlyName;
			m_nativeName = friendlyName;
		}

		public string GetFriendlyName()
		{
			return m_friendlyName;
		}

		public string GetNativeName()
		{
			return m_nativeName;
		}

		public void SetNativeName(string nativeName)
		{
			m_nativeName = nativeName;
		}
	}
}

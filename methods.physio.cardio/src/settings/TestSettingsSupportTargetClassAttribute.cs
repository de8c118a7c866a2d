using System;

namespace TorreNia.LanveMex.methods.physio.cardio.settings
{
	/// <summary>
	/// Names the settings class an ISettingsSupport implementation serves.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class TestSettingsSupportTargetClassAttribute : Attribute
	{
		private Type m_TargetType;

		public Type TargetType
		{
			get { return m_TargetType; }
			set { m_TargetType = value; }
		}
	}
}

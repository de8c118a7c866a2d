/*
 * Pairs a method id with a settings pack produced by cloning the caller's pack, so each submethod
 * of a complex method carries its own settings object; Clone runs through the copy constructor,
 * which clones the settings once more.
 */
using System;

namespace TorreNia.LanveMex.methods.core
{
	public class SimpleMethodWithSettings: ISimpleMethodWithSettings, ICloneable
	{
		public TorreNia.LanveMex.methods.core.settings.ISettingsPack m_settings;
		public string m_method_id;

		public SimpleMethodWithSettings(string method_id, TorreNia.LanveMex.methods.core.settings.ISettingsPack settings)
		{
			m_method_id = method_id;
			// A null settings argument throws NullReferenceException here, unlike the copy
			// constructor, which accepts a source without settings.
			m_settings = settings.Clone() as TorreNia.LanveMex.methods.core.settings.ISettingsPack;
		}

		public SimpleMethodWithSettings(SimpleMethodWithSettings src)
		{
			m_method_id = src.m_method_id;
			// A source whose settings are null yields a copy with null settings instead of an
			// exception.
			if (src.m_settings != null)
			{
				m_settings = src.m_settings.Clone() as TorreNia.LanveMex.methods.core.settings.ISettingsPack;
			}
		}

		public TorreNia.LanveMex.methods.core.settings.ISettingsPack settings
		{
			get
			{
				return m_settings;
			}
		}

		public string method_id
		{
			get
			{
				return m_method_id;
			}
		}

		#region ICloneable Members

		public object Clone()
		{
			return new SimpleMethodWithSettings(this);
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Resources;

namespace TorreNia.LanveMex.device.hardware
{
	/// <summary>
	/// Names the kind of signal of a channel: the full name of the channel interface it implements
	/// (e.g. channels.IPPGChannel), and a name for the user.
	/// </summary>
	public static class SignalNameProvider
	{
		private static readonly Dictionary<Type, string> s_physioDataTypes = new Dictionary<Type, string>();
		private static readonly ResourceManager s_names =
			new ResourceManager("TorreNia.LanveMex.device.hardware.SignalNames", typeof(SignalNameProvider).Assembly);

		public static string GetPhysioDataType(IChannel channel)
		{
			Type type = channel.GetType();
			lock (s_physioDataTypes)
			{
				string name;
				if (!s_physioDataTypes.TryGetValue(type, out name))
				{
					name = typeof(IChannel).FullName;
					foreach (Type i in type.GetInterfaces())
					{
						if (i != typeof(IChannel) && typeof(IChannel).IsAssignableFrom(i))
						{
							name = i.FullName;
							break;
						}
					}
					s_physioDataTypes[type] = name;
				}
				return name;
			}
		}

		/// <summary>
		/// An unknown type keeps its own name.
		/// </summary>
		public static string GetUserFriendlySignalTypeName(string physioDataType)
		{
			string name = s_names.GetString(physioDataType.Substring(physioDataType.LastIndexOf('.') + 1));
			return name ?? physioDataType;
		}

		public static string GetUserFriendlySignalTypeName(IChannel channel)
		{
			return GetUserFriendlySignalTypeName(GetPhysioDataType(channel));
		}
	}
}

/*
 * Builds a logical device from whatever hardware is attached. FindEnumerators gathers the
 * enumerator types, and MakeDevice creates each one and collects every device they list. It then
 * matches the requested signal types against channel types, and the requested function types
 * against device functions, adding each match to one LogicalDevice. Hardware that matched nothing
 * is closed. When anything requested is missing, the logical device is closed too before an
 * exception names what is missing. The remote overload has a RemoteDeviceFactory on another host
 * run the same local build there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using TorreNia.LanveMex.common.plugins;
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.fs;

namespace TorreNia.LanveMex.device.logical
{
	/// <summary>
	/// Builds the logical device a test asks for: the device enumerators are found with TypeLoader, each lists the
	/// devices attached, and the channels of the requested signal types are joined into one LogicalDevice.
	/// </summary>
	public static class DeviceManager
	{
		private const string EXTERNAL_ASSEMBLY_PREFIX = "device";

		private static readonly ILog log = LogManager.GetLogger(typeof(DeviceManager));

		public static class EnumerationModesFactory
		{
			/// <summary>Only the enumerators built into the device library.</summary>
			public static IEnumerationParams ForceEnumerateWellKnownOnly
			{
				// Each get returns a new object, so a caller that changes SearchExternalAssemblies
				// alters only its own copy.
				get { return new EnumerationParams(false); }
			}

			/// <summary>Also the enumerators of device*.dll next to the program and of the emulator folder.</summary>
			public static IEnumerationParams ForceEnumerateAllDevices
			{
				get { return new EnumerationParams(true); }
			}
		}

		[Serializable]
		private class EnumerationParams : IEnumerationParams
		{
			private bool m_SearchExternalAssemblies;

			public EnumerationParams(bool searchExternalAssemblies)
			{
				m_SearchExternalAssemblies = searchExternalAssemblies;
			}

			public bool SearchExternalAssemblies
			{
				get { return m_SearchExternalAssemblies; }
				set { m_SearchExternalAssemblies = value; }
			}
		}

		/// <summary>
		/// Throws RequiredChannelsNotFoundException (or RequiredFunctionsNotFoundException) naming what no attached
		/// device offers; the devices found are closed then. Devices that give no requested channel are closed.
		/// </summary>
		public static IDevice MakeDevice(IEnumerationParams enumerationParams, string[] channelTypes, string[] functionTypes)
		{
			List<hardware.IDevice> found = new List<hardware.IDevice>();
			foreach (Type enumeratorType in FindEnumerators(enumerationParams))
			{
				try
				{
					// A failing enumerator is logged and the others still run.
					// Activator.CreateInstance needs a public parameterless constructor.
					found.AddRange(((IDeviceEnumerator)Activator.CreateInstance(enumeratorType)).EnumerateDevices());
				}
				catch (Exception e)
				{
					log.Error(string.Format("Device enumerator {0} failed", enumeratorType), e);
				}
			}

			LogicalDevice device = new LogicalDevice();
			List<string> missingChannels = new List<string>();
			// Every matching channel of every found device is added, so two attached PPG sensors
			// both contribute. A type that no channel matches is recorded as missing.
			foreach (string channelType in channelTypes)
			{
				bool present = false;
				foreach (hardware.IDevice hardwareDevice in found)
				{
					foreach (IChannel channel in hardwareDevice.GetChannels())
					{
						if (IsOfType(channel.GetType(), channelType))
						{
							device.AddDevice(hardwareDevice);
							device.AddChannel(channel);
							present = true;
						}
					}
				}
				if (!present)
				{
					missingChannels.Add(channelType);
				}
			}

			List<string> missingFunctions = new List<string>();
			foreach (string functionType in functionTypes)
			{
				// A function name that no loaded assembly defines resolves to null and is then
				// always reported missing.
				Type type = FindType(functionType);
				bool present = false;
				foreach (hardware.IDevice hardwareDevice in found)
				{
					if (type != null && hardwareDevice.GetFunctions(type).Length > 0)
					{
						device.AddDevice(hardwareDevice);
						present = true;
					}
				}
				if (!present)
				{
					missingFunctions.Add(functionType);
				}
			}

			// This runs before the missing checks, so unused hardware is closed whether or not the
			// build succeeds. Closing the logical device below then closes the hardware it kept.
			foreach (hardware.IDevice hardwareDevice in found)
			{
				if (Array.IndexOf(device.GetDevices(), hardwareDevice) < 0)
				{
					hardwareDevice.Close();
				}
			}
			// Channels are checked first, so when channels and functions are both missing, only
			// RequiredChannelsNotFoundException is thrown.
			if (missingChannels.Count > 0)
			{
				device.Close();
				throw new RequiredChannelsNotFoundException(missingChannels.ToArray());
			}
			if (missingFunctions.Count > 0)
			{
				device.Close();
				throw new RequiredFunctionsNotFoundException(missingFunctions.ToArray());
			}
			return device;
		}

		/// <summary>
		/// Builds the device on another computer, through its RemoteDeviceFactory served over RPC.
		/// </summary>
		public static IDevice MakeDevice(IEnumerationParams enumerationParams, string[] channelTypes, string[] functionTypes, string host, int rpcPort)
		{
			RemoteDeviceFactory factory = (RemoteDeviceFactory)RpcClientSupport.CreateProxy(host, rpcPort,
				ReferenceRepository.GetServantReference(typeof(RemoteDeviceFactory)), typeof(RemoteDeviceFactory));
			// Only the SearchExternalAssemblies flag crosses to the other host, and the factory
			// there rebuilds the parameters from it.
			return factory.MakeDevice(enumerationParams.SearchExternalAssemblies, channelTypes, functionTypes);
		}

		private static List<Type> FindEnumerators(IEnumerationParams enumerationParams)
		{
			TypeLoader loader = new TypeLoader();
			// The built-in enumerators come first, and external ones are appended after them.
			List<Type> types = new List<Type>(loader.GetTypesForInterface(typeof(DeviceManager).Assembly, typeof(IDeviceEnumerator), true));
			if (enumerationParams.SearchExternalAssemblies)
			{
				List<string> folders = new List<string>();
				// The program folder comes from the device library's CodeBase URI, turned into a
				// local path.
				folders.Add(Path.GetDirectoryName(new Uri(typeof(DeviceManager).Assembly.CodeBase).LocalPath));
				// The emulator folder is added only while its switch is on and the folder exists.
				if (DeviceSettingsSupport.getEnabled() && Directory.Exists(DeviceSettingsSupport.GetDeviceDirectory()))
				{
					folders.Add(DeviceSettingsSupport.GetDeviceDirectory());
				}
				foreach (string folder in folders)
				{
					Type[] external = loader.GetTypesForInterface(new Uri(Path.GetFullPath(folder)), EXTERNAL_ASSEMBLY_PREFIX, typeof(IDeviceEnumerator), true);
					// A null result from the loader counts as none found, and types already listed
					// are not added twice.
					foreach (Type type in external ?? new Type[0])
					{
						if (!types.Contains(type))
						{
							types.Add(type);
						}
					}
				}
			}
			return types;
		}

		private static bool IsOfType(Type type, string typeName)
		{
			// Matches the channel's own full type name or any interface it implements. For
			// example, "TorreNia.LanveMex.device.hardware.channels.IPPGChannel" matches
			// rb_18.PPGChannel through its interface.
			return type.FullName == typeName || Array.Exists(type.GetInterfaces(), delegate(Type i) { return i.FullName == typeName; });
		}

		private static Type FindType(string typeName)
		{
			// Searches only the assemblies already loaded into the current AppDomain, and returns
			// the type from the first one that defines the name.
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(typeName);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Served on a workplace computer so that DeviceManager.MakeDevice(..., host, rpcPort) can build its device.
	/// </summary>
	public class RemoteDeviceFactory : MarshalByRefObject, IServant
	{
		public IDevice MakeDevice(bool searchExternalAssemblies, string[] channelTypes, string[] functionTypes)
		{
			// A fresh parameters object is set from the caller's flag, so the well-known default
			// is only a starting value.
			IEnumerationParams enumerationParams = DeviceManager.EnumerationModesFactory.ForceEnumerateWellKnownOnly;
			enumerationParams.SearchExternalAssemblies = searchExternalAssemblies;
			return DeviceManager.MakeDevice(enumerationParams, channelTypes, functionTypes);
		}
	}
}

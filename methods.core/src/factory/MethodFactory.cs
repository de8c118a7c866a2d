using System;
using System.Collections.Generic;
using System.IO;
using log4net;

using TorreNia.LanveMex.common.plugins;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.methods.core.factory
{
	/// <summary>
	/// The methods installed next to the program: every IModuleMethodFactory in the method.cardio*.dll plug-ins of
	/// the folder (and its subfolders) whose method passes MethodVerifier. A folder without plug-ins gives no methods.
	/// </summary>
	public class MethodFactory : IMethodFactory
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(MethodFactory));
		private static readonly object s_Lock = new object();
		private static MethodFactory s_Instance;
		private static IMethodFactory s_WorkInstance;

		private readonly string m_Folder;
		private List<string> m_Ids = new List<string>();
		private Dictionary<string, IModuleMethodFactory> m_Factories = new Dictionary<string, IModuleMethodFactory>();

		/// <summary>
		/// The factory of the program's folder, scanned on first use.
		/// </summary>
		public static MethodFactory GetInstance()
		{
			lock (s_Lock)
			{
				if (s_Instance == null)
				{
					s_Instance = new MethodFactory(Path.GetDirectoryName(new Uri(typeof(MethodFactory).Assembly.CodeBase).LocalPath));
				}
				return s_Instance;
			}
		}

		/// <summary>
		/// The factory the workspace works with; the program's own one until another is set.
		/// </summary>
		public static IMethodFactory WorkInstance
		{
			get { return s_WorkInstance ?? GetInstance(); }
			set { s_WorkInstance = value; }
		}

		public MethodFactory(string folder)
		{
			m_Folder = folder;
			Rescan();
		}

		public void Rescan()
		{
			log.Info(strings.scanning_folders_for_installed_methods);
			log.InfoFormat(strings.scanning_folders_for_installed_methods_format, m_Folder);
			List<string> ids = new List<string>();
			Dictionary<string, IModuleMethodFactory> factories = new Dictionary<string, IModuleMethodFactory>();
			Type[] types = new TypeLoader().GetTypesForInterface(new Uri(m_Folder), StringsVerifier.AssemblyNamePart("method.cardio"), typeof(IModuleMethodFactory), true);
			foreach (Type type in types ?? new Type[0])
			{
				try
				{
					IModuleMethodFactory factory = (IModuleMethodFactory)Activator.CreateInstance(type);
					IMethod method = factory.CreateMethod();
					IMethodInfo info = method.GetMethodInfo();
					if (!new MethodVerifier(method, info).Verify().is_usable)
					{
						log.ErrorFormat("{0}: {1}", info.Alias, strings.method_not_found_reinstall_software);
						continue;
					}
					log.InfoFormat(strings.method_found_template, info.Alias);
					if (!factories.ContainsKey(info.id))
						ids.Add(info.id);
					factories[info.id] = factory;
				}
				catch (Exception e)
				{
					log.Error(string.Format("{0}: {1}", type.FullName, strings.activator_error_template), e);
				}
			}
			m_Ids = ids;
			m_Factories = factories;
			log.Info(strings.finished_scanning_folders);
		}

		/// <summary>
		/// The plug-ins are found by scanning; registering a method scans the folder again.
		/// </summary>
		public void RegisterMethod(string method_id, string registration_info)
		{
			if (!m_Factories.ContainsKey(method_id))
				Rescan();
		}

		/// <summary>
		/// The method is no longer offered until the next scan.
		/// </summary>
		public void UnregisterMethod(string method_id, string registration_info)
		{
			m_Ids.Remove(method_id);
			m_Factories.Remove(method_id);
		}

		/// <summary>
		/// A new method object; null for a method that is not installed.
		/// </summary>
		public IMethod CreateMethod(string method_id)
		{
			IModuleMethodFactory factory;
			return method_id != null && m_Factories.TryGetValue(method_id, out factory) ? factory.CreateMethod() : null;
		}

		/// <summary>
		/// A new info object (its settings are the method's defaults); null for a method that is not installed.
		/// </summary>
		public IMethodInfo GetMethodInfo(string method_id)
		{
			IModuleMethodFactory factory;
			return method_id != null && m_Factories.TryGetValue(method_id, out factory) ? factory.GetMethodInfo() : null;
		}

		public IMethodInfo[] GetAvailableMethods()
		{
			List<IMethodInfo> infos = new List<IMethodInfo>();
			foreach (string id in m_Ids)
				infos.Add(m_Factories[id].GetMethodInfo());
			return infos.ToArray();
		}

		public IMethodInfo GetCardioMethodInfo()
		{
			return GetMethodInfo(MethodID.CardioMethodID);
		}
	}

	/// <summary>
	/// Base of a plug-in's method factory: the info is that of a new method.
	/// </summary>
	public abstract class MethodFactory_Base : IModuleMethodFactory
	{
		public abstract IMethod CreateMethod();

		public virtual IMethodInfo GetMethodInfo()
		{
			return CreateMethod().GetMethodInfo();
		}
	}
}

using System;
using System.Reflection;

using log4net;

using TorreNia.LanveMex.methods.core.package;
using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.core
{
	/// <summary>
	/// Метод. Или комплексный метод - в зависимости от m_bIsComplex.
	/// </summary>
	public class MethodInfo : IMethodInfo, ICloneable, IComparable
	{
		/// <summary>
		/// Метод является комплексным.
		/// </summary>
		public bool m_bIsComplex = false;
        public bool m_bConclusionOnly = false;

		/// <summary>
		/// Дочерние методы и их настройки. Если не комплексный, то null.
		/// </summary>
		public ISimpleMethodWithSettings[] m_SubmethodsWithSettings;

		/// <summary>
		/// Инфо о методе
		/// </summary>
		public ISettingsPack m_Settings;

		public string m_Alias;
		public string m_Comment;
		/// <summary>
		/// The only field CompareTo orders by.
		/// </summary>
		public string m_id;
		public string m_Info;
		public string m_InfoURL;
		public string m_Title;
		public string m_Vendor;
		public string m_VendorPhone;
		public string m_VendorURL;
		public string m_Version;

		public IMethodPackage m_semantic_package;

		#region IMethodInfo Members
		public bool IsComplex
		{
			get
			{
				return m_bIsComplex;
			}
		}

        public bool IsConclusionOnly
        {
            get
            {
                return m_bConclusionOnly;
            }
        }

		public ISimpleMethodWithSettings[] SubmethodsWithSettings
		{
			get
			{
				return m_SubmethodsWithSettings;
			}
		}

		public ISettingsPack Settings
		{
			get
			{
				return m_Settings;
			}
		}

		public IMethodPackage SemanticPackage
		{
			get
			{
				return m_semantic_package;
			}
		}

		private CohortType  m_CohortType;


		public CohortType MethodCohortType
		{
			get
			{
				return m_CohortType;
			}
		}

		#endregion

		#region ICommonMethodAttributes

		public string Alias
		{
			get
			{
				return m_Alias;
			}
		}

		public string Comment
		{
			get
			{
				return m_Comment;
			}
		}

		public string id
		{
			get
			{
				return m_id;
			}
		}

		public string Info
		{
			get
			{
				return m_Info;
			}
		}

		public string InfoURL
		{
			get
			{
				return m_InfoURL;
			}
		}

		public string Title
		{
			get
			{
				return m_Title;
			}
		}

		public string Vendor
		{
			get
			{
				return m_Vendor;
			}
		}

		public string VendorPhone
		{
			get
			{
				return m_VendorPhone;
			}
		}

		public string VendorURL
		{
			get
			{
				return m_VendorURL;
			}
		}

		public string Version
		{
			get
			{
				return m_Version;
			}
		}

		#endregion


		/// <summary>
		/// Определяет является ли метод достаточно готовым
		/// для установки в директорию шаблонов тестов.
		/// </summary>
		/// <returns>null - если достаточно готов. Значение - название неправильно определенного поля, если не достаточно готов.</returns>
		public string CheckInfoCompliance()
		{
			// Fields are checked in this fixed order and only the first empty one is named, so
			// Title "" and Alias "" gives "Title". Every field must be non-null, because Length on
			// a null throws. The id is not checked.
			if (Title.Length == 0)
			{
				return "Title";
			}

			if (Alias.Length == 0)
			{
				return "Alias";
			}
			
			if (Comment.Length == 0)
			{
				return "Comment";
			}

			if (Info.Length == 0)
			{
				return "Info";
			}

			if (InfoURL.Length == 0)
			{
				return "InfoURL";
			}

			if (Vendor.Length == 0)
			{
				return "Vendor";
			}

			if (VendorPhone.Length == 0)
			{
				return "VendorPhone";
			}

			if (VendorURL.Length == 0)
			{
				return "VendorURL";
			}

			if (Version.Length == 0)
			{
				return "Version";
			}

			return null;
		}

		/// <summary>
		/// m_Settings and m_semantic_package must be non-null on this instance or this throws.
		/// Submethods, the complex and conclusion-only flags and Assembly take no part in equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is MethodInfo))
			{
				return false;
			}

			MethodInfo i = (MethodInfo) obj;
			if (!m_Settings.Equals(i.m_Settings))
			{
				return false;
			}
			if (!m_semantic_package.Equals(i.m_semantic_package))
			{
				return false;
			}
			if (m_Alias != i.m_Alias)
			{
				return false;
			}
			if (m_Comment != i.m_Comment)
			{
				return false;
			}
			if (m_id != i.m_id)
			{
				return false;
			}
			if (m_Info != i.m_Info)
			{
				return false;
			}
			if (m_InfoURL != i.m_InfoURL)
			{
				return false;
			}
			if (m_Title != i.m_Title)
			{
				return false;
			}
			if (m_Vendor != i.m_Vendor)
			{
				return false;
			}
			if (m_VendorPhone != i.m_VendorPhone)
			{
				return false;
			}
			if (m_VendorURL != i.m_VendorURL)
			{
				return false;
			}
			if (m_Version != i.m_Version)
			{
				return false;
			}
			if (m_CohortType != i.m_CohortType)
			{
				return false;
			}

			return true;
		}

		// Логично, что хэш-код отличается, если:
		// имеет разные alias или id
		public override int GetHashCode()
		{
			// Must cover the same fields as Equals so that equal objects hash alike. Null strings
			// add 0. A field added to Equals belongs here too.
			return 
				m_Settings.GetHashCode()
			^ (m_Alias != null ? m_Alias.GetHashCode() : 0)
			^ (m_Comment != null ? m_Comment.GetHashCode() : 0)
			^ (m_id != null ? m_id.GetHashCode() : 0)
			^ (m_Info != null ? m_Info.GetHashCode() : 0)
			^ (m_InfoURL != null ? m_InfoURL.GetHashCode() : 0)
			^ (m_Title != null ? m_Title.GetHashCode() : 0)
			^ (m_Vendor != null ? m_Vendor.GetHashCode() : 0)
			^ (m_VendorPhone != null ? m_VendorPhone.GetHashCode() : 0)
			^ (m_VendorURL != null ? m_VendorURL.GetHashCode() : 0)
			^ (m_Version != null ? m_Version.GetHashCode() : 0)
			^ m_semantic_package.GetHashCode()
			^ m_CohortType.GetHashCode(); 
		}

		#region ICloneable Members

		public object Clone()
		{
			return new MethodInfo(this);
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Orders by m_id. A null or non-MethodInfo argument sorts before this one. A null id sorts
		/// before any non-null id, and two null ids are equal.
		/// </summary>
		public int CompareTo(object obj)
		{
			MethodInfo other = obj as MethodInfo;
			if (other == null)
			{
				return 1;
			}

			if (m_id == null || other.m_id == null)
			{
				if (m_id == other.m_id)
				{
					return 0;
				}
				return m_id != null ? 1 : -1;
			}

			return m_id.CompareTo(other.m_id);
		}

		#endregion

		// Для представления на экранах списков
		public override string ToString()
		{
			return Alias;
		}

		[NonSerialized]
		ILog log = LogManager.GetLogger(typeof(MethodInfo));

		/// <summary>
		/// Название сборки, в которой содержится описываемый класс. Используется для идентификации места, где потом искать файлы размещения документации, файлы с настройками метода и т.п.
		/// </summary>
		private string m_strAssembly = string.Empty;

		public string Assembly
		{
			get { return m_strAssembly; }
			set { m_strAssembly = value; }
		}




		public MethodInfo()
		{
			m_strAssembly = System.Reflection.Assembly.GetCallingAssembly().GetName().CodeBase;
			System.Version version = System.Reflection.Assembly.GetCallingAssembly().GetName().Version;

            m_Version = string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);

		}

		/// <summary>
		/// Only the settings are set here. The string fields stay null and Assembly stays empty.
		/// </summary>
		public MethodInfo(SettingsPack _Settings)
		{
			m_Settings = _Settings;
		}


		/// <summary>
		/// Конструктор копирования
		/// </summary>
		/// <param name="src"></param>
		public MethodInfo(IMethodInfo src) // Специально используется менее специализированный указатель, чтобы можно было сравнивать методы не по классу, а по наличию интерфейсов
		{
			CopyFrom(src);
		}

		/// <summary>
		/// Unlike the interface copy, this one also keeps the source's assembly and conclusion-only flag.
		/// </summary>
		public MethodInfo(MethodInfo src)
		{
			CopyFrom(src);
			m_strAssembly = src.m_strAssembly;
			m_bConclusionOnly = src.m_bConclusionOnly;
		}


		/// <summary>
		/// Settings, semantic package and each submethod are cloned so the copy can be changed
		/// without touching src. src.Settings must be non-null. A null submethod array stays null.
		/// </summary>
		private void CopyFrom(IMethodInfo src)
		{
			m_id = src.id;
			m_Title = src.Title;
			m_Alias = src.Alias;
			m_Comment = src.Comment;
			m_Info = src.Info;
			m_InfoURL = src.InfoURL;
			m_Vendor = src.Vendor;
			m_VendorPhone = src.VendorPhone;
			m_VendorURL = src.VendorURL;
			m_Version = src.Version;
			m_Settings = src.Settings.Clone() as ISettingsPack;
			m_semantic_package = PackageFactory.Copy(src.SemanticPackage);
			m_bIsComplex = src.IsComplex;
			if (src.SubmethodsWithSettings != null)
			{
				int n = src.SubmethodsWithSettings.Length;
				m_SubmethodsWithSettings = new ISimpleMethodWithSettings[n];
				int i = 0;
				foreach (ISimpleMethodWithSettings s in src.SubmethodsWithSettings)
				{
					m_SubmethodsWithSettings[i] = s.Clone() as ISimpleMethodWithSettings;
					i++;
				}
			}

			AssertValid();
		}

		/// <summary>
		/// Проверяет наличие настроек для каждой категории и пишет предупреждения в лог
		/// </summary>
		public void AssertValid()
		{
			// Првоверяем, что для каждой категории существует хотя бы по одному непустому сеттингу
			if (Settings[Category.Test] == null)
			{
				// Missing categories are only logged. Nothing here rejects the method. Settings
				// itself must be non-null.
				log.Warn("MethodInfo.AssertValid(): Settings object for Test category is null.");
			}

			if (Settings[Category.Presentation] == null)
			{
				log.Warn("MethodInfo.AssertValid(): Settings object for Presentation category is null.");
			}


			if (Settings[Category.Processing] == null)
			{
				log.Warn("MethodInfo.AssertValid(): Settings object for Processing category is null.");
			}

			if (Settings[Category.Report] == null)
			{
				log.Warn("MethodInfo.AssertValid(): Settings object for Report category is null.");
			}
		}
	}
}

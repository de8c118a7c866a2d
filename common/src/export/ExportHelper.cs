using System;
using System.Text;
using System.Reflection;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.common.log;

namespace TorreNia.LanveMex.common.export
{
	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class strings {
		private static System.Resources.ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;
		internal strings() {}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("TorreNia.LanveMex.common.export.strings", typeof(strings).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		internal static string MissingMemberTitleExceptionFormat {
			get {
				return ResourceManager.GetString("MissingMemberTitleExceptionFormat", resourceCulture);
			}
		}
	}

	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class ExportableAttribute : Attribute
	{
		public ExportableAttribute()
		{
		}

		public ExportableAttribute (string TitlePrefix, string NamePrefix)
		{
			m_TitlePrefix = TitlePrefix;
			m_NamePrefix = NamePrefix;
		}

		public ExportableAttribute (string TitlePrefix, string NamePrefix, string TitlePostfix)
		{
			m_TitlePrefix = TitlePrefix;
			m_NamePrefix = NamePrefix;
			m_TitlePostfix = TitlePostfix;
		}


		public string TitlePostfix{get{return m_TitlePostfix;}}
		public string TitlePrefix{get{return m_TitlePrefix;}}
		public string NamePrefix{get{return m_NamePrefix;}}


		private string m_TitlePostfix = string.Empty;
		private string m_TitlePrefix = string.Empty;
		private string m_NamePrefix = string.Empty;
	}
}

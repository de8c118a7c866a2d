/*
 * Holds two small option objects: a printer identified by system and friendly name with a default
 * flag, and report options made of a company name and a logo file name. Each implements its
 * interface and clones itself through a copy constructor that copies every field.
 */
namespace TorreNia.LanveMex.shell.physio.common.settings
{
	using System;
	using log4net;
	using methods;
	using TorreNia.LanveMex.methods.core;
	using TorreNia.LanveMex.methods.core.settings;
	using TorreNia.LanveMex.common.config;

	public class PrinterInfo : IPrinterInfo, ICloneable
	{
		private string m_FriendlyName = string.Empty;
		private string m_SystemName = string.Empty;
		private bool m_IsDefaultPrinter;

		public string FriendlyName
		{
			get { return this.m_FriendlyName; }
			set { m_FriendlyName = value; }
		}

		public string SystemName
		{
			get { return this.m_SystemName; }
			set { m_SystemName = value; }
		}

		public bool IsDefaultPrinter
		{
			get { return this.m_IsDefaultPrinter; }
			set { m_IsDefaultPrinter = value; }
		}

		public PrinterInfo(string systemName, string friendlyName, bool isDefaultPrinter)
		{
			m_SystemName = systemName;
			m_FriendlyName = friendlyName;
			m_IsDefaultPrinter = isDefaultPrinter;
		}

		public PrinterInfo()
		{
		}

		/// <summary>
		/// IsDefaultPrinter is left false here and in the one-argument constructor.
		/// </summary>
		public PrinterInfo(string systemName, string friendlyName)
		{
			m_SystemName = systemName;
			m_FriendlyName = friendlyName;
		}
		
		public PrinterInfo( string systemName )
		{
			m_SystemName = systemName;
		}

		public PrinterInfo(PrinterInfo src)
		{
			m_FriendlyName = src.m_FriendlyName;
			m_SystemName = src.m_SystemName;
			m_IsDefaultPrinter = src.m_IsDefaultPrinter;
		}

		public object Clone()
		{
			return new PrinterInfo( this );
		}

		public override string ToString()
		{
			return string.Format( "[PrinterInfo: SystemName = {0}, FriendlyName = {1}, IsDefaultPrinter = {2}]", m_SystemName, m_FriendlyName, m_IsDefaultPrinter );
		}
	}

	public class GlobalReportOptions : IGlobalReportOptions, ICloneable
	{
		/// <summary>
		/// The company name comes from configuration whenever an instance is built. The copy
		/// constructor then replaces it with the source's value.
		/// </summary>
		private string m_CompanyName = ConfigManager.GetCompanyName();
		private string m_LogoFileName = string.Empty;

		public GlobalReportOptions()
		{
		}
		public GlobalReportOptions(  GlobalReportOptions src )
		{
			m_LogoFileName = src.m_LogoFileName;
			m_CompanyName = src.m_CompanyName;
		}

		/// <summary>
		/// Explicit interface implementation, so the company name and logo file can be read or set
		/// only through an IGlobalReportOptions reference.
		/// </summary>
		string IGlobalReportOptions.CompanyName
		{
			get{ return m_CompanyName; }
			set{ m_CompanyName = value; }
		}

		string IGlobalReportOptions.LogoFileName
		{
			get{ return m_LogoFileName; }
			set{ m_LogoFileName = value; }
		}

		public object Clone()
		{
			return new GlobalReportOptions( this );
		}
	}
}

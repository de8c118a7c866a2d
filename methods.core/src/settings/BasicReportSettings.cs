namespace TorreNia.LanveMex.methods.core.settings
{
    using System.IO;
    using TorreNia.LanveMex.common.config;

    /// <summary>
    /// Report-category settings: the style sheet file of the report (none when empty).
    /// </summary>
    public class BasicReportSettings : BasicSettings
    {
        public string m_ReportStyleSheetFileName = string.Empty;

        public BasicReportSettings() { }

        public BasicReportSettings(string method_id) : base(Category.Report, method_id) { }

        /// <summary>
        /// The logo used when the global report options name none: logo.png in the installation folder.
        /// </summary>
        public string GetDefaultLocalLogoFileName()
        {
            return Path.Combine(ConfigManager.GetInstallationFolder(), "logo.png");
        }

        public override void CopyFrom(ISettings source)
        {
            base.CopyFrom(source);
            BasicReportSettings src = source as BasicReportSettings;
            if (src != null)
                m_ReportStyleSheetFileName = src.m_ReportStyleSheetFileName;
        }

        public override object Clone()
        {
            BasicReportSettings copy = new BasicReportSettings(GetMethodId());
            copy.CopyFrom(this);
            return copy;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((BasicReportSettings)obj).m_ReportStyleSheetFileName == m_ReportStyleSheetFileName;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

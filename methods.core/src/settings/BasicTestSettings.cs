namespace TorreNia.LanveMex.methods.core.settings
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Test-category settings with the device part (kept in the public field m_DeviceSettings, which the XML
    /// settings store writes) and the optional extra-load part.
    /// </summary>
    public class BasicTestSettings : BasicSettings, ITestSettings
    {
        public BasicDeviceSettings m_DeviceSettings = new BasicDeviceSettings();
        private IExtraLoadSettings m_ExtraLoadSettings;

        public BasicTestSettings() : base(Category.Test, string.Empty) { }

        public BasicTestSettings(string method_id) : base(Category.Test, method_id) { }

        [XmlIgnore]
        public IDeviceSettings DeviceSettings
        {
            get { return m_DeviceSettings; }
            set { m_DeviceSettings = value == null ? null : value as BasicDeviceSettings ?? new BasicDeviceSettings(value); }
        }

        [XmlIgnore]
        public IExtraLoadSettings ExtraLoadSettings
        {
            get { return m_ExtraLoadSettings; }
            set { m_ExtraLoadSettings = value; }
        }

        /// <summary>
        /// Takes the device and extra-load parts of any test settings; the device part is copied.
        /// </summary>
        public override void CopyFrom(ISettings source)
        {
            base.CopyFrom(source);
            ITestSettings src = source as ITestSettings;
            if (src != null)
            {
                m_DeviceSettings = src.DeviceSettings == null ? null : new BasicDeviceSettings(src.DeviceSettings);
                m_ExtraLoadSettings = src.ExtraLoadSettings;
            }
        }

        public override object Clone()
        {
            BasicTestSettings copy = new BasicTestSettings(GetMethodId());
            copy.CopyFrom(this);
            return copy;
        }

        public override void Default()
        {
            m_DeviceSettings = new BasicDeviceSettings();
            m_ExtraLoadSettings = null;
        }
    }
}

/*
 * Holds the shell's interface preferences, a culture name and a font size class, and pushes the
 * font size into the program-wide configuration. The current thread's UI culture is captured once,
 * when the type is first used, and each new instance starts with that culture's name. CopyFrom and
 * the copy constructor copy both values. Update applies only the font size, through ConfigManager.
 */
#region Using directives

using System.Globalization;
using System.Threading;
using System.Xml.Serialization;

using log4net;

using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.gui.fonts;

#endregion

namespace TorreNia.LanveMex.shell.physio.common.settings
{
    /// <summary>
    /// Shell settings
    /// </summary>
    public class ShellSettings : ISettings
    {
        #region Static variabled for the current UI culture

        static private ILog log = LogManager.GetLogger(typeof(ShellSettings));

        private static CultureInfo UserSelectedOsUiCulture = null;

        /// <summary>
        /// Static constructor of ShellSettings
        /// </summary>
        static ShellSettings()
        {
            // Captured once in the static constructor, so later changes to the thread's culture do
            // not affect it.
            UserSelectedOsUiCulture = Thread.CurrentThread.CurrentUICulture;
        }

        #endregion

        #region Static accessors

        [XmlIgnore]
        public static string OperatingSystemUICultureName
        {
            get
            {
                return UserSelectedOsUiCulture.Name;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Defaults to the UI culture name captured when the type was first used.
        /// </summary>
        [XmlIgnore]
        private string m_ShellUiCultureName = ShellSettings.OperatingSystemUICultureName;
        public string ShellUICultureName
        {
            get
            {
                return m_ShellUiCultureName;
            }
            set
            {
                m_ShellUiCultureName = value;
            }
        }

        [XmlIgnore]
        private FontSizeClass m_FontSizeClass = FontSizeClass.Normal;
        public FontSizeClass FontSizeClass
        {
            get
            {
                return m_FontSizeClass;
            }
            set
            {
                m_FontSizeClass = value;
            }
        }

        #endregion

        #region C-tors

        public ShellSettings()
        {
            // Only the font size is set here; the culture name comes from its field initializer.
            m_FontSizeClass = FontSizeClass.Normal;
        }

        public ShellSettings(ShellSettings src)
        {
            // Field initializers run first and are then overwritten by the source's values.
            CopyFrom(src);
        }

        #endregion

        #region Methods

		public void CopyFrom(ShellSettings src)
		{
			// Copying onto itself is a no-op.
			if (this == src)
				return;

            m_ShellUiCultureName = src.m_ShellUiCultureName;
            m_FontSizeClass = src.m_FontSizeClass;
        }

        public void Update()
        {
            // Maps the size class to a font size through FontSizeHelper and sets it as the program
            // default; the culture name is not applied here.
            ConfigManager.DefaultProgramFontSize = FontSizeHelper.GetFontSize(m_FontSizeClass);
        }

        #endregion
    }
}

/*
 * Finds an update controller plug-in under the installation folder and creates it. Plug-in classes
 * opt in by carrying the platform attribute. The factory loads every type implementing
 * IUpdateController from the "update" location and creates an instance of the first one that is
 * marked.
 */
using System;
using TorreNia.LanveMex.common.plugins;
using log4net;
using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.update.core
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PlatformSpecificUpdateControllerAttribute: Attribute
    {
        private string m_platform = "windows";       
        public PlatformSpecificUpdateControllerAttribute(string platform)
        {
            m_platform = platform;
        }
    }

    internal static class PlatformSpecificUpdateControllerFactory
    {
        static ILog log = LogManager.GetLogger(typeof(PlatformSpecificUpdateControllerFactory));
        public static IUpdateController GetUpdateControllerForCurrentPlatform()
        {
            TypeLoader loader = new TypeLoader();
            Type[] types = loader.GetTypesForInterface(new Uri(ConfigManager.GetInstallationFolder()), "update", typeof(IUpdateController), true);

            // The loader gives null when no plug-in assembly holds a controller.
            foreach (Type t in types ?? Type.EmptyTypes)
            {
                // Only attributes declared on the type itself count, because inherit is false. The
                // platform string is not compared, so the first marked type wins.
                PlatformSpecificUpdateControllerAttribute[] attrs = (PlatformSpecificUpdateControllerAttribute[])t.GetCustomAttributes(typeof(PlatformSpecificUpdateControllerAttribute), false);
                if (attrs.Length > 0)
                {
                    // The plug-in type needs a public parameterless constructor for this call.
                    IUpdateController controller = (IUpdateController) Activator.CreateInstance(t);
                    return controller;
                }
            }
            log.Error("Platform-specific update controller not found for current platform.");
            // UpdateManager takes null to mean that updates are unsupported.
            return null;
        }
    }
}

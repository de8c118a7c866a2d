/*
 * Searches the directory of the executing assembly, through TypeLoader, for types from assemblies
 * matched by the "monitor.plotter" name part that implement the requested interface. It builds the
 * first type found, passing the device as the only constructor argument. If nothing is found, it
 * logs a warning and returns null. If construction fails, it logs an error and rethrows.
 */
using System;
using System.Reflection;
using System.IO;
using log4net;

using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.common.plugins;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.monitor.plotter
{
    /// <summary>
    /// Creates plotters via plugin loading
    /// </summary>
    public static class PlotterFactory
    {
        static ILog log = LogManager.GetLogger(typeof(PlotterFactory));

        public static IPlotter CreatePlotter(System.Type plotterInterfaceType, IDevice device)
        {
            TypeLoader loader = new TypeLoader();
            string codePath = Assembly.GetExecutingAssembly().CodeBase;
            // CodeBase is a URI, so LocalPath turns it into a file path before the directory is
            // taken and wrapped back into a Uri for the loader.
            Uri path = new Uri(Path.GetDirectoryName(new Uri(codePath).LocalPath));

            IPlotter plotter;
            Type[] types = loader.GetTypesForInterface(path, StringsVerifier.AssemblyNamePart("monitor.plotter"), plotterInterfaceType, true);
            if (null != types && 0 < types.Length)
            {
                try
                {
                    log.DebugFormat(StringsVerifier.LoggedString("Trying to instantiate type '{0}'"), types[0].FullName);
                    // Only types[0] is used. Activator throws when the type has no constructor
                    // taking the device, and the catch below logs that and rethrows with the
                    // original stack trace intact.
                    plotter = (IPlotter)Activator.CreateInstance(types[0], new object[] { device });
                }
                catch
                {
                    log.ErrorFormat(StringsVerifier.LoggedString("Could not instantiate type '{0}'"), types[0].FullName);
                    throw;
                }
            }
            else
            {
                log.WarnFormat(StringsVerifier.LoggedString("Could not create plotter of type '{0}'"), plotterInterfaceType.FullName);
                return null;
            }
            return plotter;
        }
    }
}

/*
 * Searches the directory of the executing assembly for plugin assemblies that match the dictionary
 * name part. It creates the first type that implements IDbDictionaryFillingHelper and falls back
 * to VoidDictionaryFillingHelper when none is found.
 */
using System;
using TorreNia.LanveMex.database.collections;
using System.IO;
using System.Reflection;
using log4net;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.common.plugins;

namespace TorreNia.LanveMex.database.dictionaries
{
  internal static class HelperFactory
  {
    public static IDbDictionaryFillingHelper GetHelper()
    {
      // CodeBase is a URI string, which is why the directory part is later wrapped in a Uri.
      string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
      ILog logger = LogManager.GetLogger(typeof(IDbDictionaryFillingHelper));
      logger.DebugFormat(
        StringsVerifier.LoggedString("Path used to look for dictionary filling helper plugins: {0}"),
        path);

      TypeLoader tl = new TypeLoader();
      Type[] types = tl.GetTypesForInterface(new Uri(path),
        StringsVerifier.AssemblyNamePart("database.dictionaries"), typeof( IDbDictionaryFillingHelper ), true);
      if (types != null && types.Length > 0)
      {
        // When several types match, only the first is used; it needs a public parameterless
        // constructor for Activator.CreateInstance.
        return (IDbDictionaryFillingHelper)Activator.CreateInstance(types[0]);
      }
      return new VoidDictionaryFillingHelper();
    }
  }
}

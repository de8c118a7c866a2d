/*
 * Looks up a script parameter's Link value by name among the non-global entries of a ParamArray.
 */
using System;
using System.Collections.Generic;
using log4net;
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.standard {
  /// <summary>
  /// Вспомогательные функции для поддержки сценариев
  /// </summary>
  public static class BuiltinStandardScriptSupport {
    public static object GetParamByName(ParamArray parameters,
                                string paramName) {
      // The dictionary is rebuilt on every call; a name that is not found gives null.
      Dictionary<String, Object> paramsDictionary = GetParamsDictionary(parameters);

      if (paramsDictionary.ContainsKey(paramName))
        return paramsDictionary[paramName];
      else
        return null;
    }

    private static Dictionary<String, Object> GetParamsDictionary(ParamArray parameters) {
      Dictionary<String, Object> returnValue = new Dictionary<String, Object>(parameters.Count);

      foreach (ParamArray param in parameters) {
        // Global parameters are skipped, so their names are never found; two non-global entries
        // with the same name make Add throw ArgumentException.
        if (param.ParamKind != ParamKind.Global) {
          returnValue.Add(param.Name, param.Link);
        }
      }

      return returnValue;
    }
  }
}

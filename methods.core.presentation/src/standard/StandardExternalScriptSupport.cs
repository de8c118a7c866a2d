using System;
using System.IO;
using System.Windows.Forms;

using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.methods.core.presentation.script.standard
{
	public class StandardExternalScriptSupport
	{
	    /// <summary>
	    /// Конструкция для того, чтобы брать пути к стандартным скриптам методики из ли веба,
        /// либо из сборки методики, если ли веб - напролом что-либо вытаскивать из сборки
        /// методики - такой возможности нет физически в случае ликбез методички, например.
	    /// </summary>
	    public static IStandardScriptEnumerator GetStdExtScriptEnumeratorForMethod(string strMethodId, string strMethodAssemblyPath)
	    {
	        string strScriptPath = String.Empty; 
	        INode method_repository_parent = ConfiguratorFactory.SharedConfigurator.GetNodeByName("methods\\" + strMethodId);
	        if(method_repository_parent != null)
	        {
	            // Reads the configured script path, falling back to the method assembly folder.
	            strScriptPath = method_repository_parent.GetValue("StdScriptPath", strMethodAssemblyPath);
                // An empty stored value is written back and saved to the configuration.
                if (strScriptPath == null || strScriptPath == String.Empty)
                {
                    method_repository_parent.SetValue("StdScriptPath", strScriptPath);
                    method_repository_parent.Save();
                }
	        }

	        // The configured path is used; the assembly folder is used when none is configured.
	        return new StandardExternalScriptEnumerator(strMethodId, String.IsNullOrEmpty(strScriptPath) ? strMethodAssemblyPath : strScriptPath);
	    }
	    
	    public static IStandardScriptEnumerator GetStdExtScriptEnumeratorForMethod(string strMethodId, System.Reflection.Assembly assy)
	    {
	        // CodeBase is turned into a local path so the folder is where the assembly was loaded
	        // from.
	        string strMethodAssemblyPath = Path.GetDirectoryName(
	            new Uri(assy.GetName().CodeBase).LocalPath);
	               
	        return GetStdExtScriptEnumeratorForMethod(strMethodId, strMethodAssemblyPath);
	    }
	}
}

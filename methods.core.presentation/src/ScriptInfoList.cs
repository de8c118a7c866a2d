using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	/// <summary>
	/// A method's list of user scripts, kept as XML (ScriptInfo items with attributes id, name,
	/// path and comment).
	/// </summary>
	public class ScriptInfoList
	{
		[XmlArrayItem(typeof(ScriptInfo))]
		public ArrayList Scripts = new ArrayList();

		/// <summary>
		/// A missing file gives an empty list.
		/// </summary>
		public static ScriptInfoList LoadScriptList(string file)
		{
			if (!File.Exists(file))
				return new ScriptInfoList();
			using (FileStream fs = File.OpenRead(file))
			{
				return (ScriptInfoList)new XmlSerializer(typeof(ScriptInfoList)).Deserialize(fs);
			}
		}

		public static void SaveScriptList(ScriptInfoList list, string file)
		{
			using (FileStream fs = File.Create(file))
			{
				new XmlSerializer(typeof(ScriptInfoList)).Serialize(fs, list);
			}
		}
	}
}

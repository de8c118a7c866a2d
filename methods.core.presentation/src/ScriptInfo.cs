/*
 * Describes one script. The id, name, path and comment fields are written as XML attributes, while
 * the flags and the handler exist only at run time. PrepareExecutableScript passes the call to the
 * attached handler when there is one. Otherwise it loads the XML at path through
 * LoadExternalScript and compiles it with ExternalScriptHelper. GetExternalOrBuiltInStandardScript
 * builds an entry from a handler, so entries made that way always take the handler route. Equality
 * compares path, name, comment, id and is_default, and ignores the standard and built-in flags and
 * the handler.
 */
using System;
using System.Xml.Serialization;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	public class ScriptInfo
	{
		[XmlAttribute]
		public string id = string.Empty;
		[XmlAttribute]
		public string name = string.Empty;
		[XmlAttribute]
		public string path = string.Empty;
		[XmlAttribute]
		public string comment = string.Empty;
		/// <summary>
		/// XmlSerializer skips these runtime-only members, so they are reset to their defaults
		/// after a serialize and deserialize round trip.
		/// </summary>
		[XmlIgnore]
        public bool is_default = false;
		[XmlIgnore]
        public bool is_standard = false;
		
		[XmlIgnore]
        public bool is_builtin = false;
        [XmlIgnore]
        public IScriptHandler handler = null;
		public ScriptInfo ()
		{
		}
		/// <summary>
		/// Sets only id and path, so name and comment stay empty strings.
		/// </summary>
		public ScriptInfo(string id,string path)
		{
			this.id = id;
			this.path = path;
		}
		public ScriptInfo(ScriptInfo src)
		{
			this.id = src.id;
			this.name = src.name;
			this.path = src.path;
			this.comment = src.comment;
			this.is_default = src.is_default;
            this.is_standard = src.is_standard;
            this.handler = src.handler;
		}
		/// <summary>
		/// Copies into target but returns this instance, not target, so chained calls keep working
		/// on the source. A null target is ignored.
		/// </summary>
		public ScriptInfo CopyTo(ScriptInfo target)
		{
			if(target!=null)
			{
				target.comment = this.comment;
				target.id = this.id;
				target.name = this.name;
				target.path = this.path;
				target.is_default = this.is_default;
                target.is_standard = this.is_standard;
                target.handler = this.handler;
			}
			return this;
		}

        /// <summary>
        /// A handler takes priority over the file: when one is set, path is not read at all.
        /// </summary>
        public IScript PrepareExecutableScript(string PackageId, string StartupModuleName, TorreNia.LanveMex.script.ParamArray parameters)
        {
            if(this.handler!=null)
            {
                return this.handler.PrepareExecutableScript(PackageId, StartupModuleName, parameters);
            }
            return ExternalScriptHelper.CompileScript(this.LoadExternalScript(),
                                                        parameters, PackageId, StartupModuleName);
        }

        /// <summary>
        /// Reads the XML document at path, and Load throws if the file is missing or malformed.
        /// BaseReferencePath is the folder of path, so scripts\std\a.xml gives scripts\std, while
        /// ReferenceFileName keeps the full path.
        /// </summary>
        public ExternalScript LoadExternalScript()
        {
            ExternalScript standard_script = new ExternalScript();
            System.Xml.XmlDocument standard_script_doc = new System.Xml.XmlDocument();
			standard_script_doc.Load(this.path);
			standard_script.script = standard_script_doc;
			standard_script.BaseReferencePath = System.IO.Path.GetDirectoryName(this.path);
			standard_script.ReferenceFileName = path;
			return standard_script;
        }

        /// <summary>
        /// Copies the handler's metadata and marks the entry as standard. The handler is kept so
        /// that PrepareExecutableScript passes its calls to it.
        /// </summary>
        public static ScriptInfo GetExternalOrBuiltInStandardScript(IScriptHandler script)
        {
            ScriptInfo info = new ScriptInfo();
            info.comment = script.Comment;
            info.name = script.Name; 
            info.id = script.Id;
            info.path = script.FileName;
            info.is_standard = true;
            info.is_builtin = script.IsBuiltIn;
            info.is_default = script.IsDefault;
            info.handler = script;
            return info;
        }

        #region operator

        public static bool operator ==(ScriptInfo op1, ScriptInfo op2)
        {
            return equality_op(op1, op2);
        }

        public static bool operator !=(ScriptInfo op1, ScriptInfo op2)
        {
            return !(op1 == op2);
        }

        /// <summary>
        /// Another ScriptInfo is compared field by field through the == operator. Any other object
        /// falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            ScriptInfo si = obj as ScriptInfo;
            if (si != null)
            {
                return si == this;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns name, so a list control holding these entries displays the name.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// The casts to object make the null checks compare references instead of calling this
        /// operator again. Two nulls are equal and a single null is not. Otherwise all five fields
        /// must match, and the strings are compared by value.
        /// </summary>
        static bool equality_op(ScriptInfo op1, ScriptInfo op2)
        {
            if((object)op1==null)
            {
                if((object)op2==null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if((object)op2==null)
            {
                return false;
            }
            return (
                    (op1.path == op2.path)
                        &&
                    (op1.name == op2.name)
                        &&
                    (op1.comment == op2.comment)
                        &&
                    (op1.id == op2.id)
                        &&
                    (op1.is_default == op2.is_default)
                    );
        }
        
        #endregion
	}
}

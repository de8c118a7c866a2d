/*
 * Adapts an IBuiltInScript, compiled into the plugin, to the IScriptHandler contract. The id comes
 * from the caller, while the name, comment and default flag come from the script. File loading and
 * saving are refused, and preparing a script simply asks the built-in script for the named module.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.common.verification;

using TorreNia.LanveMex.script;
using TorreNia.LanveMex.script.editor;

namespace TorreNia.LanveMex.methods.core.presentation.script.standard
{
    /// <summary>
    /// Встроенный сценарий, предоставляется  плагином и доступен в списке выбора остальных сценариев
    /// </summary>
    class BuiltinStandardScriptHandler : IScriptHandler
    {

        #region Constructors and Finalizers

        public BuiltinStandardScriptHandler(string id, IBuiltInScript script)
        {
            m_script = script;
            m_Id = id;
            m_Name = m_script.Name;
            m_Comment = m_script.Comment;
            m_bIsDefault = m_script.IsDefault;
        }

        #endregion

        #region IScriptHandler Members

        public string FileName
        {
            // No file backs a built-in script, so the file name is always empty.
            get { return String.Empty; }
        }

        public string Id
        {
            get { return m_Id; }
        }

        public string Name
        {
            // Name is read from the script on every call, while Comment and IsDefault return the
            // values captured in the constructor.
            get { return m_script.Name; }
        }

        public string Comment
        {
            get { return m_Comment; }
        }

        public bool CanEditScript
        {
            // Built-in scripts are never editable, which matches the two file methods below that
            // throw NotSupportedException.
            get { return false; }
        }

        public bool IsDefault
        {
            get { return m_bIsDefault; }
        }

        public bool IsBuiltIn
        {
            get { return true; }
        }

        public ExternalScript LoadExternalScript()
        {
            throw new NotSupportedException();
        }

        public void SaveExternalScript(ExternalScript script)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Public methods
        public IScript PrepareExecutableScript(string PackageId, string StartupModuleName, ParamArray parameters) 
        {
            // PackageId and parameters are ignored; only StartupModuleName selects the module, and
            // whatever GetModule returns is passed back unchanged.
            return m_script.GetModule(StartupModuleName);
        }
        #endregion

        #region Private data

        private IBuiltInScript m_script;

        private bool m_bIsDefault;

        private string m_Id = String.Empty;
        private string m_Name = String.Empty;
        private string m_Comment = String.Empty;

        #endregion

    }
}

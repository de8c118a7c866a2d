/*
 * Handles a script stored as an XML file. The constructor reads the file's first script element
 * for name, comment, id and default flag, and the other members load, save and compile that file.
 * The handler reports itself as neither editable nor built in. Each load reads the file from disk
 * again, and a missing file is replaced by a newly created empty script saved at the same path.
 */
using System;
using System.Xml;
using System.IO;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces.constants;
using DefaultScript = TorreNia.LanveMex.methods.core.presentation.script.Names.DefaultScript;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.script;
using log4net;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.methods.core.presentation.script.standard {
  public class StandardExternalScriptHandler : IScriptHandler {
    private bool m_bIsDefault ;

    private ILog log = LogManager.GetLogger(typeof(StandardExternalScriptHandler));

    private string m_strScriptFileName = String.Empty;
    private string m_strMethodId = String.Empty;

    private string m_strName = String.Empty;
    private string m_strComment = String.Empty;
    private string m_strId       = String.Empty;

    public StandardExternalScriptHandler(string strScriptFileName) {
      m_strScriptFileName = strScriptFileName;
      m_strName = strings.standard_script;
      m_strComment = strings.standard_script;
      
      log.DebugFormat("Trying to load external script from file '{0}'.", m_strScriptFileName);

      // The file must exist and be valid XML when the handler is built, or Load throws from the
      // constructor; with XmlResolver null, no external resources are fetched while parsing.
      XmlDocument doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.Load(m_strScriptFileName);
      
      XmlNodeList scriptNodes = doc.GetElementsByTagName(
        TorreNia.LanveMex.script.ConstNames.NodeNames.nScript);

      // Only the first script element is read; if there is none, Item(0) is null and the next
      // statement throws.
      XmlNode scriptNode = scriptNodes.Item(0);

      XmlAttribute scriptNameAttribute = scriptNode.Attributes[
        TorreNia.LanveMex.script.ConstNames.AttributeNames.aName];

      // An empty attribute keeps the resource default for the name. The comment and id follow the
      // same rule, and the id stays empty when the attribute is absent.
      if (scriptNameAttribute != null) {
        if(scriptNameAttribute.Value.ToString() != null && 
           scriptNameAttribute.Value.ToString()!=String.Empty)
          m_strName = scriptNameAttribute.Value.ToString();
      }

      XmlAttribute scriptCommentAttribute = scriptNode.Attributes[
        TorreNia.LanveMex.script.ConstNames.AttributeNames.aComment];

      if (scriptCommentAttribute != null) {
        if (scriptCommentAttribute.Value.ToString() != null &&
           scriptCommentAttribute.Value.ToString() != String.Empty)
          m_strComment = scriptCommentAttribute.Value.ToString();
      }

      XmlAttribute scriptIdAttribute = scriptNode.Attributes[
        TorreNia.LanveMex.script.ConstNames.AttributeNames.aID];

      if (scriptIdAttribute != null) {
        if (scriptIdAttribute.Value.ToString() != null &&
           scriptIdAttribute.Value.ToString() != String.Empty)
          m_strId = scriptIdAttribute.Value.ToString();
      }

      XmlAttribute scriptDefaultAttribute = scriptNode.Attributes[
        TorreNia.LanveMex.script.ConstNames.AttributeNames.aDefault];
        
      if (scriptDefaultAttribute != null) {
        // The emptiness check governs only the try. Boolean.Parse accepts True or False in any
        // letter case; anything else is logged and leaves IsDefault false.
        if (scriptDefaultAttribute.Value.ToString() != null &&
           scriptDefaultAttribute.Value.ToString()!=String.Empty)
        try{
          m_bIsDefault = Boolean.Parse(scriptDefaultAttribute.Value);
        } catch(Exception e) {
          log.Error(e);
        }
      }

      log.Debug("External script loaded successfully.");
    }

    #region IScriptHandler Members

    /// <summary>
    /// Always false, so ScriptEditorHelper opens these scripts for viewing only and never calls
    /// SaveExternalScript.
    /// </summary>
    public bool CanEditScript { get { return false; } }

    public string FileName { get { return m_strScriptFileName; } }

    public string Name { get { return m_strName; } }

    public bool IsDefault { get { return m_bIsDefault; } }
    
    public string Id { get { return m_strId; } }

    public string Comment { get { return m_strComment; } }

    public ExternalScript LoadExternalScript() {
      XmlDocument doc = null;

      // With no file, an empty default script with a new GUID as its id is written to the path, so
      // later loads read that file instead of creating another.
      if (!File.Exists(m_strScriptFileName)) {
        log.WarnFormat(StringsVerifier.LoggedDebugString(
          "Для методики (id={0}) не найден сценарий по умолчанию (\"{1}\")! Создаем пустой сценарий по умолчанию."),
          m_strMethodId, m_strScriptFileName);
        doc = DefaultScript.CreateEmptyScript(Guid.NewGuid().ToString()); //Guid.NewGuid().ToString() - ID
        doc.Save(m_strScriptFileName);
      }
      else {
        doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(m_strScriptFileName);
      }

      ExternalScript result = new ExternalScript();
      result.script = doc;
      // The folder and full path of the file are passed along with the document.
      result.BaseReferencePath = Path.GetDirectoryName(m_strScriptFileName);
      result.ReferenceFileName = m_strScriptFileName;
      
      return result;
    }

    public void SaveExternalScript(ExternalScript script) {
      script.script.Save(m_strScriptFileName);
    }

    public bool IsBuiltIn { get { return false; } }

    /// <summary>
    /// Loads the file afresh, creating it if missing, and hands it with the parameters to
    /// ExternalScriptHelper for compiling.
    /// </summary>
    public IScript PrepareExecutableScript(string PackageId,
                                           string StartupModuleName,
                                           ParamArray parameters) {
      return ExternalScriptHelper.CompileScript(LoadExternalScript(), parameters,
        PackageId, StartupModuleName);
    }

    #endregion
  }
}

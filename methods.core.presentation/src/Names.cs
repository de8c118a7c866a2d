/*
 * Holds fixed names, identifiers and default source text for presentation scripts, and builds an
 * empty script document from them. Nested classes group static string constants by use: script
 * object names, the four module kinds with display names and module and package IDs, the entry
 * routine name and the script namespace. CreateEmptyScript creates a document through
 * ScriptEditHelper and makes one module and one package per kind. It then creates references and
 * links modules and references into packages, returning the assembled XmlDocument.
 */
using System;
using System.Xml;
using log4net;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using System.Xml.XPath;
using TorreNia.LanveMex.script;
using TorreNia.LanveMex.script.editor;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
    /// <summary>
    /// Only static members are used; the private constructor keeps the outer class from being
    /// instantiated, while the nested classes keep public constructors.
    /// </summary>
    public class Names
    {
        private Names() { }

        /// <summary>
        /// The extension is stored without a leading dot.
        /// </summary>
        public static readonly string ScriptFileExtension = "bms";

        public class Objects
        {
            public Objects() { }

            public static readonly string gPresentationTreeRoot = "gPresentationTreeRoot";
            public static readonly string gReport = "gReport";
            public static readonly string gExport = "gExport";
            public static readonly string iData = "iData";
            /// <summary>
            /// Description string that accompanies the iData name, kept beside it as plain text.
            /// </summary>
            public static readonly string iData_Comment = "Results of test data processing";
            
        }

        /// <summary>
        /// Each module kind has four entries: a short name used as both module and package name, a
        /// display name, a module GUID and a separate package GUID. CreateEmptyScript uses all of
        /// them except the display name.
        /// </summary>
        public class Modules
        {
            public Modules()
            {
            }

            public static readonly string Library = "Library";
            public static readonly string LibraryFriendlyName = "Общие подпрограммы";
            public static readonly string LibraryGUID = "{245F2289-8401-45c8-A7A9-EF2BBB19AF1C}";
            public static readonly string LibraryPackGUID = "{2CB95CA7-BE80-4154-80A2-57A29D6FB95E}";

            public static readonly string Presentation = "Presentation";
            public static readonly string PresentationFriendlyName = "Экранное представление";
            public static readonly string PresentationGUID = "{C455EC71-F72E-4391-AA0A-D8F55030DDC8}";
            public static readonly string PresentationPackGUID = "{01268BAC-CBA7-482e-A907-1B5844C2286B}";

            public static readonly string Report = "Report";
            public static readonly string ReportFriendlyName = "Отчет";
            public static readonly string ReportGUID = "{4C5C23B9-9D0A-413d-8B62-9E636A40BADB}";
            public static readonly string ReportPackGUID = "{ACB12300-F841-4120-BC18-81314E2A55F1}";

            public static readonly string Export = "Export";
            public static readonly string ExportFriendlyName = "Экспорт";
            public static readonly string ExportGUID = "{F71E3E3B-0152-41f6-8372-1BB75ED17DA4}";
            public static readonly string ExportPackGUID = "{8EFB298A-0004-4541-A010-B9F28F809479}";
        }

        public class Functions
        {
            public Functions() { }
            /// <summary>
            /// Each default module template below declares a Public Sub with this same name.
            /// </summary>
            public static readonly string Main = "Main";
        }

        public class Namespaces
        {
            public Namespaces() { }
            /// <summary>
            /// This is the same namespace string that every default template imports.
            /// </summary>
            public static readonly string ScriptNameSpace = "TorreNia.LanveMex.methods.core.presentation.script.interfaces";
        }

        public class DefaultScript
        {
            /// <summary>
            /// Returns the same literal on every read, so all callers share one default script id.
            /// </summary>
            public static string DefaultScriptIdForAllMethods
            {
                get
                {
                    return "default{AFFBDB5B-1CDC-4c42-A088-425624C4E11B}";
                }
            }

            /// <summary>
            /// Convenience overload that supplies a fixed default vendor string.
            /// </summary>
            public static XmlDocument CreateEmptyScript(string strId)
            {
               return CreateEmptyScript(strId, "TorreNia Company");
            }
            /// <summary>
            /// Order matters here: packages must exist before references are created, because each
            /// reference reads a package's aID attribute. If that attribute were absent, the
            /// indexer would yield null and .Value would throw NullReferenceException. strId and
            /// strVendor pass straight to ScriptEditHelper.CreateNewScript.
            /// </summary>
            public static XmlDocument CreateEmptyScript(string strId, string strVendor)
            {
                    XmlDocument xmlDoc = ScriptEditHelper.CreateNewScript(strId, strVendor);
                    // modules
                    XmlNode xmlModuleLib = ScriptEditHelper.CreateModule(Names.Modules.LibraryGUID,
                        Names.Modules.Library, null, LibraryDefaultCode, xmlDoc);
                    // Each module gets its fixed GUID, its short name, a null third argument and
                    // its matching template; it is placed under a package later through
                    // XmlAddModule.
                    XmlNode xmlModulePres = ScriptEditHelper.CreateModule(Names.Modules.PresentationGUID,
                        Names.Modules.Presentation, null, Presentation_DefaultCode, xmlDoc);
                    XmlNode xmlModuleReport = ScriptEditHelper.CreateModule(Names.Modules.ReportGUID,
                        Names.Modules.Report, null, Report_DefaultCode, xmlDoc);
                    XmlNode xmlModuleExport = ScriptEditHelper.CreateModule(Names.Modules.ExportGUID,
                        Names.Modules.Export, null, Export_DefaultCode, xmlDoc);


                    // package
                    XmlNode xmlPackageLib = ScriptEditHelper.CreatePackage(Names.Modules.LibraryPackGUID, Names.Modules.Library, xmlDoc);
                    XmlNode xmlPackagePres = ScriptEditHelper.CreatePackage(Names.Modules.PresentationPackGUID, Names.Modules.Presentation, xmlDoc);
                    XmlNode xmlPackageReport = ScriptEditHelper.CreatePackage(Names.Modules.ReportPackGUID, Names.Modules.Report, xmlDoc);
                    XmlNode xmlPackageExport = ScriptEditHelper.CreatePackage(Names.Modules.ExportPackGUID, Names.Modules.Export, xmlDoc);

                    // references
                    XmlNode xmlLibReference, xmlReportReference, xmlPresentationReference;
                    // Each reference gets a freshly generated GUID as its own id, so two calls
                    // produce documents with different reference ids.
                    string vUid = Guid.NewGuid().ToString();
                    // All three references are created with the Library package's id as their
                    // target.
                    xmlLibReference = ScriptEditHelper.CreateReference(vUid, 
                        xmlPackageLib.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);
                   vUid = Guid.NewGuid().ToString();
                    xmlPresentationReference = ScriptEditHelper.CreateReference(vUid, 
                        xmlPackageLib.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);
                    xmlReportReference = ScriptEditHelper.CreateReference(Guid.NewGuid().ToString(),
                        xmlPackageLib.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);

                    // link elements together
                    ScriptEditHelper.XmlAddPackage(xmlPackageLib, xmlDoc);
                    ScriptEditHelper.XmlAddPackage(xmlPackagePres, xmlDoc);
                    ScriptEditHelper.XmlAddPackage(xmlPackageReport, xmlDoc);
                    ScriptEditHelper.XmlAddPackage(xmlPackageExport, xmlDoc);
                    ScriptEditHelper.XmlAddModule(xmlModuleLib, xmlPackageLib.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);
                    ScriptEditHelper.XmlAddModule(xmlModulePres, xmlPackagePres.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);
                    ScriptEditHelper.XmlAddModule(xmlModuleExport, xmlPackageExport.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);
                    ScriptEditHelper.XmlAddModule(xmlModuleReport, xmlPackageReport.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);
                    // The library reference goes into the Presentation package, the presentation
                    // reference into the Export package and the report reference into the Report
                    // package. The Library package itself receives no reference.
                    ScriptEditHelper.XmlAddRef(xmlLibReference, xmlPackagePres.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);
                    ScriptEditHelper.XmlAddRef(xmlPresentationReference, xmlPackageExport.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);
                    ScriptEditHelper.XmlAddRef(xmlReportReference, xmlPackageReport.Attributes[ConstNames.AttributeNames.aID].Value, xmlDoc);

                    return xmlDoc;
            }

            /// <summary>
            /// Visual Basic source template that imports the script interfaces namespace and
            /// declares a module named Library with an empty Main. The other three templates differ
            /// only in the module name.
            /// </summary>
            public static string LibraryDefaultCode
            {
                get
                {
                    return @"Imports TorreNia.LanveMex.methods.core.presentation.script.interfaces

Module Library

Public Sub Main()

End Sub

End Module
";
                }
            }

            public static string Presentation_DefaultCode
            {
                get
                {
                    return @"Imports TorreNia.LanveMex.methods.core.presentation.script.interfaces

Module Presentation

Public Sub Main()

End Sub

End Module
";
                }
            }

            public static string Report_DefaultCode
            {
                get
                {
                    return @"Imports TorreNia.LanveMex.methods.core.presentation.script.interfaces

Module Report

Public Sub Main()

End Sub

End Module
";
                }
            }

            public static string Export_DefaultCode
            {
                get
                {
                    return @"Imports TorreNia.LanveMex.methods.core.presentation.script.interfaces

Module Export

Public Sub Main()

End Sub

End Module
";
                }
            }
        }

    }
}

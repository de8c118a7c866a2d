/*
 * Builds a script assembly and links host objects into it. The first constructor collects
 * references from the parameters and the module code of a package and every package it references.
 * It then adds a generated globals class with one shared field per exposed object. Compile
 * compiles and runs the engine and, on success, stores each object's Link in its field. The second
 * constructor rebuilds from a CompiledState, treating it as compiled and filling the fields at
 * once; GetCompiledState hands the engine on, after which the finalizer leaves it open.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Xml;
using TorreNia.LanveMex.script.engine;
using strings = TorreNia.LanveMex.scripting.Resources.strings;
using log4net;
using TorreNia.LanveMex.script;



namespace TorreNia.LanveMex.script.engine
{
	/// <summary>
	/// Summary description for Compiler.
	/// </summary>
	public class Compiler
	{
		private string m_RefPath = string.Empty;
		private string m_RootNamespace = string.Empty;
		/// <summary>
		/// Set by GetCompiledState; once true, the finalizer does not close the engine, because a
		/// CompiledState now refers to it.
		/// </summary>
		private bool CompiledStateReturned;

		public CompiledState GetCompiledState()
		{
			CompiledStateReturned = true;
			return new CompiledState(engine);
		}

		#region properties
		/// <summary>
		/// returnes our compiled assebmly or null if compilation failed
		/// </summary>
		public Assembly CompiledAssembly
		{
			get
			{
				// m_IsCompiled becomes true only through a successful Compile or the CompiledState
				// constructor.
				if(m_IsCompiled)
					return engine.GetAssembly();
				else
					return null;
			}
		}

		/// <summary>
		/// if called befor compilation - returns list of warnings
		/// if called after compilation - returns list of warnings and compilation errors
		/// if called before compilation and after compilation failed - 
		/// returns list of warnings ane compilation errors
		/// </summary>
		public ScriptError[] Errors
		{
			get
			{
				return engine.Errors;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public Compiler(XmlDocument doc, string packageID, ParamArray Params, string default_namespace, string ref_path)
		{
			m_RootNamespace = default_namespace;
			m_ExposedObjects = Params;

			string parentFolder = common.config.ConfigManager.GetMethodSettingsFolder();

			string baseFolder = System.IO.Path.Combine(parentFolder, "scripts");

			engine = new ScriptingEngine("Compile", default_namespace);
			m_RefPath = ref_path;

			// Reference entries add their assembly directly; every other entry adds the references
			// ReferenceCache derives from its LinkType.
			ReferenceCache refs = new ReferenceCache();

			foreach (ParamArray p in Params)
			{
				if(p.ParamKind == ParamKind.Reference)
				{
					refs.AddAssembly(p.assy);
				}
				else
				{
					refs.AddReferencesForType(p.LinkType);
				}
			}

			foreach (Assembly assy in refs.Assemblies)
			{
				engine.AddReference(assy);
			}

			// Module code is added first, then the globals class; nothing is compiled until
			// Compile is called.
			GetAllCode(packageID, doc);

			// сгенерировать контейнер объектов
			GenerateGlobalsContainer(m_ExposedObjects, engine);
		}

		public Compiler(CompiledState state, ParamArray Params, string default_namespace)
		{
			this.engine = state.engine;
			m_ExposedObjects = Params;
			m_RootNamespace = default_namespace;
			m_IsCompiled = true;
			// Params must use the names that were used when the assembly was generated, because a
			// name missing from globals makes GetField return null.
			FillGlobalsContainer(Params, CompiledAssembly);
		}

		/// <summary>
		/// get rid of our stuff
		/// </summary>
		~Compiler()
		{
			// Dispose also closes the engine and sets it to null, so this null check prevents a
			// second Close.
			if(this.engine != null && !CompiledStateReturned)
			{
				this.engine.Close();
				this.engine = null;
			}
		}
		#endregion

		#region Work with code
		/// <summary>
		/// Package IDs whose code has already been gathered.
		/// </summary>
		private System.Collections.ArrayList m_VisitedPackages = new System.Collections.ArrayList();

		/// <summary>
		/// Recurses through Reference children; a package already visited is skipped.
		/// </summary>
		private void GetAllCode(string ID, XmlDocument doc)
		{
			// Prevents endless recursion: if packages A and B reference each other, each one is
			// read once.
			if (m_VisitedPackages.Contains(ID))
				return;
			m_VisitedPackages.Add(ID);
			XmlNodeList pkgs = doc.GetElementsByTagName(ConstNames.NodeNames.nPackage);//выбираем все пакеты

			foreach (XmlNode pkg in pkgs)
			{
				// GetElementsByTagName returns Package elements at any depth, and each one is
				// matched on its ID attribute.
				if (pkg.Attributes[ConstNames.AttributeNames.aID].Value == ID)
				{
					foreach (XmlNode mod in pkg.ChildNodes)
					{
						if (mod.Name == ConstNames.NodeNames.nModule)
						{
							// A Module with a non-empty File attribute is read from disk;
							// otherwise its inner text is the code. In both cases the module name
							// comes from the header in the code.
							if ( mod.Attributes[ConstNames.AttributeNames.aFile].Value != "" )
							{
								string src_file_name = string.Empty;
								string fn = mod.Attributes[ConstNames.AttributeNames.aFile].Value;
								
								if(System.IO.Path.IsPathRooted(fn))
								{
									src_file_name = fn;
								}
								else
								{
									// A relative File is combined with ref_path and made absolute
									// with GetFullPath.
									src_file_name = System.IO.Path.GetFullPath(System.IO.Path.Combine(m_RefPath, fn));
								}

								string code = string.Empty;

								System.IO.StreamReader _file = new System.IO.StreamReader(src_file_name);
								try
								{
									// The text is read only to find the module name; the engine is
									// given the file path.
									code = _file.ReadToEnd();
								}
								finally
								{
									if (_file != null)
									{
										_file.Dispose();
									}
								}

								engine.AddClassFile(GetModuleName(code), src_file_name);
							}
							else
								engine.AddClassCode(GetModuleName(mod.InnerText), mod.InnerText);
						}
						// Reference children are followed through their Ref attribute, and their
						// modules go into the same engine.
						if(mod.Name == ConstNames.NodeNames.nReference)
							GetAllCode(mod.Attributes[ConstNames.AttributeNames.aRef].Value, doc);
					}
				}
			}
		}

		public void Dispose()
		{
			engine.Close();
			engine = null;
		}


		/// <summary>
		/// Finds the first "Module" anywhere in the text and returns the rest of that line,
		/// trimmed; for example, "Module Calc\r\n" gives "Calc". The match is case-sensitive and
		/// not limited to whole words, so an earlier "Module" inside a comment or identifier is
		/// used instead. Text with no "Module" throws, and a header with no newline after it reads
		/// past the end and throws IndexOutOfRangeException.
		/// </summary>
		public static string GetModuleName(string Code)
		{
			string Module = "Module";
			int mIndex = Code.IndexOf(Module, 0, Code.Length);

			if (mIndex == -1)
				throw new Exception("Не найден заголовок модуля");

			mIndex += Module.Length;
			string Name = string.Empty;

			for (; Code[mIndex] != '\n'; mIndex++)
			{
				Name += Code[mIndex];
			}

			return Name.Trim();
		}
		#endregion

		#region Compilation

		private bool m_IsCompiled = false;
		private ScriptingEngine engine;
		private ParamArray m_ExposedObjects;

		/// <summary>
		/// Any exception from Compile, Run or filling the globals is caught below, and the result
		/// is then false.
		/// </summary>
		public bool Compile()
		{
			try
			{
				if (engine.Compile())
				{
					engine.Run();
					m_IsCompiled = true;
					FillGlobalsContainer(m_ExposedObjects, CompiledAssembly);
				}
				else
				{
  					m_IsCompiled = false;
				}
			}
			catch (Exception ex)
			{
				// An exception is logged and swallowed; the result is false.
				LogManager.GetLogger(typeof(Compiler)).Error(ex);
				m_IsCompiled = false;
			}
			return m_IsCompiled;
		}

		/// <summary>
		/// Produces VB source for a class named globals with one Public Shared field for each
		/// direct child that is an object reference, adds it to the engine under the name globals,
		/// and returns the text. For Name "Log" with LinkType System.String, the field line reads "
		/// Public Shared Log as System.String". Duplicate names give a compile error, and with no
		/// matching entries the class has no fields.
		/// </summary>
		public static string GenerateGlobalsContainer(ParamArray globals, ScriptingEngine engine)
		{
			string classTemplate =
				"Public Class globals" + System.Environment.NewLine +
				"  {0}" + System.Environment.NewLine +
				"End Class" + System.Environment.NewLine;

			string fieldTemplate = "  Public Shared {0} as {1}" + System.Environment.NewLine;

			string fields = string.Empty;

			foreach (ParamArray param in globals)
			{
				if (param.IsObjectReference())
				{
					fields += string.Format(fieldTemplate, param.Name, param.LinkType);
				}
			}

			string code = string.Format(classTemplate, fields);
			engine.AddClassCode("globals", code);

			return code;
		}

		public static void FillGlobalsContainer(ParamArray globals, Assembly compiledAssembly)
		{
			string name = "globals";
			// GetType returns null when no type has exactly this full name, and the method then
			// throws.
			Type t = compiledAssembly.GetType(name);

			if (t == null)
			{
				throw new InvalidOperationException(
					string.Format(common.verification.StringsVerifier.ExceptionComment("class {0} not found in compiled assembly!"), name));
			}

			foreach (ParamArray param in globals)
			{
				if (param.IsObjectReference())
				{
					FieldInfo fi = t.GetField(param.Name);
					// The target is null because the fields are Shared; the object stays in the
					// field for all code in the assembly.
					fi.SetValue(null, param.Link);
				}
			}
		}
		#endregion
	}

}

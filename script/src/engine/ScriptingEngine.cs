using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;

namespace TorreNia.LanveMex.script.engine
{
	/// <summary>
	/// Compiles the Visual Basic .NET modules of a script into one in-memory assembly (Roslyn's VB
	/// compiler; Mono ships none). The types keep no root namespace, so a module "Presentation" is
	/// found as "Presentation". The default namespace and every added class are imported into all
	/// modules, so the shared fields of the generated "globals" class are seen by their names.
	/// </summary>
	public class ScriptingEngine
	{
		private static ILog log = LogManager.GetLogger(typeof(ScriptingEngine));

		private string m_Name;
		private string m_DefaultNamespace;
		private List<string> m_ReferencePaths = new List<string>();
		private List<SyntaxTree> m_Trees = new List<SyntaxTree>();
		private Dictionary<SyntaxTree, string> m_ClassNames = new Dictionary<SyntaxTree, string>();
		private List<ScriptError> m_Errors = new List<ScriptError>();
		private byte[] m_Image;
		private Assembly m_Assembly;

		public ScriptingEngine(string name, string defaultNamespace)
		{
			m_Name = name;
			m_DefaultNamespace = defaultNamespace;
			AddReference(typeof(object).Assembly);
			AddReference(typeof(Uri).Assembly);
			AddReference(typeof(Microsoft.VisualBasic.Constants).Assembly);
		}

		/// <summary>
		/// Assemblies without a file (dynamic or loaded from memory) cannot be referenced and are
		/// skipped.
		/// </summary>
		public void AddReference(Assembly assy)
		{
			if (assy == null || assy.IsDynamic || string.IsNullOrEmpty(assy.Location))
				return;
			if (!m_ReferencePaths.Contains(assy.Location))
				m_ReferencePaths.Add(assy.Location);
		}

		public void AddClassCode(string className, string code)
		{
			AddTree(className, VisualBasicSyntaxTree.ParseText(code, null, className));
		}

		public void AddClassFile(string className, string filePath)
		{
			AddTree(className, VisualBasicSyntaxTree.ParseText(File.ReadAllText(filePath), null, filePath));
		}

		private void AddTree(string className, SyntaxTree tree)
		{
			m_Trees.Add(tree);
			m_ClassNames[tree] = className;
		}

		/// <summary>
		/// Warnings and errors of the compilation go to Errors; true when an image was produced.
		/// </summary>
		public bool Compile()
		{
			List<MetadataReference> refs = new List<MetadataReference>();
			foreach (string path in m_ReferencePaths)
				refs.Add(MetadataReference.CreateFromFile(path));

			List<GlobalImport> imports = new List<GlobalImport>(GlobalImport.Parse("System", "Microsoft.VisualBasic"));
			if (!string.IsNullOrEmpty(m_DefaultNamespace))
				imports.Add(GlobalImport.Parse(m_DefaultNamespace));
			foreach (string className in new HashSet<string>(m_ClassNames.Values))
				imports.Add(GlobalImport.Parse(className));

			VisualBasicCompilationOptions options = new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary)
				.WithGlobalImports(imports)
				.WithOptionStrict(OptionStrict.Off)
				.WithOptionInfer(true);
			VisualBasicCompilation compilation = VisualBasicCompilation.Create(
				m_Name + "_" + Guid.NewGuid().ToString("N"), m_Trees, refs, options);

			m_Errors.Clear();
			using (MemoryStream ms = new MemoryStream())
			{
				Microsoft.CodeAnalysis.Emit.EmitResult result = compilation.Emit(ms);
				foreach (Diagnostic d in result.Diagnostics)
				{
					if (d.Severity == DiagnosticSeverity.Error || d.Severity == DiagnosticSeverity.Warning)
						m_Errors.Add(MakeError(d));
				}
				m_Image = result.Success ? ms.ToArray() : null;
				return result.Success;
			}
		}

		private ScriptError MakeError(Diagnostic d)
		{
			string className = string.Empty;
			string lineText = string.Empty;
			int line = 0, column = 0;
			if (d.Location.IsInSource)
			{
				FileLinePositionSpan span = d.Location.GetLineSpan();
				line = span.StartLinePosition.Line + 1;
				column = span.StartLinePosition.Character;
				m_ClassNames.TryGetValue(d.Location.SourceTree, out className);
				lineText = d.Location.SourceTree.GetText().Lines[span.StartLinePosition.Line].ToString();
			}
			CompilerError err = new CompilerError(className, line, column, d.Id, d.GetMessage());
			err.IsWarning = d.Severity == DiagnosticSeverity.Warning;
			return ScriptError.Create(err, className, lineText);
		}

		/// <summary>
		/// Loads the compiled image; after a failed Compile there is nothing to load.
		/// </summary>
		public void Run()
		{
			if (m_Image == null)
				throw new InvalidOperationException("Script is not compiled");
			m_Assembly = Assembly.Load(m_Image);
			log.DebugFormat("Script assembly '{0}' loaded.", m_Assembly.FullName);
		}

		public Assembly GetAssembly()
		{
			return m_Assembly;
		}

		public ScriptError[] Errors
		{
			get { return m_Errors.ToArray(); }
		}

		/// <summary>
		/// Drops the sources and the image. The loaded assembly stays, because a CompiledState
		/// handed out earlier still runs it.
		/// </summary>
		public void Close()
		{
			m_Trees.Clear();
			m_ClassNames.Clear();
			m_Image = null;
		}
	}
}

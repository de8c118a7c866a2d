/*
 * Holds one compiler diagnostic for a script module in a form that the editor and the log can use.
 * It is built from a CodeDom CompilerError, and Create can replace the file name with a class or
 * module name and add the text of the offending line. ToString puts a localized warning or error
 * word in front of the location, description and line text. Log sends the error to a log4net
 * logger at Warn or Error level, depending on its severity.
 */
using System.CodeDom;
using Microsoft.VisualBasic;
using System.CodeDom.Compiler;
using TorreNia.LanveMex.scripting.Resources;
using strings = TorreNia.LanveMex.scripting.Resources.strings;

namespace TorreNia.LanveMex.script.engine
{
	/// <summary>
	/// Summary description for ScriptError.
	/// </summary>
	public class ScriptError
	{
		
			
		public enum ErrorSeverity { Warning, Error}


		#region Fields

		private int m_Line;
		private string m_Number;
		private ErrorSeverity m_Severity;
		private int m_StartColumn;
		private int m_EndColumn;
		private string m_LineText = string.Empty;
		private string m_SourceItemName = string.Empty;
		private string m_SourceMoniker = string.Empty;
		private string m_Description = string.Empty;

		#endregion

		public void Log(log4net.ILog log)
		{
			// Everything that is not Error, namely Warning, is logged with Warn.
			if(Severity == ErrorSeverity.Error)
				log.Error(this);
			else
				log.Warn(this);
		}

		public override string ToString()
		{
			string mssg = strings.warning_in_module;

			if(ErrorSeverity.Error == Severity)
				mssg = strings.error_in_module;

			return mssg + " " + string.Format("{0}({1}, {2}): {3} - [{4}]",SourceItemName, Line, StartColumn, Description, LineText);
		}

		public static ScriptError Create(CompilerError err, string classOrModuleName, string errorLineContent)
		{
			ScriptError error = new ScriptError(err);

			error.m_SourceItemName = classOrModuleName;
			error.m_LineText = errorLineContent;

			return error;
		}

		public ScriptError(CompilerError err)
		{
			m_Number = err.ErrorNumber;
			m_Line = err.Line;
			// LineText starts empty; only Create fills it.
			m_LineText = string.Empty;
			// The start column is the CompilerError column plus one, and the end column is always
			// one further, so the span covers one character; column 4 gives 5 to 6.
			m_StartColumn = err.Column + 1;
			m_EndColumn = err.Column + 2;
			m_Description = err.ErrorText;


			m_Severity = err.IsWarning ? ErrorSeverity.Warning : ErrorSeverity.Error;
			m_SourceMoniker = string.Empty;
			// Starts as the compiler's file name; Create overwrites it with the class or module
			// name.
			m_SourceItemName = err.FileName;
		}
	
		#region Properties
		public int Line
		{
			get{return m_Line;}
		}
		public string LineText
		{
			get{return m_LineText;}
		}
		public string SourceItemName
		{
			get{return m_SourceItemName;}
		}
		public string SourceMoniker
		{
			get{return m_SourceMoniker;}
		}
		public string Number
		{
			get{return m_Number;}
		}
		public string Description
		{
			get{return m_Description;}
		}
		public ErrorSeverity Severity
		{
			get{return m_Severity;}
		}
		public int StartColumn
		{
			get{return m_StartColumn;}
		}
		public int EndColumn
		{
			get{return m_EndColumn;}
		}
		#endregion
	}
}

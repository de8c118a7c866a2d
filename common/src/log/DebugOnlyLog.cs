using System;
using System.Diagnostics;
using log4net;

namespace TorreNia.LanveMex.common.log
{
	/// <summary>
	/// Debug messages that exist only in DEBUG builds: in a release build the compiler drops the
	/// calls together with the evaluation of their arguments.
	/// </summary>
	public class DebugOnlyLog
	{
		private readonly ILog m_Log;

		public DebugOnlyLog(ILog log)
		{
			m_Log = log;
		}

		[Conditional("DEBUG")]
		public void Debug(object message)
		{
			m_Log.Debug(message);
		}

		[Conditional("DEBUG")]
		public void Debug(object message, Exception exception)
		{
			m_Log.Debug(message, exception);
		}

		[Conditional("DEBUG")]
		public void DebugFormat(string format, params object[] args)
		{
			m_Log.DebugFormat(format, args);
		}
	}
}

/*
 * LogImpl is built on a private ILogger that forwards each call to the wrapped logger only while
 * its flag is set. The public Enabled property reads and writes that same flag, so one switch
 * governs every logging method the wrapper inherits.
 */
using System;
using log4net;
using log4net.Core;
using log4net.Repository;

namespace TorreNia.LanveMex.common.log
{
	/// <summary>
	/// A log4net logger that can be switched off: while Enabled is false nothing is logged and
	/// every Is...Enabled reads false.
	/// </summary>
	public class LogWrapper : LogImpl, ICustomLogger
	{
		private readonly SwitchedLogger m_Switch;

		public LogWrapper(ILog log) : this(new SwitchedLogger(log.Logger))
		{
		}

		/// <summary>
		/// The private constructor keeps the same SwitchedLogger instance that LogImpl logs
		/// through, so Enabled acts on the logger actually in use.
		/// </summary>
		private LogWrapper(SwitchedLogger logger) : base(logger)
		{
			m_Switch = logger;
		}

		public bool Enabled
		{
			get { return m_Switch.Enabled; }
			set { m_Switch.Enabled = value; }
		}

		private class SwitchedLogger : ILogger
		{
			private readonly ILogger m_Logger;
			/// <summary>
			/// Volatile so a change made on one thread is seen by threads that are logging.
			/// </summary>
			public volatile bool Enabled = true;

			public SwitchedLogger(ILogger logger)
			{
				m_Logger = logger;
			}

			public string Name
			{
				get { return m_Logger.Name; }
			}

			public ILoggerRepository Repository
			{
				get { return m_Logger.Repository; }
			}

			public void Log(Type callerStackBoundaryDeclaringType, Level level, object message, Exception exception)
			{
				if (Enabled)
					m_Logger.Log(callerStackBoundaryDeclaringType, level, message, exception);
			}

			public void Log(LoggingEvent logEvent)
			{
				if (Enabled)
					m_Logger.Log(logEvent);
			}

			/// <summary>
			/// LogImpl's Is...Enabled checks come through here.
			/// </summary>
			public bool IsEnabledFor(Level level)
			{
				return Enabled && m_Logger.IsEnabledFor(level);
			}
		}
	}
}

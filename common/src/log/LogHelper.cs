/*
 * Sets up and drives log4net for the application. It offers console or file appenders with an Info
 * threshold, and a per-executable log file in the product settings folder whose size is capped by
 * a value in a configuration node. It also writes session start and end banners and can silence
 * one logger on the appenders that already exist. The file appender code picks a usable file name
 * by retrying on IOException and clears the file when it exceeds the maximum. Appender errors go
 * to standard error through a nested handler. The maximum is read from and written to the node
 * that the shared configurator returns for this type.
 */
using System;
using System.Reflection;
using System.IO;
using System.Text;
using log4net;
using log4net.Config;
using log4net.Layout;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Core;


using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.verification;


namespace TorreNia.LanveMex.common.log
{
	public class LogHelper
	{
        /// <summary>
        /// Fetched once when the type initialises; when null, GetMaxLogFileLength uses the default
        /// and SetMaxLogFileLength does nothing.
        /// </summary>
        private static INode ConfigNode = ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(LogHelper));
        private static string MaxLogFileLength_Name = "MaxLogFileLength";
        /// <summary>
        /// 4 * 1024 * 1024 = 4,194,304 bytes.
        /// </summary>
        private static long MaxLogFileLength_Default = 4 * 1024 * 1024; // 4M

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(LogHelper));

        /// <summary>
        /// Every overload joins its parts with newlines and ends in Console.Error, so appender
        /// failures never go back into log4net.
        /// </summary>
        private class log4netErrorHandler : IErrorHandler
        {
            public void Error(string message, Exception e, ErrorCode errorCode)
            {
                String err_log_string;

                err_log_string = message + Environment.NewLine +
                                      errorCode.ToString() + Environment.NewLine +
                                      e.Message + Environment.NewLine +
                                      e.Source + Environment.NewLine +
                                      e.StackTrace;

                Error(err_log_string);
            }
            public void Error(string message, Exception e)
            {
                String err_log_string;

                err_log_string = message + Environment.NewLine +
                                      e.Message + Environment.NewLine +
                                      e.Source + Environment.NewLine +
                                      e.StackTrace;

                Error(err_log_string);
            }
            public void Error(string message)
            {
                Console.Error.WriteLine(message);
            }
        }

        public static void SetDefaultThreshold(AppenderSkeleton appender)
        {
            // With an Info threshold, Debug events sent to the appender are dropped.
            appender.Threshold = Level.Info;
        }

        public static void ConfigureLogFileForCurrentExecutable()
        {
            BasicConfigurator.Configure(GetLogFileAppenderForCurrentExecutable());
        }

        public static void ConfigureConsoleLogger()
        {
            ConsoleAppender appender = new ConsoleAppender();
            appender.Layout = new PatternLayout("[%t] %-5p %c - %m%n");
            SetDefaultThreshold(appender);
            // Options must be activated after the layout and threshold are set, before the
            // appender is handed to the configurator.
            appender.ActivateOptions();

            BasicConfigurator.Configure(appender);
        }

        /// <summary>
        /// Tries exe.log first, then exe_1.log through exe_101.log. After that, each retry uses a
        /// new GUID suffix. Only IOException moves on to the next name; other exceptions propagate,
        /// as do a missing folder or drive. Otherwise the loop ends only when an appender has been created.
        /// </summary>
        public static log4net.Appender.IAppender GetLogFileAppenderForCurrentExecutable()
        {
            IAppender logFile = null;
            ILayout layout = GetDefaultLogFileLayout();

            int iCount = 0;
            string suffix = String.Empty;
            string logFileName = String.Empty;

            string LogFolder = ConfigManager.GetBaseSettingsFolderForCurrentProduct();
            string exe_name = ConfigManager.GetExecutableName();
            while (logFile == null)
            {
                try
                {
                    logFileName = Path.Combine(LogFolder, exe_name + suffix + ".log");
                    // check the size of the log, if over maximum clear it
                    using (FileStream rawLog = File.OpenWrite(logFileName))
                    {
                        if (rawLog.Length > GetMaxLogFileLength())
                            rawLog.SetLength(0);
                    }

                    // log stream is already given full control to all in our test app it seems.
                    // but it is not so during the installation and the installed version of the soft.
                    // there, logging backs up if we do not do this:
                    utils.FileHelpers.AddFullControlPermissionsForEveryone(logFileName);

                    FileAppender fLog = new FileAppender();
                    fLog.File = logFileName;
                    fLog.AppendToFile = true;
                    fLog.Layout = layout;
                    fLog.Encoding = System.Text.Encoding.UTF8;
                    // Each event is flushed at once, so the file is current even if the process
                    // ends abruptly.
                    fLog.ImmediateFlush = true;
                    fLog.ErrorHandler = new log4netErrorHandler();

                    SetDefaultThreshold(fLog);
                    fLog.ActivateOptions();

                    logFile = fLog;
                }
                catch (DirectoryNotFoundException)
                {
                    throw;
                }
                catch (DriveNotFoundException)
                {
                    throw;
                }
                catch (IOException)
                {
                    if (iCount > 100)
                        suffix = "_" + Guid.NewGuid().ToString();
                    else
                        suffix = String.Format("_{0}", ++iCount);

                    continue;
                }

                // Reached only after the appender is built; every IOException path continues the
                // loop instead.
                break;
            }

            return logFile;
        }

        private static ILayout GetDefaultLogFileLayout()
        {
            // Milliseconds since start padded to six columns, then thread, level, logger name,
            // nested context and message.
            return new PatternLayout("%-6r [%t] %-5p %c %x - %m%n"); // increased column width from 4 to 6 characters 
        }

        public static long GetMaxLogFileLength()
        {
            long max_file_lenght = MaxLogFileLength_Default;
            if (ConfigNode != null)
            {
                // Reads the stored maximum with the default as fallback. When the result equals
                // the default, it writes the default back into the node, without saving.
                max_file_lenght = ConfigNode.GetValue(MaxLogFileLength_Name, MaxLogFileLength_Default);
                if (max_file_lenght == MaxLogFileLength_Default)
                    ConfigNode.SetValue(MaxLogFileLength_Name, MaxLogFileLength_Default);
            }
            return max_file_lenght;
        }

        public static void SetMaxLogFileLength(long MaxLength)
        {
            if (ConfigNode != null)
            {
                // Stores the new maximum and saves the node so it persists; the size check runs
                // only when the file appender is next created.
                ConfigNode.SetValue(MaxLogFileLength_Name, MaxLength);
                ConfigNode.Save();
            }
        }

        public static void LogSessionEnd(log4net.ILog logger)
        {
            DateTime curdate = System.DateTime.Now;
            // Date in "dd MMMM yyyy" form and time in the current culture's long time pattern,
            // followed by a separator line and blank lines.
            string str = string.Format(StringsVerifier.LoggedDebugString("Application exited {0}, at {1}.\r\n\r\n--------------------------------------------------------------------------\r\n\r\n\r\n\r\n"),
                                        curdate.ToString("dd MMMM yyyy"),
                                        curdate.ToString("T")
                                        );
            logger.Info(str);
        }

        public static void LogSessionBegin(log4net.ILog logger)
        {
            DateTime curdate = System.DateTime.Now;
            String str = string.Format(StringsVerifier.LoggedString("Application started {0}, at {1}.\r\n\r\n"),
                                        curdate.ToString("dd MMMM yyyy"),
                                        curdate.ToString("T")
                                        );
            System.Reflection.Assembly ea = System.Reflection.Assembly.GetEntryAssembly();
            // CodeBase is a URI; GetFileName keeps its last segment, the executable's file name.
            string ExeName = ea.GetName().CodeBase;
            ExeName = System.IO.Path.GetFileName(ExeName);
            Version ExeVer = ea.GetName().Version;
            // Four dotted parts, as in 1.2.3.4.
            string strVer = String.Format("{0}.{1}.{2}.{3}", ExeVer.Major, ExeVer.Minor, ExeVer.Build, ExeVer.Revision);
            string strMsg = string.Format(StringsVerifier.LoggedString("Executable: {0}, version {1}.\r\n\r\n"), ExeName, strVer);
            
            logger.Info(str);
            logger.Info(strMsg);
        }

        public delegate void LogType(object o);

        /// <summary>
        /// Passes the exception to func only when one is given, as in Log(ex, log.Error).
        /// </summary>
        public static void Log(Exception x, LogType func)
        {
            if (func != null)
                func(x);
        }

        public static void ShutdownLogSystem()
        {
            // Closes the appenders of all repositories, flushing what they hold.
            LogManager.Shutdown();
        }

        public static void ConfigureConsoleLoggerWithTimestamp()
        {
            ConsoleAppender appender = new ConsoleAppender();
            appender.Layout = new PatternLayout("%date [%t] %-5p %c - %m%n");
            SetDefaultThreshold(appender);
            appender.ActivateOptions();

            BasicConfigurator.Configure(appender);
        }

        /// <summary>
        /// Denies logging messages to a specified Logger for all existing appenders (which are
        /// based on log4net.Appender.AppenderSkeleton though)
        /// </summary>
        /// <param name="logger_name">Logger fully particular name to be silenced (not hierarchical one!)</param>
        public static void DenyLoggerByName(String logger_name)
        {
            // AcceptOnMatch false makes a match deny the event; the same filter instance is added
            // to every appender below.
            log4net.Filter.LoggerMatchFilter lml_filter = new log4net.Filter.LoggerMatchFilter();
            lml_filter.LoggerToMatch = logger_name;
            lml_filter.AcceptOnMatch = false;

            lml_filter.ActivateOptions();

            foreach (log4net.Repository.ILoggerRepository repos in
                log4net.LogManager.GetAllRepositories())
            {
                foreach(log4net.Appender.IAppender appndr in
                    repos.GetAppenders())
                {
                    log4net.Appender.AppenderSkeleton fully_defined_appender =
                        appndr as log4net.Appender.AppenderSkeleton;
                    // Only AppenderSkeleton-derived appenders get the filter, since AddFilter is
                    // defined there.
                    if ( fully_defined_appender != null )
                    {
                        fully_defined_appender.AddFilter(lml_filter);
                        // Options are activated again after the filter is added to each appender.
                        fully_defined_appender.ActivateOptions();
                    }
                }
            }

            log.DebugFormat(StringsVerifier.LoggedDebugString("Logger '{0}' denied for all existing appenders based on log4net.Appender.AppenderSkeleton. (But not for any appenders created in the future!)"), logger_name);
        }
    }
}

/*
 * Creates log4net loggers, looked up by name or by type, and wraps them either in LogWrapper,
 * returned as ICustomLogger, or in DebugOnlyLog. Each call creates a new wrapper, although log4net
 * returns the same underlying logger for the same name.
 */
using System;
using log4net;

namespace TorreNia.LanveMex.common.log
{
    public static class CustomLoggerFactory
    {
        public static ICustomLogger GetCustomLogger(string name)
        {
            return new LogWrapper(LogManager.GetLogger(name));
        }

        public static ICustomLogger GetCustomLogger(Type type)
        {
            return new LogWrapper(LogManager.GetLogger(type));
        }

        public static DebugOnlyLog GetConditionalDebugLogger(string name)
        {
            return new DebugOnlyLog(LogManager.GetLogger(name));
        }

        public static DebugOnlyLog GetConditionalDebugLogger(Type type)
        {
            return new DebugOnlyLog(LogManager.GetLogger(type));
        }
    }
}

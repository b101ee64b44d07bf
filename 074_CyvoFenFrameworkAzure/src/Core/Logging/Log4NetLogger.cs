/*
 * Adapts Common.Logging's AbstractLogger to log4net. The Is*Enabled checks ask the wrapped log4net
 * ILogger directly, and WriteInternal converts the Common.Logging level and writes the message and
 * exception through that same logger.
 */
using System;
using Common.Logging;
using Common.Logging.Factory;
using log4net.Core;

namespace CyvoFen.Framework.Core.Logging
{
    /// <summary>
    /// Common.Logging logger over a log4net logger.
    /// </summary>
    internal class Log4NetLogger : AbstractLogger
    {
        /// <summary>
        /// Passed to ILogger.Log as the caller's stack boundary, so log4net's location information
        /// reports the method that called into this adapter rather than the adapter itself.
        /// </summary>
        private static readonly Type DeclaringType = typeof(Log4NetLogger);

        private readonly ILogger _logger;

        public Log4NetLogger(log4net.ILog log)
        {
            // Keeps the ILog's underlying ILogger, because that interface has a Log method that
            // takes an explicit level, a boundary type and an exception.
            _logger = log.Logger;
        }

        public override bool IsTraceEnabled => _logger.IsEnabledFor(Level.Trace);

        public override bool IsDebugEnabled => _logger.IsEnabledFor(Level.Debug);

        public override bool IsInfoEnabled => _logger.IsEnabledFor(Level.Info);

        public override bool IsWarnEnabled => _logger.IsEnabledFor(Level.Warn);

        public override bool IsErrorEnabled => _logger.IsEnabledFor(Level.Error);

        public override bool IsFatalEnabled => _logger.IsEnabledFor(Level.Fatal);

        protected override void WriteInternal(LogLevel level, object message, Exception exception)
        {
            _logger.Log(DeclaringType, ToLevel(level), message, exception);
        }

        /// <summary>
        /// Maps each level by name. Any other value, such as LogLevel.Off, falls to Level.Off, so
        /// messages at that level are written at Off.
        /// </summary>
        private static Level ToLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.All:
                    return Level.All;
                case LogLevel.Trace:
                    return Level.Trace;
                case LogLevel.Debug:
                    return Level.Debug;
                case LogLevel.Info:
                    return Level.Info;
                case LogLevel.Warn:
                    return Level.Warn;
                case LogLevel.Error:
                    return Level.Error;
                case LogLevel.Fatal:
                    return Level.Fatal;
                default:
                    return Level.Off;
            }
        }
    }
}

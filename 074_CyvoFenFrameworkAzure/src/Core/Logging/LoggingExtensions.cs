using Common.Logging;

namespace CyvoFen.Framework.Core.Logging
{
    /// <summary>
    /// this.Log() gives a logger named after the caller's type; Log(name) a logger of that name.
    /// Both write through log4net, so its configured loggers and appenders apply.
    /// </summary>
    public static class LoggingExtensions
    {
        public static ILog Log<T>(this T obj)
        {
            return new Log4NetLogger(log4net.LogManager.GetLogger(typeof(T)));
        }

        public static ILog Log<T>(this T obj, string loggerName)
        {
            return new Log4NetLogger(log4net.LogManager.GetLogger(typeof(T).Assembly, loggerName));
        }
    }
}

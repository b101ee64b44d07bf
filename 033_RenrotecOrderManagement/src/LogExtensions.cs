/*
 * Gives any object a logger for the web-ordering transaction log and finds the folder that log's
 * file is written to. The folder lookup scans all log4net repositories for a file appender with a
 * fixed name and keeps the result in a static field shared by all callers.
 */
using Common.Logging;
using CyvoFen.Framework.Core.Logging;
using System.IO;
using System.Linq;

namespace Renrotec.OrderManagement
{
    public static class LogExtensions
    {
        public static ILog LogWebOrderingTransaction<T>(this T obj)
        {
            // Passes the fixed transaction log name to the receiver's Log extension, whatever the
            // receiver's type.
            return obj.Log(WebOrderingTransactionLogName);
        }

        /// <summary>
        /// The folder of the file the web-ordering transaction appender writes; null when no such
        /// appender is configured.
        /// </summary>
        public static string GetWebOrderingTransactionLogDirectory(this ILog log)
        {
            if (LogLocation == null)
            {
                var appender = log4net.LogManager.GetAllRepositories()
                    .SelectMany(repository => repository.GetAppenders())
                    .OfType<log4net.Appender.FileAppender>()
                    .FirstOrDefault(a => a.Name == WebOrderingTransactionAppenderName);
                // When no such appender exists, null is stored, so the search runs again on the
                // next call.
                LogLocation = appender != null ? Path.GetDirectoryName(appender.File) : null;
            }
            return LogLocation;
        }

        private static string LogLocation;

        private static string WebOrderingTransactionLogName = "WebOrderingTransaction";
        private static string WebOrderingTransactionAppenderName = "WebOrderingTransactionAppender";
    }
}

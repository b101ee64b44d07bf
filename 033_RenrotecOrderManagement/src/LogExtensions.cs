using Common.Logging;
using CyvoFen.Framework.Core.Logging;

namespace Renrotec.OrderManagement
{
    public static class LogExtensions
    {
        public static ILog LogWebOrderingTransaction<T>(this T obj)
        {
            // Routes the entry to the logger named by WebOrderingTransactionLogName instead of a
            // logger for the caller's own type, so all web-ordering transactions share one log.
            return obj.Log(WebOrderingTransactionLogName);
        }

        private static string LogLocation;

        private static string WebOrderingTransactionLogName = "WebOrderingTransaction";
        private static string WebOrderingTransactionAppenderName = "WebOrderingTransactionAppender";
    }
}

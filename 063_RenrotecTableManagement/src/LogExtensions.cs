/*
 * Lets any object fetch its web table transaction logger by handing a fixed log name to a Log
 * extension method.
 */
using System;
using Common.Logging;
using CyvoFen.Framework.Core;
using CyvoFen.Framework.Core.Logging;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using Renrotec.Common;

namespace Renrotec.TableManagement
{
    public static class LogExtensions
    {
        private static string WebTableTransactionLogName = "WebTableTransaction";
        private static string WebTableTransactionAppenderName = "WebTableTransactionAppender";
        private static string LogLocation;

        #region Table Functions - IExtLogger Version

        /// <summary>
        /// Any receiver type works; the object itself and the fixed name are passed to Log
        /// unchanged.
        /// </summary>
        public static ILog LogWebTableTransaction<T>(this T obj)
        {
            return obj.Log(WebTableTransactionLogName);
        }

        #endregion

    }
}

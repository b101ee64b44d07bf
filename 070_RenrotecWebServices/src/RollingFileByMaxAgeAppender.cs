/*
 * Extends log4net's rolling file appender. Before each append, it deletes backups in the log
 * directory that match WebOrderingTransactions.*.log.* and whose last write is older than the
 * configured number of days.
 */
using System;
using System.IO;
using Renrotec.Common.Utils;
using log4net.Appender;

namespace Renrotec.WebServices
{
    public class RollingFileByMaxAgeAppender : RollingFileAppender
    {
        public RollingFileByMaxAgeAppender() { }

        protected override void AdjustFileBeforeAppend()
        {
            base.AdjustFileBeforeAppend();
            int maxAgeOfFilesInDays = ApplicationSettings.MaxAgeRollBackups;
            string[] files = Directory.GetFiles(Path.GetDirectoryName(File), "WebOrderingTransactions.*.log.*");
            foreach (var file in files)
            {
                var lastWriteTime = System.IO.File.GetLastWriteTime(file);
                // The cut-off is midnight-based. With a value of 7, any file last written before
                // midnight seven days back is deleted, however slightly older it is.
                if (lastWriteTime < DateTime.Today.AddDays(-1 * maxAgeOfFilesInDays))
                    base.DeleteFile(file);
            }
        }
    }
}

/*
 * A Quartz job that asks the local-database maintenance layer to purge WCF log records older than
 * a fixed age, with debug log lines at start and finish.
 */
using System;
using System.Reflection;
using log4net;
using Quartz;

using Renrotec.DAL.EntityFramework.LocalDatabase;

namespace Renrotec.DailyManagement.ScheduledProcesses
{
    public class PurgeWCFLogs : IJob
    {
        /// <summary>
        /// Age threshold handed to MaintenanceDal.PurgeWCFLogs; the unit is whatever that method
        /// expects.
        /// </summary>
        private const int PURGE_WCF_LOGS_OLDER_THAN = 14;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            Log.DebugFormat("WCFLogMaintenance Execute started, {0}", DateTime.Now);
            // A failed purge is logged and swallowed, so the completion line is still written and
            // nothing propagates to the scheduler.
            try
            {
                MaintenanceDal.PurgeWCFLogs(PURGE_WCF_LOGS_OLDER_THAN);
            }
            catch (Exception ex)
            {
                Log.Error("Error purging WCF Logs", ex);
            }            
            Log.DebugFormat("WCFLogMaintenance Execute Completed {0}", DateTime.Now);
        }
    }
}

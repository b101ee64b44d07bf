/*
 * Registers a Quartz job with a cron trigger that repeats every given number of minutes, or every
 * whole number of hours once the interval reaches 60. It can also fire the job once right away.
 * Errors are logged rather than thrown, so a failed registration leaves the caller running.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Quartz;

namespace TorveTec.Application.Scheduler.Extensions
{
    internal static class SchedulerExtensions
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void ScheduleJobOnNthMinutesOfAnHour<TJob>(this IScheduler scheduler, string group, string jobName, int minutes, IDictionary<string, object> dataMap = null, bool startImmediately = false) where TJob : IJob
        {
            try
            {
                if (dataMap == null) dataMap = new Dictionary<string, object>();

                IJobDetail job = JobBuilder.Create<TJob>().WithIdentity(jobName, group).StoreDurably(true).SetJobData(new JobDataMap(dataMap)).Build();
                ITrigger trigger = TriggerBuilder.Create().WithIdentity(jobName + "NthMinutesOfAnHourTrigger", group).WithSchedule(GetCronSchedule(minutes)).Build();

                Logger.InfoFormat("Scheduling {0} to repeat every {1} minute(s) of an hour.", jobName, minutes);

                // Blocks on the async Quartz call so this method stays synchronous.
                scheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();

                if (startImmediately)
                    scheduler.TriggerJob(job.Key).GetAwaiter().GetResult();
            }
            catch (Exception err)
            {
                Logger.ErrorFormat("{0} Scheduler.ScheduleJobOnNthMinutesOfAnHour error: {1}", jobName, err);
            }
        }

        private static IScheduleBuilder GetCronSchedule(int minutes)
        {
            // For example, 15 gives "0 0/15 * * * ?", which fires at minutes 0, 15, 30 and 45. 90
            // gives "0 0 0/1 * * ?", which fires hourly because integer division drops the
            // remainder. Missed firings are skipped.
            return CronScheduleBuilder.CronSchedule(minutes < 60 ? $"0 0/{minutes} * * * ?" : $"0 0 0/{(minutes/60)} * * ?").WithMisfireHandlingInstructionDoNothing();
        }
    }
}

/*
 * Wraps the default Quartz scheduler. Start registers the menu fetch job and then starts the
 * scheduler, and Stop shuts it down; both methods block until the Quartz task finishes.
 */
using TorveTec.Application.Scheduler.Extensions;
using TorveTec.Application.Scheduler.Jobs;
using Quartz;
using Quartz.Impl;
using log4net;
using System.Configuration;

namespace TorveTec.Application.Scheduler
{
    public class ScheduleManager : IScheduleManager
    {
        private readonly IScheduler _jobScheduler;
        public ScheduleManager()
        {
            _jobScheduler = StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult();
        }

        public void Start()
        {
            ScheduleTruCommerceMenuFetch();

            _jobScheduler.Start().GetAwaiter().GetResult();
        }

        public void Stop()
        {
            _jobScheduler.Shutdown().GetAwaiter().GetResult();
        }

        private void ScheduleTruCommerceMenuFetch()
        {
            int hours;
            // A missing or non-numeric TruCommerceFetchFrequencyInMin setting falls back to 0,
            // which leaves the job unscheduled; for example, "abc" gives 0 and "15" gives 15.
            if (ConfigurationManager.AppSettings["TruCommerceFetchFrequencyInMin"] == null || !int.TryParse(ConfigurationManager.AppSettings["TruCommerceFetchFrequencyInMin"], out hours))
            {
                //set default value
                hours = 0;
            }

            // Negative values are skipped just like zero.
            if (hours > 0)
            {
                _jobScheduler.ScheduleJobOnNthMinutesOfAnHour<TruCommerceFetchMenuJob>("MenuProviderJobs", "TruCommerceFetchMenuJob", hours);
            }
        }
    }
}

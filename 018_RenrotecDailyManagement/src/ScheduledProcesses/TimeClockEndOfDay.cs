/*
 * A Quartz job that uses HouseKeeping to punch out users still punched in at payroll day end. It
 * first asks the factory for a time clock manager and skips the run, logging only at debug level,
 * when none is available. The TimeClock/AutoClockOut system setting decides the auto-clock-out
 * flag passed along, and any exception is logged and swallowed.
 */
using System;
using System.Reflection;
using log4net;
using Quartz;

using Renrotec.TimeClockManagement;
using Renrotec.Common.Utils;

namespace Renrotec.DailyManagement.ScheduledProcesses
{
    public class TimeClockEndOfDay : IJob
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ITimeClockFactory _timeClockFactory;
        private readonly HouseKeeping _houseKeeping;

        public TimeClockEndOfDay(ITimeClockFactory timeClockFactory, HouseKeeping houseKeeping)
        {
            _timeClockFactory = timeClockFactory;
            _houseKeeping = houseKeeping;
        }
        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            try
            {
                Log.Debug("TimeClockEndOfDay Execute started");
                ITimeClockManager timeClockManager;
                // A false result takes the else branch, so no setting is read and no punch-out is
                // attempted.
                if (_timeClockFactory.TryGetTimeClockManager(out timeClockManager))
                {
                    var isAutoClockOutSetting = SystemSettings.Instance.GetSetting("TimeClock", "AutoClockOut");
                    // Stays false when the setting is missing.
                    var isAutoClockOut = false;
                    if (isAutoClockOutSetting != null)
                    {
                        // The match ignores case, so "True" or "TRUE" give true, while a null
                        // value becomes empty and any other text, such as "yes", gives false.
                        isAutoClockOut = (isAutoClockOutSetting.Value ?? "").ToLower().Equals("true") ? true : false;
                    }

                    _houseKeeping.PunchOutAnyUsersWhoArePunchedInAtPayrollDayEndTime(timeClockManager, isAutoClockOut);
                    Log.Debug("TimeClockEndOfDay Execute Completed");
                }
                else
                {
                    Log.Debug("Skipping TimeClockEndOfDay because no time clock is available");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception thrown during TimeClockEndOfDay.Execute()", ex);
            }

        }
    }
}

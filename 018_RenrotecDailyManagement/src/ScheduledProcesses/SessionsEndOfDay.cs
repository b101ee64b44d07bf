/*
 * A Quartz job that moves the business date on to its scheduled value through an injected
 * HouseKeeping instance, logging any failure as fatal instead of rethrowing it.
 */
using System;
using System.Reflection;
using log4net;
using Quartz;


namespace Renrotec.DailyManagement.ScheduledProcesses
{
    public class SessionsEndOfDay:IJob
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly HouseKeeping _houseKeeping;


        public SessionsEndOfDay(HouseKeeping houseKeeping)
        {
            _houseKeeping = houseKeeping;
        }

        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            // Exceptions stop here, so Quartz sees the run as finished even when the date did not
            // advance.
            try
            {
                _houseKeeping.AdvanceToScheduledCurrentBusinessDate();
            }
            catch (Exception ex)
            {
                Log.Fatal("Exception thrown during EndOfDay.Execute()", ex);
            }

        }
    }
}

/*
 * Reads business-calendar settings from the reporting service: the business day a given moment
 * falls in, the overtime rules and the end of the current pay period. Each call opens a fresh
 * client via CreateClient, creates a channel and returns the service result directly, with no
 * caching. The properties CurrentBusinessDay and OvertimeRules wrap methods, so every read is a
 * remote call. Failures are logged and rethrown, except in GetCurrentPayPeriodEndDateTime, which
 * has no catch.
 */
using System;
using System.Reflection;
using CyvoFen.Reporting.BI.DTO.TimeClock;

namespace Renrotec.Reports.DataAccessor
{
    public static class Configuration
    {
        private static ReportingServiceClient CreateClient()
        {
            return new ReportingServiceClient();
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Evaluated on every read, so two reads cost two service calls and can return different
        /// days if the local clock crosses a business-day boundary between them.
        /// </summary>
        public static DateTime CurrentBusinessDay
        {
            get
            {
                try
                {
                    // Uses the local clock; the service, not this code, maps that moment to a
                    // business day.
                    return GetBusinessDayByDateTime(DateTime.Now);
                }
                catch (Exception ex)
                {
                    // GetBusinessDayByDateTime has already logged the same exception, so a failure
                    // here is logged twice.
                    Log.Error(ex);
                    throw;
                }
            }
        }

        public static DateTime GetBusinessDayByDateTime(DateTime dateTime)
        {
            Log.DebugFormat("Method called for {0}", dateTime);

            try
            {
                using (var client = CreateClient())
                {
                    var result = client.ChannelFactory.CreateChannel().GetBusinessDayByDateTime(dateTime);

                    Log.DebugFormat("BusinessDate is {0} for Date-Time of {1}", result, dateTime);

                    return result;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public static OvertimeRules OvertimeRules
        {
            get
            {
                Log.DebugFormat("Method called");

                try
                {
                    return GetOvertimeRules();
                }
                catch (Exception ex)
                {
                    // GetOvertimeRules logs before rethrowing, so this second log records the same
                    // failure again.
                    Log.Error(ex);
                    throw;
                }
            }
        }

        private static OvertimeRules GetOvertimeRules()
        {
            Log.DebugFormat("Method called");

            try
            {
                using (var client = CreateClient())
                {
                    //  Calls service method defined in
                    //  Renrotec.Reporting.Application.Interface.IReportHandlerService

                    var result = client.ChannelFactory.CreateChannel().GetOvertimeRules();

                    Log.DebugFormat("OvertimeRules are {0}", result);

                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike the other members, exceptions here reach the caller without being logged.
        /// </summary>
        public static DateTime GetCurrentPayPeriodEndDateTime()
        {
            using (var client = CreateClient())
            {
                // Calls service method defined in
                // Renrotec.Reporting.Application.Interface.IReportHandlerService

                var result = client.ChannelFactory.CreateChannel().GetCurrentPayPeriodEndDateTime();

                return result;
            }
        }

    }

}

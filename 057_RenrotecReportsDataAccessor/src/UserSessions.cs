/*
 * Fetches user sessions from the reporting service one business day at a time.
 * GetUserSessionsByBusinessDates validates the range, then walks every calendar day from start to
 * end with EachDay, asking the service for each single day over one channel and appending results
 * in date order. GetUserSessionsByBusinessDate first rejects dates after the current business day,
 * read from Configuration, then reuses the range method with a one-day range. Errors are logged
 * and rethrown at each level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;

namespace Renrotec.Reports.DataAccessor
{
    public static class UserSessions
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static List<UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("called for {0}, {1}", startDate, endDate);

            try
            {
                if (startDate > endDate)
                {
                    throw new FaultException<Renrotec.Common.Exceptions.RenrotecReportingInvalidDateParameters>(new Renrotec.Common.Exceptions.RenrotecReportingInvalidDateParameters(Renrotec.Common.Exceptions.Resources.CommonResource.reporting_startdate_after_enddate));
                }

                var usersessions = new List<UserSession>();
                using (var client = new ReportingServiceClient())
                {
                    // Calls service method defined in
                    // Renrotec.Reporting.Application.Interface.IReportHandlerService
                    var v = client.ChannelFactory.CreateChannel();
                    // For days 1 to 3 of a month this makes three calls, (1,1), (2,2) and (3,3);
                    // the whole range is never requested at once.
                    foreach (var day in EachDay(startDate, endDate))
                    {
                        usersessions.AddRange(v.GetUserSessionsByBusinessDates(day, day));
                    }
                    return usersessions;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public static IEnumerable<UserSession> GetUserSessionsByBusinessDate(DateTime businessDate)
        {
            Log.DebugFormat("called businessDate={0}", businessDate);

            try
            {
                // This is itself a service call, made through the CurrentBusinessDay property
                // before any sessions are fetched.
                var today = Configuration.CurrentBusinessDay;

                // businessDate keeps its time of day but is compared with today's midnight, so a
                // value of ten o'clock on the current business day also fails this check.
                if (businessDate > today.Date)
                {
                    throw new FaultException<Renrotec.Common.Exceptions.RenrotecReportingInvalidDateParameters>(new Renrotec.Common.Exceptions.RenrotecReportingInvalidDateParameters(Renrotec.Common.Exceptions.Resources.CommonResource.reporting_businessdate_greater_than_today));
                }

                // The nested method logs and rethrows as well, so a failure there is logged twice.
                return GetUserSessionsByBusinessDates(businessDate, businessDate);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

        }

        public static IEnumerable<DateTime> EachDay(DateTime from, DateTime thru)
        {
            // Both ends are cut to midnight, so times of day are ignored, the end day is included,
            // and a start after the end yields nothing.
            for (var day = from.Date; day.Date <= thru.Date; day = day.AddDays(1))
                yield return day;
        }
    }
}

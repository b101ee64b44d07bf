/*
 * Looks up the time cards for the pay period ending on a given date, keyed by Guid, with one call
 * to the reporting service. The service's dictionary is returned as is, and an empty result is
 * only logged at debug level, not treated as an error.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CyvoFen.Reporting.BI.DTO.TimeClock;

namespace Renrotec.Reports.DataAccessor
{
    public static class TimeCardSessions
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public static Dictionary<Guid, TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate)
        {
            Log.DebugFormat("method called payPeriodEndDate={0}", payPeriodEndDate);

            // There is no try/catch here, so service exceptions reach the caller without being
            // logged.
            using (var client = new ReportingServiceClient())
            {
                var cards = client.ChannelFactory.CreateChannel().GetTimeCardsByPayPeriodEndDate(payPeriodEndDate);

                if (cards.Count == 0)
                {
                    Log.DebugFormat("No timecards were found for the pay period ending={0}", payPeriodEndDate);
                }

                return cards;
            }
        }
    }
}

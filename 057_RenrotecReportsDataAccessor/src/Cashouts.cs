/*
 * Fetches cashout records for a range of business dates from the reporting service. The range is
 * checked first, then a client from CreateClient opens a channel whose result sequence is copied
 * into a List. Any exception, including the range check's own fault, is logged and rethrown
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

namespace Renrotec.Reports.DataAccessor
{
    public static class Cashouts
    {
        /// <summary>
        /// Each call builds a new client, so nothing is shared between requests.
        /// </summary>
        private static ReportingServiceClient CreateClient()
        {
            return new ReportingServiceClient();
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static List<CyvoFen.Reporting.BI.DTO.TimeClock.Cashout.Cashout> GetCashoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("called for {0}, {1}", startDate, endDate);

            try
            {
                // Equal dates pass, so a single business day is a valid range; only a start
                // strictly later than the end is rejected.
                if (startDate > endDate)
                {
                    throw new FaultException<Renrotec.Common.Exceptions.RenrotecReportingInvalidDateParameters>(new Renrotec.Common.Exceptions.RenrotecReportingInvalidDateParameters(Renrotec.Common.Exceptions.Resources.CommonResource.reporting_startdate_after_enddate));
                }

                using (var client = CreateClient())
                {
                    // Calls service method defined in
                    // Renrotec.Reporting.Application.Interface.IReportHandlerService

                    return client.ChannelFactory.CreateChannel().GetCashsoutsByBusinessDates(startDate, endDate).ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Plain throw keeps the original exception and stack trace for the caller.
                throw;
            }

        }
    }

}

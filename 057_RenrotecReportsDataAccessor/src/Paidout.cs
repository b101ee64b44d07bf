/*
 * Fetches paid-out records for a range of business dates from the reporting service and returns
 * them as a List. The range is checked first, then a new client is created directly, a channel is
 * opened and the service's sequence is copied with ToList. Every exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;

namespace Renrotec.Reports.DataAccessor
{
    public static class Paidout
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static List<PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("called for {0}, {1}", startDate, endDate);

            try
            {
                // A start equal to the end asks for one business day; a start after the end raises
                // a FaultException with the start-after-end message, which the catch below also
                // logs.
                if (startDate > endDate)
                {
                    throw new FaultException<Renrotec.Common.Exceptions.RenrotecReportingInvalidDateParameters>(new Renrotec.Common.Exceptions.RenrotecReportingInvalidDateParameters(Renrotec.Common.Exceptions.Resources.CommonResource.reporting_startdate_after_enddate));
                }

                // ToList runs inside the using block, so the results are copied before the client
                // is disposed.
                using (var client = new ReportingServiceClient())
                {
                    // Calls service method defined in
                    // Renrotec.Reporting.Application.Interface.IReportHandlerService

                    return client.ChannelFactory.CreateChannel().GetPaidoutsByBusinessDates(startDate, endDate).ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
    }

}

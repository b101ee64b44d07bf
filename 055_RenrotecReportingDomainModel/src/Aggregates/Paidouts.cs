using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Reporting.BI;
using DsrPaidout = CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut;
using System.Linq;

namespace Renrotec.Reporting.Domain.Model.Aggregates
{
    /// <summary>
    /// Collects paid-out records for a date range and hands them to the shared report builder,
    /// which resolves reason, user and key-code names from configuration.
    /// </summary>
    internal class Paidouts
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IConfigurationData _configuration;
        private readonly ISalesDataAccessor _salesData;

        public Paidouts(IConfigurationData configuration, ISalesDataAccessor salesData)
        {
            _configuration = configuration;
            _salesData = salesData;
        }

        public PaidoutData GetPaidoutData(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);

            try
            {
                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Paidouts(
                    _configuration.PaidoutReasonNamesById,
                    _configuration.UserNamesById,
                    _configuration.UserKeyCodesByUserId);

                // The false flag is passed through to Shared.GetPaidouts unchanged. The list is
                // materialised here so the builder receives a complete list, not a deferred query.
                List<DsrPaidout> paidouts = Shared.GetPaidouts(_salesData, startDate, endDate, false).ToList();

                PaidoutData result = bizLayerProcessor.GetPaidoutData(paidouts);

                return result;
            }
            catch (Exception ex)
            {
                // Every failure is logged here and then rethrown with its stack trace intact, so
                // callers still see the original exception.
                Log.Error(ex);
                throw;
            }
        }
    }
}

using System;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Payments;
using BizPayments = CyvoFen.Reporting.Domain.ReportBuilder.Payments;

namespace Renrotec.Reporting.Domain.Model.Aggregates
{
    /// <summary>
    /// Payment data over a date range, built from the same check set used for component sales.
    /// </summary>
    internal class Payments
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IConfigurationData _configuration;
        private readonly ISalesDataAccessor _salesData;

        public Payments(IConfigurationData configuration, ISalesDataAccessor salesData)
        {
            _configuration = configuration;
            _salesData = salesData;
        }

        public PaymentData GetPaymentData(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called");

            try
            {
                var checks = Shared.GetSalesRefundAndPaidoutChecks(_salesData, startDate, endDate);

                var bizLayerProcessor = new BizPayments(
                    _configuration.LocationNamesById,
                    _configuration.AreaNamesByLocationId,
                    _configuration.UserNamesById,
                    _configuration.UserKeyCodesByUserId,
                    _configuration.PaymentOptionNamesById);

                // Only startDate is passed to the builder. The range is already applied when the
                // checks are fetched, so endDate plays no part here.
                var paymentData = bizLayerProcessor.GetPaymentData(startDate, checks);

                return paymentData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
    }
}

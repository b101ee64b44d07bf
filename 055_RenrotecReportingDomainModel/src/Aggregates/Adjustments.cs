/*
 * Builds adjustment report rows for a date range by passing the range's sales, refund and paid-out
 * checks to an external report builder that has the same class name. Each public method creates a
 * new builder from six configuration lookups and fetches checks through Shared using the
 * NoneSpecified open/closed filter. It then returns either the builder's summary list or its
 * detail list. Any exception is logged and then rethrown unchanged, so callers still see the
 * original failure.
 */
namespace Renrotec.Reporting.Domain.Model.Aggregates {
    using System.Collections.Generic;
    using CyvoFen.Core.DTO.Reporting.Adjustments;
    using CyvoFen.Reporting.Domain.ReportBuilder;

    using log4net;

    using System;
    using System.Reflection;
    using static CyvoFen.Reporting.BI.Classes.CheckFilter;

    /// <summary>
    /// Keeps the configuration and sales data source it is given. Neither is null-checked here, so
    /// a null only fails once a method uses it, inside the try, where it is logged.
    /// </summary>
    internal class Adjustments {
        private readonly IConfigurationData _configuration;
        private readonly ISalesDataAccessor _salesData;

        public Adjustments(IConfigurationData configuration, ISalesDataAccessor salesData) {
            _configuration = configuration;
            _salesData = salesData;
        }

        public List<Adjustment> GetAdjustments(DateTime startDate, DateTime endDate) {
            Log.DebugFormat("method called");
            try {
                // Fully qualified because this class shares the name Adjustments. The six lookups
                // are passed in a fixed order that must match the builder's constructor.
                var reportBuilder = new CyvoFen.Reporting.Domain.ReportBuilder.Adjustments(
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.AdjustmentTypeNameByAdjustmentReasonId,
                    _configuration.AreaNamesByLocationId,
                    _configuration.MenuItemNamesById,
                    _configuration.UserNamesById,
                    _configuration.UserKeyCodesByUserId
                );
                // The same start and end dates go to both the check query and the builder, so the
                // checks and the report cover one range.
                return reportBuilder.GetAdjustments(startDate, endDate, Shared.GetSalesRefundAndPaidoutChecks(_salesData, startDate, endDate, CheckOpenOrClosedFilter.NoneSpecified));
            } catch (Exception ex) {
                Log.Error(ex);
                // A bare throw rethrows the exception with its original stack trace after logging
                // it.
                throw;
            }
        }
        public List<AdjustmentDetail> GetAdjustmentDetails(DateTime startDate, DateTime endDate) {
            Log.DebugFormat("method called");
            try {
                // Same builder setup as GetAdjustments, so any change to the lookup list must be
                // made in both methods.
                var reportBuilder = new CyvoFen.Reporting.Domain.ReportBuilder.Adjustments(
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.AdjustmentTypeNameByAdjustmentReasonId,
                    _configuration.AreaNamesByLocationId,
                    _configuration.MenuItemNamesById,
                    _configuration.UserNamesById,
                    _configuration.UserKeyCodesByUserId
                );
                return reportBuilder.GetAdjustmentDetails(startDate, endDate, Shared.GetSalesRefundAndPaidoutChecks(_salesData, startDate, endDate, CheckOpenOrClosedFilter.NoneSpecified));
            } catch (Exception ex) {
                Log.Error(ex);
                throw;
            }
        }

        #region Utility
        /// <summary>
        /// Static logger named after the declaring type, found by reflection, and shared by all
        /// instances.
        /// </summary>
        private static readonly ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}

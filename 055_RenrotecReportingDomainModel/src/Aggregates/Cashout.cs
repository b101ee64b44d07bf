/*
 * Computes tip-share sales figures for one user over a date range, limited to the given check ids.
 * GetTipShareSales asks Shared for aggregated sales data on closed checks only and copies four
 * totals into a TipShareSales result. Failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.MoneyManagement;
using CyvoFen.Reporting.BI;

namespace Renrotec.Reporting.Domain.Model.Aggregates {
    class Cashout {
        private readonly IConfigurationData _configuration;
        private readonly ISalesDataAccessor _salesData;

        public Cashout(IConfigurationData configuration, ISalesDataAccessor salesData) {
            _configuration = configuration;
            _salesData = salesData;
        }

        #region Utility
        public TipShareSales GetTipShareSales(DateTime startDate, DateTime endDate, IEnumerable<Guid> checkIds, Guid userId) {
            try {
                var results = Shared.GetSalesDataByCheckIds(_configuration, _salesData, startDate, endDate, checkIds, userId, CyvoFen.Reporting.BI.Classes.CheckFilter.CheckOpenOrClosedFilter.Closed);
                // QualifyingSales is taken from NetSalesForTipShareCalc, not from NetSales, so the
                // two values can differ.
                return new TipShareSales {
                    GrossSales = results.GrossSales,
                    NetSales = results.NetSales,
                    QualifyingSales = results.NetSalesForTipShareCalc,
                    TipsPaidout = results.TipsPaidout
                };
            } catch (Exception ex) {
                Log.Error(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        private static readonly ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}

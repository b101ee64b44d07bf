using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Sales;
using System.Linq;
using CyvoFen.Reporting.BI;
using BizSales = CyvoFen.Reporting.Domain.ReportBuilder.Sales;

namespace Renrotec.Reporting.Domain.Model.Aggregates
{
    /// <summary>
    /// Sales views by category, component and item over a date range. Each call reads the data
    /// again; nothing is cached between calls.
    /// </summary>
    internal class Sales
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IConfigurationData _configuration;
        private readonly ISalesDataAccessor _salesData;

        public Sales(IConfigurationData configuration, ISalesDataAccessor salesData)
        {
            _configuration = configuration;
            _salesData = salesData;
        }

        public List<CategorySalesData> GetCategorySales(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called");

            try
            {
                var salesProcessor = Shared.GetSalesData(_configuration, _salesData, startDate, endDate);
                var bizLayerProcessor = new BizSales();

                var categorySalesData = bizLayerProcessor.GetCategorySales(
                    salesProcessor,
                    _configuration.VoidAdjustmentReasonIds,
                    _configuration.SalesCategoryNamesById,
                    _configuration.MenuItemNamesById);

                // Drops categories that have a zero value and no item lines. A category whose
                // items net to zero is kept because it still has item sales.
                return categorySalesData
                    .Where(o => o.Value != 0m || o.ItemSales.Any())
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public List<CategorySalesData> GetComponentCategorySales(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called");

            try
            {
                // Component sales are built from sale, refund and paid-out checks rather than from
                // the sales processor used by the other two views.
                var checks = Shared.GetSalesRefundAndPaidoutChecks(_salesData, startDate, endDate);
                var bizLayerProcessor = new BizSales();

                return bizLayerProcessor.GetComponentCategorySales(
                    checks,
                    _configuration.VoidAdjustmentReasonIds,
                    _configuration.ComponentNamesById,
                    _configuration.ComponentCategoryIdByComponentId,
                    _configuration.ComponentCategoryNamesById);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike GetCategorySales, the item list is returned without filtering, so zero-value
        /// items stay in.
        /// </summary>
        public List<ItemSale> GetItemSales(DateTime startDate, DateTime endDate)
        {
            Log.Debug("method called");

            try
            {
                var salesProcessor = Shared.GetSalesData(_configuration, _salesData, startDate, endDate);
                var bizLayerProcessor = new BizSales();

                return bizLayerProcessor.GetItemSales(
                    salesProcessor,
                    _configuration.VoidAdjustmentReasonIds,
                    _configuration.SalesCategoryNamesById,
                    _configuration.MenuItemNamesById);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
    }
}

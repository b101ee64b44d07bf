/*
 * Declares the data behind a Dsr report for the named owners and locations over a date range. It
 * holds summary and statistics points, check payment listings, several sales breakdowns by
 * category, labor by category, adjustment, media, paidout and cashout summaries, taxes, tip share,
 * refunds, deposits and counts. Most sections are lists of typed data points, and each summary is
 * a single object.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.CheckListing;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;

namespace CyvoFen.Core.DTO.Reporting.Dsr
{
    public interface IDsrData
    {
        /// <summary>
        /// Owners and locations come as single strings rather than lists; Drawers follows the same
        /// pattern.
        /// </summary>
        string OwnerNames { get; set; }
        string LocationNames { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        List<DsrDataPoint> Summary { get; set; }
        List<CheckPaymentListingHeader> CheckPaymentListing { get; set; }
        List<CategorySalesDataPoint> CategorySales { get; set; }
        List<CategorySalesDataPoint> SalesCategorySales { get; set; }
        List<CategorySalesDataPoint> ReportingCategorySales { get; set; }
        List<CategorySalesDataPoint> ReportingCategoryNonRevenueSales { get; set; }
        List<CategorySalesDataPoint> NonRevenueSales { get; set; }
        List<CategoryLaborDataPoint> CategoryLabor { get; set; }
        AdjustmentSummary Adjustments { get; set; }
        MediaSummary Media { get; set; }
        PaidoutSummary Paidouts { get; set; }
        List<int> TeamNumbers { get; set; }
        List<DsrDataPoint> TipShare { get; set; }
        List<DsrDataPoint> Taxes { get; set; }
        /// <summary>
        /// Checks are counted as an int, while covers are a decimal.
        /// </summary>
        int CheckCount { get; set; }
        decimal CoverCount { get; set; }
        List<MediaDataPoint> Refunds { get; set; }
        List<CategorySalesDataPoint> AreaSales { get; set; }
        List<DsrDataPoint> Deposits { get; set; }
        String Drawers { get; set; }
        CashoutSummary CashoutSummary { get; set; }
        List<DsrDataPoint> Statistics { get; set; }
    }
}

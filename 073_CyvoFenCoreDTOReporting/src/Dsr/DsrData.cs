/*
 * The full data set of a Dsr report for a range of owners, locations and dates: summary points,
 * sales broken down several ways, labor, check payment listings, adjustments, media, paidouts,
 * taxes, tip share, refunds, deposits, cashout and statistics. It only carries values; filling and
 * reading them happens elsewhere. Every property is a [DataMember], so all of it travels with data
 * contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.CheckListing;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Shared;

namespace CyvoFen.Core.DTO.Reporting.Dsr
{
    [Serializable]
    [DataContract]
    public class DsrData : IDsrData
    {
        /// <summary>
        /// Creates every list and summary object empty and sets Drawers to an empty string, so code
        /// can add to or iterate over them without null checks; OwnerNames, LocationNames, the
        /// dates and the counts keep their defaults (null, DateTime.MinValue, zero).
        /// DataContractSerializer does not run this constructor when deserializing, so members
        /// missing from a payload come back null.
        /// </summary>
        public DsrData()
        {
            Summary = new List<DsrDataPoint>();

            CategorySales = new List<CategorySalesDataPoint>();
            SalesCategorySales = new List<CategorySalesDataPoint>();
            ReportingCategorySales = new List<CategorySalesDataPoint>();

            ReportingCategoryNonRevenueSales = new List<CategorySalesDataPoint>();
            NonRevenueSales = new List<CategorySalesDataPoint>();

            CategoryLabor = new List<CategoryLaborDataPoint>();
            CheckPaymentListing = new List<CheckPaymentListingHeader>();
            Adjustments = new AdjustmentSummary();
            Media = new MediaSummary();
            Paidouts = new PaidoutSummary();
            TeamNumbers = new List<int>();
            TipShare = new List<DsrDataPoint>();
            Taxes = new List<DsrDataPoint>();
            Refunds = new List<MediaDataPoint>();
            AreaSales = new List<CategorySalesDataPoint>();
            Deposits = new List<DsrDataPoint>();
            Drawers = String.Empty;
            CashoutSummary = new CashoutSummary();
            Statistics = new List<DsrDataPoint>();
        }

        [DataMember]
        public string OwnerNames { get; set; }
        [DataMember]
        public string LocationNames { get; set; }
        [DataMember]
        public DateTime StartDate { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Summary, TipShare, Taxes, Deposits and Statistics all hold DsrDataPoint items, each
        /// carrying its own DsrDataPointType.
        /// </summary>
        [DataMember]
        public List<DsrDataPoint> Summary { get; set; }
        [DataMember]
        public List<CheckPaymentListingHeader> CheckPaymentListing { get; set; }
        [DataMember]
        public List<CategorySalesDataPoint> CategorySales { get; set; }


        [DataMember]
        public List<CategorySalesDataPoint> SalesCategorySales { get; set; }

        [DataMember]
        public List<CategorySalesDataPoint> ReportingCategorySales { get; set; }

        [DataMember]
        public List<CategorySalesDataPoint> ReportingCategoryNonRevenueSales { get; set; }
        [DataMember]
        public List<CategorySalesDataPoint> NonRevenueSales { get; set; }

        [DataMember]
        public List<CategoryLaborDataPoint> CategoryLabor { get; set; }
        [DataMember]
        public AdjustmentSummary Adjustments { get; set; }
        [DataMember]
        public MediaSummary Media { get; set; }
        [DataMember]
        public PaidoutSummary Paidouts { get; set; }
        [DataMember]
        public List<int> TeamNumbers { get; set; }
        [DataMember]
        public List<DsrDataPoint> TipShare { get; set; }
        [DataMember]
        public List<DsrDataPoint> Taxes { get; set; }
        /// <summary>
        /// CheckCount is an int while CoverCount is a decimal, so cover counts may carry fractions.
        /// </summary>
        [DataMember]
        public int CheckCount { get; set; }
        [DataMember]
        public decimal CoverCount { get; set; }
        [DataMember]
        public List<MediaDataPoint> Refunds { get; set; }
        [DataMember]
        public List<CategorySalesDataPoint> AreaSales { get; set; }
        [DataMember]
        public List<DsrDataPoint> Deposits { get; set; }
        /// <summary>
        /// A single string rather than a collection; the constructor defaults it to empty, not
        /// null.
        /// </summary>
        [DataMember]
        public String Drawers { get; set; }
        [DataMember]
        public CashoutSummary CashoutSummary { get; set; }
        [DataMember]
        public List<DsrDataPoint> Statistics { get; set; }
    }
}

/*
 * Holds the figures of a daily sales report for one business date and one day part. Totals are
 * plain decimal fields. Category sales are kept in dictionaries keyed by name, and order
 * adjustments are grouped by AdjustmentType, with non-revenue ones kept apart. The class computes
 * nothing. Every new instance calls DALCache.AdjustmentReasonsNotInGrossSales through a field
 * initializer.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;

namespace Renrotec.Reports.Classes.DSR
{
    public class DsrElements
    {
        /// <summary>
        /// BusinessDate and DayPartId tell which date and day part the figures belong to.
        /// </summary>
        public DateTime BusinessDate;
        public Guid DayPartId;
        /// <summary>
        /// Revenue tax fields come in pairs with the non-revenue ones below, so a caller must
        /// choose the matching set.
        /// </summary>
        public decimal SalesTax;
        public decimal TaxExempt;
        public decimal TaxOwed;
        public decimal NonRevenueSalesTax;
        public decimal NonRevenueTaxExempt;
        public decimal NonRevenueTaxOwed;
        public decimal GratuityTaxOwed;
        public decimal MediaExpected;
        public decimal CheckVariance;
        public decimal MediaCollected;
        public decimal CashExpectedDeposit;
        public decimal CashCollected;
        public decimal CashRefunded;
        public decimal CreditExpectedDeposit;
        public decimal CreditSalesCollected;
        public decimal CreditSalesRefunded;
        public decimal CreditBarTips;
        public decimal CreditDiningTips;
        public decimal CreditTotalTips;
        public decimal CreditTotalTipsRefunded;
        public decimal GiftCardExpectedDeposit;
        public decimal GiftCardSalesCollected;
        public decimal GiftCardSalesRefunded;
        public decimal GiftCardBarTips;
        public decimal GiftCardDiningTips;
        public decimal GiftCardTotalTips;
        public decimal GiftCardTotalTipsRefunded;
        public decimal DepositExpectedDeposit;
        public decimal DepositSalesCollected;
        public decimal DepositSalesRefunded;
        public decimal AlternateExpectedDeposit;
        public decimal AlternateSalesCollected;
        public decimal AlternateSalesRefunded;
        public decimal AlternateBarTips;
        public decimal AlternateDiningTips;
        public decimal AlternateTotalTips;
        public decimal AlternateTotalTipsRefunded;
        public decimal DraftBeerSales;
        public decimal BottleBeerSales;
        public decimal GiftCardsIssued;
        public decimal GiftCardCashout;
        public decimal NRSales;
        public decimal Deposits;
        public decimal CheckToMasterCheckVariance;
        public decimal GrossSales;
        public decimal GrossSalesForTipShareCalc;
        public decimal SalesAdjustments;
        public decimal NetSales;
        public decimal NetSalesForTipShareCalc;
        public decimal GrossNonRevenueSales;
        public decimal NonRevenueSalesAdjustments;
        public decimal NetNonRevenueSales;
        public decimal Gratuities;
        public decimal CashBeforePaidouts;
        public decimal TipsPaidout;
        public decimal Paidouts;
        public decimal CashDrops;
        public decimal CashDeposits;
        public decimal StartingBanks;
        public decimal TipShareDistribution;
        public decimal CashOwedToHouse;
        public decimal GuestCount;
        public decimal GuestAverageNetSale;
        public decimal ChargedTips;
        public decimal CashOwedLessTipshare;
        public decimal OverShort;
        public decimal Refunds;
        /// <summary>
        /// All five dictionaries start empty rather than null, so callers can add keys directly.
        /// Adding a key that already exists throws instead of adding to its total.
        /// </summary>
        public Dictionary<string, decimal> ItemCategorySales = new Dictionary<string, decimal>();
        public Dictionary<string, decimal> SalesCategorySales = new Dictionary<string, decimal>();
        public Dictionary<string, decimal> SalesCategoryTaxableAndNotTaxableSalesAndTaxExempt = new Dictionary<string, decimal>();
        /// <summary>
        /// Each adjustment type maps to its list of order adjustments. A type with no adjustments
        /// has no key at all, so readers must check for the key before indexing.
        /// </summary>
        public Dictionary<AdjustmentType, List<OrderAdjustment>> AdjustmentsByType = new Dictionary<AdjustmentType, List<OrderAdjustment>>();
        /// <summary>
        /// Same grouping as AdjustmentsByType, but filled separately for non-revenue sales.
        /// </summary>
        public Dictionary<AdjustmentType, List<OrderAdjustment>> NonRevenueAdjustmentsByType = new Dictionary<AdjustmentType, List<OrderAdjustment>>();
        /// <summary>
        /// Field initializers run before any constructor body, so this call happens each time a
        /// DsrElements is constructed.
        /// </summary>
        private List<AdjustmentReason> adjustmentsNotInGross = DALCache.AdjustmentReasonsNotInGrossSales();
    }
}

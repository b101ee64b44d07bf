/*
 * Declares the sales-level aggregator that a reporting caller feeds with user sessions, paid-outs,
 * checks, cashouts and master-check order items, then reads back as decimal totals and grouped
 * lookups. Input arrives only through the void Process and Add methods, and every property is
 * get-only, so a caller holding this interface can change the figures only by feeding more
 * records. The totals come in parallel families: gross, adjustment and net sales, most split into
 * taxable and non-taxable and into revenue and non-revenue, plus tax, payment, tip, deposit and
 * cash figures. Per-category breakdowns are dictionaries keyed by Guid.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.Taxes;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;
using CyvoFen.Reporting.BI.Interfaces;

namespace CyvoFen.Reporting.BI
{
    public interface ISalesProcessor
    {
        /// <summary>
        /// Each Process method takes one record of a different DTO type and returns nothing, so
        /// results can be seen only through the properties below.
        /// </summary>
        void ProcessUserSession(UserSession userSession);
        void ProcessPaidout(PaidOut paidout);
        void ProcessCheck(Check check);
        void ProcessCashout(Cashout cashout);
        /// <summary>
        /// AddCheck and ProcessCheck take the same Check type as two separate entry points.
        /// AddMasterCheckOrderItems takes a whole list of order items at once.
        /// </summary>
        void AddCheck(Check check);
        void AddMasterCheckOrderItems(List<OrderItem> orderItems);

        /// <summary>
        /// Order items grouped by menu item, menu item category or sales category Guid, with the
        /// InSales maps kept separate from the plain ones. These are typed IDictionary, unlike the
        /// concrete Dictionary used for the tax and tip-share maps.
        /// </summary>
        IDictionary<Guid, List<OrderItem>> OrderItemsByMenuItemId { get; }
        IDictionary<Guid, List<OrderItem>> OrderItemsByMenuItemCategoryId { get; }
        IDictionary<Guid, List<OrderItem>> OrderItemsInSalesByMenuItemCategoryId { get; }
        IDictionary<Guid, List<OrderItem>> OrderItemsBySalesCategoryId { get; }
        IDictionary<Guid, List<OrderItem>> OrderItemsInSalesBySalesCategoryId { get; }
        /// <summary>
        /// The per-sales-category sub-processors are exposed as the concrete OrderItemProcessor and
        /// AdjustmentProcessor classes rather than as interfaces, so callers depend on those class
        /// types.
        /// </summary>
        IDictionary<Guid, OrderItemProcessor> OrderItemProcessorBySalesCategoryId { get; }
        IDictionary<Guid, AdjustmentProcessor> AdjustmentProcessorBySalesCategoryId { get; }
        decimal GrossSales { get; }
        decimal GrossSalesForTipShareCalc { get; }
        decimal GrossSalesTaxable { get; }
        decimal GrossSalesNonTaxable { get; }
        decimal SalesAdjustments { get; }
        decimal SalesAdjustmentsNonRevenue { get; }
        decimal SalesAdjustmentsTaxable { get; }
        decimal SalesAdjustmentsNonRevenueTaxable { get; }
        decimal SalesAdjustmentsNonTaxable { get; }
        decimal SalesAdjustmentsNonRevenueNonTaxable { get; }
        decimal CompsInSales { get; }
        decimal VoidsInSales { get; }
        decimal DiscountsInSales { get; }
        decimal CompsInNonRevenueSales { get; }
        decimal VoidsInNonRevenueSales { get; }
        decimal DiscountsInNonRevenueSales { get; }
        decimal NetSales { get; }
        decimal NetSalesForTipShareCalc { get; }
        decimal NetSalesTaxable { get; }
        decimal NetSalesNonTaxable { get; }
        decimal GrossNonRevenueSales { get; }
        decimal GrossNonRevenueSalesTaxable { get; }
        decimal GrossNonRevenueSalesNonTaxable { get; }
        decimal NetSalesNonRevenue { get; }
        decimal NetSalesNonRevenueTaxable { get; }
        decimal NetSalesNonRevenueNonTaxable { get; }
        decimal Gratuities { get; }
        decimal Deposits { get; }
        /// <summary>
        /// Obsolete is set without the error flag, so callers still compile and only get a warning
        /// that points them to NonRevenueSales.
        /// </summary>
        [Obsolete("Use nonRevenueSales instead")]
        decimal Donations { get; }

        decimal NonRevenueSales { get; }

        decimal GiftCardsIssued { get; }
        decimal GiftCardsCashout { get; }

        decimal SalesTax { get; }

        /// <summary>
        /// Tax broken down by tax type, with a TaxTypeTaxes entry for each type Guid.
        /// </summary>
        Dictionary<Guid, TaxTypeTaxes> SalesTaxByType { get; }

        decimal TaxOwed { get; }
        decimal TaxExempt { get; }
        decimal NonRevenueSalesTax { get; }
        decimal NonRevenueTaxExempt { get; }
        decimal NonRevenueTaxOwed { get; }
        decimal GratuityTax { get; }
        decimal GratuityTaxExempt { get; }
        decimal GratuityTaxOwed { get; }

        decimal Payments { get; }
        decimal Refunds { get; }
        decimal CashSalesCollected { get; }
        decimal CashSalesRefunded { get; }
        decimal CreditSalesCollected { get; }
        decimal CreditSalesRefunded { get; }
        decimal CreditTipsCollected { get; }
        decimal CreditTipsRefunded { get; }
        decimal GiftCardSalesCollected { get; }
        decimal GiftCardSalesRefunded { get; }
        decimal GiftCardTipsCollected { get; }
        decimal GiftCardTipsRefunded { get; }

        decimal DepositSalesCollected { get; }
        decimal DepositSalesRefunded { get; }


        decimal AlternateSalesCollected { get; }
        decimal AlternateSalesRefunded { get; }
        decimal AlternateTipsCollected { get; }
        decimal AlternateTipsRefunded { get; }

        decimal MediaExpected { get; }
        decimal RevenueExpected { get; }
        decimal CheckVariance { get; }
        decimal MediaCollected { get; }
        decimal RevenueTotal { get; }
        decimal CheckToMasterCheckVariance { get; }

        decimal CashBeforePaidouts { get; }
        decimal Paidouts { get; }
        decimal TipsPaidout { get; }
        decimal TipsCharged { get; }
        decimal TipsRefunded { get; }




        decimal TipShareContribution { get; }

        Dictionary<Guid, decimal> TipShareContributionByJobId { get; }

        decimal CashOwedToHouse { get; }
        decimal CashExpectedDeposit { get; }
        decimal OverShort { get; }
        decimal CreditExpectedDeposit { get; }
        decimal CashOwedLessTipshare { get; }
        decimal AlternateExpectedDeposit { get; }
        decimal GiftCardExpectedDeposit { get; }
        decimal DepositExpectedDeposit { get; }


        /// <summary>
        /// Guest count is typed decimal like the money totals, so it can hold fractional values.
        /// </summary>
        decimal GuestCount { get; }

        decimal GuestAverageNetSale { get; }

        /// <summary>
        /// The parameter is an untyped object, so the compiler does not limit what can be passed
        /// here.
        /// </summary>
        void Process(object obj);

    }
}

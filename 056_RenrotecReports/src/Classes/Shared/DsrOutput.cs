/*
 * Turns DSR totals into an ordered list of named line/value rows, built as DsrListingRecord or
 * ServerCheckoutRecord depending on ReturnRecordType. GenerateDsrOutput appends fixed lines in
 * report order. It interleaves per-category sales and per-reason adjustment lines and can include
 * or leave out a payment and cash-summary block. Each row passes through GenerateListingRecord,
 * which calls one of the two factory methods. The two typed wrappers call GenerateDsrOutput and
 * cast every row, so each needs the matching ReturnRecordType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Reports.Classes.Common;
using Renrotec.Reports.Classes.DSR;
using Renrotec.Reports.Classes.ServerCheckout;

namespace Renrotec.Reports.Classes.Shared
{
    internal static class DsrOutput
    {
        public enum ReturnRecordType
        {
            Dsr,
            ServerCheckout
        }

        /// <summary>
        /// Dsr rows carry the business date; ServerCheckout rows receive only the name and value,
        /// and businessDate is ignored.
        /// </summary>
        public static IBusinessDateLineNameValue GenerateListingRecord(DateTime businessDate, string lineName, decimal value, ReturnRecordType returnRecordType)
        {
            if (returnRecordType == ReturnRecordType.Dsr)
            {
                var output = GenerateDsrRecord(businessDate, lineName, value);
                return output;
            }
            
            if (returnRecordType == ReturnRecordType.ServerCheckout)
            {
                var output = GenerateServerCheckoutRecord(lineName, value);
                return output;
            }

            // Reached only for a value outside the two enum members; the row comes back with
            // nothing set here.
            return new ServerCheckoutRecord();
        }


        /// <summary>
        /// Every row is cast to DsrListingRecord, so callers pass ReturnRecordType.Dsr, whose rows
        /// come from GenerateDsrRecord.
        /// </summary>
        public static List<DsrListingRecord> GenerateDsrOutputDsrListingRecords(DateTime businessDate, DsrElements dsrElements, DsrElements payElements, ReturnRecordType returnRecordType, bool includePayments = true)
        {
            var list = new List<IBusinessDateLineNameValue>();
            list.AddRange(GenerateDsrOutput(businessDate, dsrElements, payElements, returnRecordType, includePayments));

            var output = new List<DsrListingRecord>();
            foreach (var item in list)
            {
                output.Add((DsrListingRecord)item);
            }

            return output;
        }
        /// <summary>
        /// Same as the Dsr wrapper but casts each row to ServerCheckoutRecord, so callers pass
        /// ReturnRecordType.ServerCheckout.
        /// </summary>
        public static List<ServerCheckoutRecord> GenerateDsrOutputServerCheckoutRecords(DateTime businessDate, DsrElements dsrElements, DsrElements payElements, ReturnRecordType returnRecordType, bool includePayments = true)
        {
            var list = new List<IBusinessDateLineNameValue>();
            list.AddRange(GenerateDsrOutput(businessDate, dsrElements, payElements, returnRecordType, includePayments));

            var output = new List<ServerCheckoutRecord>();
            foreach (var item in list)
            {
                output.Add((ServerCheckoutRecord)item);
            }

            return output;
        }

        /// <summary>
        /// The order rows are appended is the order they appear in the report.
        /// includePayments=false drops only the tendered, refund, cash-summary and tip block; the
        /// item refund total and the tax-category lines still follow.
        /// </summary>
        public static List<IBusinessDateLineNameValue> GenerateDsrOutput(DateTime businessDate, DsrElements dsrElements, DsrElements payElements, ReturnRecordType returnRecordType, bool includePayments = true)
        {
            var sortedList = new List<IBusinessDateLineNameValue>();

            sortedList.Add(GenerateListingRecord(businessDate, Resources.GuestCount, dsrElements.GuestCount, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.GuestAverageNetSale, dsrElements.GuestAverageNetSale, returnRecordType));

            // Sales categories are sorted by name with the default string comparer, and categories
            // whose total is exactly zero get no row; negative totals are kept.
            foreach (var category in dsrElements.SalesCategorySales.OrderBy(o => o.Key))
            {
                if (category.Value != decimal.Zero)
                {
                    sortedList.Add(GenerateListingRecord(businessDate, category.Key, category.Value, returnRecordType));
                }
            }

            sortedList.Add(GenerateListingRecord(businessDate, Resources.GrossSales, dsrElements.GrossSales, returnRecordType));

            // For each adjustment type, adds one row per reason id followed by a "TYPE Total" row.
            // Types come in the collection's own enumeration order, unlike the sorted categories.
            foreach (var type in dsrElements.AdjustmentsByType.Keys)
            {
                // Entries sharing a reason id are summed, e.g. two entries for one reason of 1.50
                // and 2.00 give a single 3.50 row. The query is deferred, so the loop below and
                // the Sum for the total each run it, repeating the description lookups.
                var groupedReasons = dsrElements.AdjustmentsByType[type].GroupBy(adj => adj.AdjustmentReasonId).Select(reasonGroups => new DsrListingRecord
                {
                    BusinessDate = businessDate,
                    LineName = string.Format("{0}: {1}", type.ToString().ToUpper(), DALCache.GetAdjustmentReasonDescriptionByReasonId(type, reasonGroups.Key)),
                    Value = reasonGroups.Sum(v => v.ExtendedAppliedAdjustmentAmount)
                });

                foreach (var adjustment in groupedReasons)
                {
                    sortedList.Add(GenerateListingRecord(adjustment.BusinessDate, adjustment.LineName, adjustment.Value, returnRecordType));
                }
                // The type total is the sum of the reason rows just added, e.g. reasons of 3.50
                // and 1.00 give a total of 4.50.
                sortedList.Add(GenerateListingRecord(businessDate, (type.ToString().ToUpper() + " Total"), (groupedReasons.Sum(v => v.Value)), returnRecordType));
            }

            // Uses the precomputed SalesAdjustments value rather than adding up the per-type
            // totals above.
            sortedList.Add(GenerateListingRecord(businessDate, Resources.Adjustments, dsrElements.SalesAdjustments, returnRecordType));

            sortedList.Add(GenerateListingRecord(businessDate, Resources.NetSales, dsrElements.NetSales, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.Tax, dsrElements.SalesTax, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.TaxExempt, dsrElements.TaxExempt, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.TaxOwed, dsrElements.TaxOwed, returnRecordType));

            // Net plus tax adds TaxOwed, not SalesTax, to NetSales, e.g. net 1000.00 with tax owed
            // 80.00 gives 1080.00.
            sortedList.Add(GenerateListingRecord(businessDate, Resources.NetPlusTax, dsrElements.TaxOwed + dsrElements.NetSales, returnRecordType));

            sortedList.Add(GenerateListingRecord(businessDate, Resources.GiftCardsIssued, dsrElements.GiftCardsIssued, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.GiftCardCashout, dsrElements.GiftCardCashout, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.DepositsReceived, dsrElements.Deposits, returnRecordType));

            sortedList.Add(GenerateListingRecord(businessDate, Resources.NRSales, dsrElements.NRSales, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.NRGrossSales, dsrElements.GrossNonRevenueSales, returnRecordType));

            // Same per-reason and per-type total pattern as above, over the non-revenue
            // adjustments.
            foreach (var type in dsrElements.NonRevenueAdjustmentsByType.Keys)
            {
                var groupedReasons = dsrElements.NonRevenueAdjustmentsByType[type].GroupBy(adj => adj.AdjustmentReasonId).Select(reasonGroups => new DsrListingRecord
                {
                    BusinessDate = businessDate,
                    LineName = string.Format("{0}: {1}", type.ToString().ToUpper(), DALCache.GetAdjustmentReasonDescriptionByReasonId(type, reasonGroups.Key)),
                    Value = reasonGroups.Sum(v => v.ExtendedAppliedAdjustmentAmount)
                });
                
                foreach (var adjustment in groupedReasons)
                {
                    sortedList.Add(GenerateListingRecord(adjustment.BusinessDate, adjustment.LineName, adjustment.Value, returnRecordType));
                }
                sortedList.Add(GenerateListingRecord(businessDate, (type.ToString().ToUpper() + " Total"), (groupedReasons.Sum(v => v.Value)), returnRecordType));
            }

            sortedList.Add(GenerateListingRecord(businessDate, Resources.NRAdjustments, dsrElements.NonRevenueSalesAdjustments, returnRecordType));

            sortedList.Add(GenerateListingRecord(businessDate, Resources.NRNetSales, dsrElements.NetNonRevenueSales, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.NRTax, dsrElements.NonRevenueSalesTax, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.NRTaxExempt, dsrElements.NonRevenueTaxExempt, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.NRTaxOwed, dsrElements.NonRevenueTaxOwed, returnRecordType));
            // Mirrors the revenue line: non-revenue tax owed plus non-revenue net sales.
            sortedList.Add(GenerateListingRecord(businessDate, Resources.NRNetPlusTax, dsrElements.NonRevenueTaxOwed + dsrElements.NetNonRevenueSales, returnRecordType));

            sortedList.Add(GenerateListingRecord(businessDate, Resources.Gratuities, dsrElements.Gratuities, returnRecordType));
            sortedList.Add(GenerateListingRecord(businessDate, Resources.GratuityTax, dsrElements.GratuityTaxOwed, returnRecordType));

            sortedList.Add(GenerateListingRecord(businessDate, Resources.ChargedTips, dsrElements.ChargedTips, returnRecordType));

            sortedList.Add(GenerateListingRecord(businessDate, Resources.ExpectedMedia, dsrElements.MediaExpected, returnRecordType));
            // The open checks line takes its value from CheckVariance.
            sortedList.Add(GenerateListingRecord(businessDate, Resources.OpenChecks, dsrElements.CheckVariance, returnRecordType));

            // Cash figures in this block come from payElements, while the other tenders and
            // refunds come from dsrElements.
            if (includePayments)
            {
                //tendered media
                sortedList.Add(GenerateListingRecord(businessDate, Resources.TenderedMedia, dsrElements.MediaCollected, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.Cash, payElements.CashCollected, returnRecordType));
                // The charged-tips value listed above appears again here within tendered media.
                sortedList.Add(GenerateListingRecord(businessDate, Resources.ChargedTips, dsrElements.ChargedTips, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.Credit, dsrElements.CreditSalesCollected, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.GiftCardsRedeemed, dsrElements.GiftCardSalesCollected, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.DepositsApplied, dsrElements.DepositSalesCollected, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.AlternatePayments, dsrElements.AlternateSalesCollected, returnRecordType));

                //refunds
                sortedList.Add(GenerateListingRecord(businessDate, Resources.CashRefunds, payElements.CashRefunded, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.CreditRefunds, dsrElements.CreditSalesRefunded, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.GiftCardsRedeemRefunds, dsrElements.GiftCardSalesRefunded, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.DepositAppliedRefunds, dsrElements.DepositSalesRefunded, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.AlternateRefunds, dsrElements.AlternateSalesRefunded, returnRecordType));

                //summary items
                sortedList.Add(GenerateListingRecord(businessDate, Resources.CashBeforePaidouts, payElements.CashBeforePaidouts, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.Paidouts, dsrElements.Paidouts, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.TipsPaidout, payElements.TipsPaidout, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.TipShareDistribution, payElements.TipShareDistribution, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.ExpectedCash, payElements.CashOwedToHouse, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.CashOwedLessTipshare, payElements.CashOwedLessTipshare, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.CashExpectedDeposit, payElements.CashExpectedDeposit, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.StartingBanks, dsrElements.StartingBanks, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.CashDrops, dsrElements.CashDrops, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.CashDeposits, dsrElements.CashDeposits, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.OverShort, dsrElements.OverShort, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.CreditExpectedDeposit, payElements.CreditExpectedDeposit, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.GiftCardExpectedDeposit, payElements.GiftCardExpectedDeposit, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.AlternateExpectedDeposit, payElements.AlternateExpectedDeposit, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, Resources.DepositExpectedDeposit, payElements.DepositExpectedDeposit, returnRecordType));

                // These tip lines use literal names rather than resource strings.
                sortedList.Add(GenerateListingRecord(businessDate, "Credit Bar Tips", dsrElements.CreditBarTips, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Credit Dining Tips", dsrElements.CreditDiningTips, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Credit Total Tips", dsrElements.CreditTotalTips, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Credit Total Tips Refunded", dsrElements.CreditTotalTipsRefunded, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Gift Card Bar Tips", dsrElements.GiftCardBarTips, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Gift Card Dining Tips", dsrElements.GiftCardDiningTips, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Gift Card Total Tips", dsrElements.GiftCardTotalTips, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Gift Card Total Tips Refunded", dsrElements.GiftCardTotalTipsRefunded, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Alternate Total Tips", dsrElements.AlternateTotalTips, returnRecordType));
                sortedList.Add(GenerateListingRecord(businessDate, "Alternate Total Tips Refunded", dsrElements.AlternateTotalTipsRefunded, returnRecordType));
            }

            //item refunds
            sortedList.Add(GenerateListingRecord(businessDate, "Item Refund Total", dsrElements.Refunds, returnRecordType));

            // A second category pass over the taxable, non-taxable and exempt breakdown, with the
            // same sorting and zero-skipping as the sales categories.
            foreach (var category in dsrElements.SalesCategoryTaxableAndNotTaxableSalesAndTaxExempt.OrderBy(o => o.Key))
            {
                if (category.Value != decimal.Zero)
                {
                    sortedList.Add(GenerateListingRecord(businessDate, category.Key, category.Value, returnRecordType));
                }
            }

            return sortedList;
        }

        /// <summary>
        /// Uses the date-taking constructor, so the row carries the business date.
        /// </summary>
        public static DsrListingRecord GenerateDsrRecord(DateTime businessDate, string lineName, decimal value)
        {
            var record = new DsrListingRecord(businessDate) {LineName = lineName, Value = value};

            return record;
        }

        /// <summary>
        /// No business date is set on server checkout rows.
        /// </summary>
        public static ServerCheckoutRecord GenerateServerCheckoutRecord(string lineName, decimal value)
        {
            var record = new ServerCheckoutRecord { LineName = lineName, Value = value };

            return record;
        }
    }
}

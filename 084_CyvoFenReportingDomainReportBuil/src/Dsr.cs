/*
 * Assembles a DsrData report from figures already computed by SalesProcessor, AreaSales,
 * PaidoutProcessor and LaborSummary, turning them into titled data points. The public Get methods
 * differ only in which inputs they pass to BuildDsr and which header fields they fill afterwards:
 * owner names, location names or drawers. BuildDsr fills each section in turn. The id-to-name
 * dictionaries given to the constructor are shared read-only look-ups for every call. Name titles
 * any id missing from its dictionary with Resource.UNKNOWN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Reporting.BI;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.Mappings;
using DataPoint = CyvoFen.Core.DTO.Reporting.Shared.DataPoint;

namespace CyvoFen.Reporting.Domain.ReportBuilder
{
    /// <summary>
    /// Builds the daily sales report (DSR) from the area sales, paid-out and labor figures the
    /// caller gathered, naming every line through the configuration look-ups given here.
    /// </summary>
    public class Dsr
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IReadOnlyDictionary<Guid, string> _userNamesById;
        private readonly IReadOnlyDictionary<Guid, string> _locationNamesById;
        private readonly IReadOnlyDictionary<Guid, string> _salesCategoryNamesById;
        private readonly IReadOnlyDictionary<Guid, string> _adjustmentReasonDescriptionsById;
        private readonly IReadOnlyDictionary<Guid, string> _paidoutReasonNamesById;
        private readonly IReadOnlyDictionary<Guid, string> _taxNamesById;
        private readonly IReadOnlyDictionary<Guid, string> _jobNamesById;
        /// <summary>
        /// Tip-share percentage per job id. It is appended to the job's title in AddTipShare when
        /// the job has an entry.
        /// </summary>
        private readonly IReadOnlyDictionary<Guid, decimal> _tipSharePctByJobId;
        private readonly IReadOnlyDictionary<Guid, string> _paymentOptionNamesById;
        private readonly IReadOnlyDictionary<Guid, string> _reportingGroupNamesById;
        /// <summary>
        /// Reporting category id mapped to the sales category ids it groups. A sales category
        /// listed under two reporting categories is summed into both.
        /// </summary>
        private readonly IReadOnlyDictionary<Guid, List<Guid>> _salesCategoryIdsByReportingCategoryId;
        private readonly IReadOnlyDictionary<Guid, string> _areaNamesByAreaId;
        /// <summary>
        /// Supplies the full set of payment types used to select payments and refunds in AddMedia.
        /// </summary>
        private readonly PaymentTypeMapping _paymentTypeMapping = new PaymentTypeMapping();

        /// <summary>
        /// Keeps the dictionaries by reference. Name treats a null dictionary as holding no names.
        /// _salesCategoryIdsByReportingCategoryId is enumerated on every build, and
        /// _tipSharePctByJobId is queried for each tip-share job, so those two must not be null.
        /// </summary>
        public Dsr(
            IReadOnlyDictionary<Guid, string> userNamesById,
            IReadOnlyDictionary<Guid, string> locationNamesById,
            IReadOnlyDictionary<Guid, string> salesCategoryNamesById,
            IReadOnlyDictionary<Guid, string> adjustmentReasonDescriptionsById,
            IReadOnlyDictionary<Guid, string> paidoutReasonNamesById,
            IReadOnlyDictionary<Guid, string> taxNamesById,
            IReadOnlyDictionary<Guid, string> jobNamesById,
            IReadOnlyDictionary<Guid, decimal> tipSharePctByJobId,
            IReadOnlyDictionary<Guid, string> paymentOptionNamesById,
            IReadOnlyDictionary<Guid, string> reportingGroupNamesById,
            IReadOnlyDictionary<Guid, List<Guid>> salesCategoryIdsByReportingCategoryId,
            IReadOnlyDictionary<Guid, string> areaNamesByAreaId)
        {
            _userNamesById = userNamesById;
            _locationNamesById = locationNamesById;
            _salesCategoryNamesById = salesCategoryNamesById;
            _adjustmentReasonDescriptionsById = adjustmentReasonDescriptionsById;
            _paidoutReasonNamesById = paidoutReasonNamesById;
            _taxNamesById = taxNamesById;
            _jobNamesById = jobNamesById;
            _tipSharePctByJobId = tipSharePctByJobId;
            _paymentOptionNamesById = paymentOptionNamesById;
            _reportingGroupNamesById = reportingGroupNamesById;
            _salesCategoryIdsByReportingCategoryId = salesCategoryIdsByReportingCategoryId;
            _areaNamesByAreaId = areaNamesByAreaId;
        }

        public DsrData GetDsr(DateTime startDate, DateTime endDate, AreaSales areaSales, PaidoutProcessor paidouts)
        {
            // The overall sales are taken from areaSales.Sales. No paid-out or labor data is
            // given, so no labor lines are built.
            return BuildDsr(startDate, endDate, areaSales.Sales, areaSales, paidouts, null);
        }

        public DsrData GetDsrAndLabor(DateTime startDate, DateTime endDate, AreaSales areaSales, PaidoutProcessor paidouts, LaborSummary laborSummary)
        {
            // Same as GetDsr, but the labor summary adds hours, pay, labor percentage and sales
            // per hour to the statistics.
            return BuildDsr(startDate, endDate, areaSales.Sales, areaSales, paidouts, laborSummary);
        }

        public DsrData GetDsrByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds, AreaSales areaSales)
        {
            // No paid-outs are passed, so the paid-out section stays empty.
            var dsrData = BuildDsr(startDate, endDate, areaSales.Sales, areaSales, null, null);
            // Names the requested locations through Shared.GetLocationNames and the constructor's
            // location dictionary.
            dsrData.LocationNames = Shared.GetLocationNames(locationIds, _locationNamesById);
            return dsrData;
        }

        public DsrData GetDsrAndLaborByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds, AreaSales areaSales, LaborSummary laborSummary)
        {
            var dsrData = BuildDsr(startDate, endDate, areaSales.Sales, areaSales, null, laborSummary);
            dsrData.LocationNames = Shared.GetLocationNames(locationIds, _locationNamesById);
            return dsrData;
        }

        public DsrData GetDsrByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds,
            SalesProcessor sales, AreaSales areaSales, PaidoutProcessor paidouts)
        {
            // The overall SalesProcessor comes separately from areaSales. Summary, media and
            // category figures follow sales, while the area lines and their shares follow
            // areaSales.
            var dsrData = BuildDsr(startDate, endDate, sales, areaSales, paidouts, null);
            dsrData.OwnerNames = Shared.GetOwnerUserNames(ownerIds, _userNamesById);
            dsrData.LocationNames = Shared.GetLocationNames(locationIds, _locationNamesById);
            return dsrData;
        }

        public DsrData GetDsrAndLaborByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds,
            SalesProcessor sales, AreaSales areaSales, PaidoutProcessor paidouts, LaborSummary laborSummary)
        {
            // Fills owner names only. No location names are set here, even though sales are passed
            // separately.
            var dsrData = BuildDsr(startDate, endDate, sales, areaSales, paidouts, laborSummary);
            dsrData.OwnerNames = Shared.GetOwnerUserNames(ownerIds, _userNamesById);
            return dsrData;
        }

        public DsrData GetDsrAndLaborByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds,
            SalesProcessor sales, AreaSales areaSales, PaidoutProcessor paidouts, LaborSummary laborSummary)
        {
            var dsrData = BuildDsr(startDate, endDate, sales, areaSales, paidouts, laborSummary);
            dsrData.OwnerNames = Shared.GetOwnerUserNames(ownerIds, _userNamesById);
            dsrData.LocationNames = Shared.GetLocationNames(locationIds, _locationNamesById);
            return dsrData;
        }

        public DsrData GetDsrByDrawerIds(DateTime startDate, DateTime endDate, AreaSales areaSales, PaidoutProcessor paidouts,
            List<Guid> locationIds, List<string> drawerNames)
        {
            var dsrData = BuildDsr(startDate, endDate, areaSales.Sales, areaSales, paidouts, null);
            dsrData.LocationNames = Shared.GetLocationNames(locationIds, _locationNamesById);
            // Drawer names are joined with a comma and a space. For example, Bar and Patio become
            // "Bar, Patio".
            dsrData.Drawers = string.Join(", ", drawerNames);
            return dsrData;
        }

        /// <summary>
        /// paidouts and laborSummary may be null; their parts of the report are then left empty.
        /// </summary>
        private DsrData BuildDsr(DateTime startDate, DateTime endDate, SalesProcessor sales, AreaSales areaSales,
            PaidoutProcessor paidouts, LaborSummary laborSummary)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);

            try
            {
                // Check and cover counts come from the SalesProcessor passed in, not from
                // areaSales.
                var dsrData = new DsrData
                {
                    StartDate = startDate,
                    EndDate = endDate,
                    CheckCount = sales.CheckCount,
                    CoverCount = sales.CoverCount
                };

                AddSummary(dsrData, sales);
                AddStatistics(dsrData, sales, laborSummary);
                AddTaxes(dsrData, sales);
                AddTipShare(dsrData, sales);
                AddDeposits(dsrData, sales);
                AddMedia(dsrData, sales);
                AddAdjustments(dsrData, sales);
                AddCategorySales(dsrData, sales);
                AddAreaSales(dsrData, areaSales);

                // Each paid-out reason gets one line with its total and the count of paid-outs
                // carrying that reason id. With null paidouts no lines are added.
                if (paidouts != null)
                {
                    foreach (var total in paidouts.TotalsByPaidoutReasonId)
                    {
                        // The reason id serves both as the line's id text and as the key for
                        // looking up its name.
                        dsrData.Paidouts.Paidouts.Add(Shared.GenerateDataPoint(total.Key.ToString(), Name(_paidoutReasonNamesById, total.Key), total.Value,
                            paidouts.PaidOuts.Count(p => p.PaidOutReasonId == total.Key)));
                    }
                }

                // Gross sales and tip-share-qualifying sales both take GrossSalesForTipShareCalc,
                // so those two cash-out figures are always equal.
                dsrData.CashoutSummary.GrossSales = sales.GrossSalesForTipShareCalc;
                dsrData.CashoutSummary.NetSales = sales.NetSalesForTipShareCalc;
                dsrData.CashoutSummary.TipShareQualifyingSales = sales.GrossSalesForTipShareCalc;
                dsrData.CashoutSummary.TipShareAmount = sales.TipShareContribution;
                dsrData.CashoutSummary.TipsPaidout = sales.TipsPaidout;

                return dsrData;
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace for the caller after logging.
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Appends the summary lines in a fixed order, most of them copied straight from
        /// SalesProcessor. A few are derived here from several fields.
        /// </summary>
        private static void AddSummary(DsrData dsrData, SalesProcessor sales)
        {
            var summary = dsrData.Summary;
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.GrossSales, Resource.GrossSales, sales.GrossSales));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.Adjustments, Resource.Adjustments, sales.SalesAdjustments));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NetSales, Resource.NetSales, sales.NetSales));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.Tax, Resource.TotalTax, sales.SalesTax));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.TaxExempt, Resource.TaxExempt, sales.TaxExempt));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.TaxOwed, Resource.TaxOwed, sales.TaxOwed));
            // Derived here. For example, net 1,000.00 plus tax 80.00 gives 1,080.00.
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NetPlusTax, Resource.NetPlusTax, sales.NetSales + sales.SalesTax));
            // The quantity argument is the non-revenue item count, converted to double.
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NonRevenueSales, Resource.NonRevenueSales, sales.NonRevenueSales, (double)sales.NonRevenueSalesQuantity));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NonRevenueAdjustments, Resource.NonRevenueAdjustments, sales.SalesAdjustmentsNonRevenue));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NonRevenueTax, Resource.NonRevenueTax, sales.NonRevenueSalesTax));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NonRevenueGiftCardsIssued, Resource.NonRevenueGiftCardsIssued, sales.GiftCardsIssued, (double)sales.GiftCardsIssuedQuantity));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NonRevenueDeposits, Resource.NonRevenueDeposits, sales.Deposits, (double)sales.DepositsQuantity));
            // Adds non-revenue sales and their tax to net plus tax. For example, 1,000 + 80 + 50 +
            // 4 gives 1,134.
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NetPlusTaxPlusNonRevenueSales, Resource.NetPlusTaxPlusNonRevenueSales,
                sales.NetSales + sales.SalesTax + sales.NonRevenueSales + sales.NonRevenueSalesTax));
            // Filed under the ServiceCharges type but titled and valued as gratuities.
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.ServiceCharges, Resource.Gratuities, sales.Gratuities));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.GratuityTaxOwed, Resource.GratuityTaxOwed, sales.GratuityTaxOwed));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.ChargeTips, Resource.ChargedTips, sales.TipsCharged));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.GiftCardsCashout, Resource.GiftCardsCashout, sales.GiftCardsCashout));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.Refunds, Resource.Refunds, sales.Refunds));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.Paidouts, Resource.Paidouts, sales.Paidouts));
            // No-sale events carry no amount. The line holds 0 with the event count as its
            // quantity.
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NoSales, Resource.NoSales, 0m, sales.NoSaleCount));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.UnclaimedDepositPayments, Resource.UnclaimedDepositPayments, sales.UnclaimedDepositPayments));
            // The unfinished-transactions line shows CheckVariance.
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.UnfinishedTransactions, Resource.UnfinishedTransactions, sales.CheckVariance));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.RevenueTotal, Resource.RevenueTotal, sales.RevenueTotal));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.RevenueExpected, Resource.RevenueExpected, sales.RevenueExpected));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.StartingBanks, Resource.StartingBanks, sales.StartingBanks));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.CashDrops, Resource.CashDrops, sales.CashDrops));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.CashDeposits, Resource.CashDeposits, sales.CashDeposits));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.TotalDeposits, Resource.TotalDeposits, sales.TotalDeposits));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.DueToHouse, Resource.CashOwedToHouse, sales.CashOwedToHouse));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.TipShareContribution, Resource.TipShareContribution, sales.TipShareContribution));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.CashOwedLessTipshare, Resource.CashOwedLessTipshare, sales.CashOwedLessTipshare));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.CashOnHand, Resource.CashOnHand, sales.CashOnHand));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.OverShort, Resource.OverShort, sales.OverShort));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.GrossSalesForTipShareCalc, Resource.GrossSalesForTipShareCalc, sales.GrossSalesForTipShareCalc));
            summary.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.NetSalesForTipShareCalc, Resource.NetSalesForTipShareCalc, sales.NetSalesForTipShareCalc));
        }

        /// <summary>
        /// Averages carry their divisor as Quantity, so a cash-out can recompute them from a
        /// difference of two reports.
        /// </summary>
        private static void AddStatistics(DsrData dsrData, SalesProcessor sales, LaborSummary laborSummary)
        {
            var statistics = dsrData.Statistics;
            // Net sales of 1,000.00 over 40 checks give a line of 25.00 with quantity 40.
            statistics.Add(Average(DsrDataPointType.NetSalesPerCheck, Resource.NetSalesPerCheck, sales.NetSales, sales.CheckCount));
            statistics.Add(Average(DsrDataPointType.NetSalesPerCover, Resource.NetSalesPerCover, sales.NetSales, sales.CoverCount));
            statistics.Add(Average(DsrDataPointType.NetSalesPerGuest, Resource.NetSalesPerGuest, sales.NetSales, sales.GuestCount));
            statistics.Add(Average(DsrDataPointType.GuestAverageNetSaleAdvanced, Resource.GuestAverageNetSaleAdvanced, sales.NetAdvancedSales, sales.GuestCountAdvanced));

            // Without labor data only the four averages are added.
            if (laborSummary == null)
            {
                return;
            }

            // Hours come in as double and are converted to decimal for the data point.
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.LaborHoursRegular, Resource.LaborHoursRegular, (decimal)laborSummary.RegularHours));
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.LaborHoursOvertime, Resource.LaborHoursOvertime, (decimal)laborSummary.OvertimeHours));
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.LaborHoursDoubletime, Resource.LaborHourDoubletime, (decimal)laborSummary.DoubletimeHours));
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.TotalHours, Resource.LaborHoursTotal, (decimal)laborSummary.TotalHours));
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.LaborDollarsRegular, Resource.LaborDollarsRegular, laborSummary.RegularPay));
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.LaborDollarsOvertime, Resource.LaborDollarsOvertime, laborSummary.OvertimePay));
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.LaborDollarsDoubletime, Resource.LaborDollarsDoubletime, laborSummary.DoubleTimePay));
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.LaborDollarsTotal, Resource.LaborDollarsTotal, laborSummary.TotalPay));
            // The labor percentage comes from Shared.CalculatePercentage, with net sales passed
            // first and total pay second, in the same argument order as the category shares.
            statistics.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.LaborPercentage, Resource.LaborPercentage, Shared.CalculatePercentage(sales.NetSales, laborSummary.TotalPay)));
            // Sales per labor hour reuses the NetSales title. For example, 1,000.00 over 80 hours
            // gives 12.50 with quantity 80.
            statistics.Add(Average(DsrDataPointType.SalesPerHours, Resource.NetSales, sales.NetSales, (decimal)laborSummary.TotalHours));
        }

        /// <summary>
        /// Returns 0 when count is 0 instead of dividing. Otherwise it rounds to two places with
        /// Math.Round's default to-even rule: 100 over 3 gives 33.33 with quantity 3.
        /// </summary>
        private static DsrDataPoint Average(DsrDataPointType dataPointType, string title, decimal amount, decimal count)
        {
            return Shared.GenerateDsrDataPoint(dataPointType, title, count == 0 ? 0m : Math.Round(amount / count, 2), (double)count);
        }

        /// <summary>
        /// One line per tax id in SalesTaxByType, keyed by the id text and titled from the tax
        /// names.
        /// </summary>
        private void AddTaxes(DsrData dsrData, SalesProcessor sales)
        {
            foreach (var taxes in sales.SalesTaxByType)
            {
                dsrData.Taxes.Add(Shared.GenerateDsrDataPoint(taxes.Key.ToString(), DsrDataPointType.Tax, Name(_taxNamesById, taxes.Key), taxes.Value.Tax));
            }
        }

        /// <summary>
        /// One line per job that has a contribution. A job with a configured percentage gets it in
        /// the title, so Server with 3 shows as "Server (3%)".
        /// </summary>
        private void AddTipShare(DsrData dsrData, SalesProcessor sales)
        {
            foreach (var contribution in sales.TipShareContributionByJobId)
            {
                var title = Name(_jobNamesById, contribution.Key);
                if (_tipSharePctByJobId.ContainsKey(contribution.Key))
                {
                    title = string.Format("{0} ({1}%)", title, _tipSharePctByJobId[contribution.Key]);
                }
                dsrData.TipShare.Add(Shared.GenerateDsrDataPoint(contribution.Key.ToString(), DsrDataPointType.TipShareContribution, title, contribution.Value));
            }
        }

        /// <summary>
        /// Five expected-deposit lines, one per tender group, copied straight from SalesProcessor.
        /// </summary>
        private static void AddDeposits(DsrData dsrData, SalesProcessor sales)
        {
            dsrData.Deposits.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.CashExpectedDeposit, Resource.CashExpectedDeposit, sales.CashExpectedDeposit));
            dsrData.Deposits.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.CreditExpectedDeposit, Resource.CreditExpectedDeposit, sales.CreditExpectedDeposit));
            dsrData.Deposits.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.GiftCardExpectedDeposit, Resource.GiftCardExpectedDeposit, sales.GiftCardExpectedDeposit));
            dsrData.Deposits.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.DepositExpectedDeposit, Resource.DepositExpectedDeposit, sales.DepositExpectedDeposit));
            dsrData.Deposits.Add(Shared.GenerateDsrDataPoint(DsrDataPointType.AlternateExpectedDeposit, Resource.AlternateExpectedDeposit, sales.AlternateExpectedDeposit));
        }

        /// <summary>
        /// One media line per payment option, for collected payments and for refunds.
        /// </summary>
        private void AddMedia(DsrData dsrData, SalesProcessor sales)
        {
            var paymentTypes = _paymentTypeMapping.AllPaymetTypes;
            // Payments are grouped by payment option, and each line sums amounts and tips and
            // counts the payments. For example, two payments of 20.00 and 30.00 with tips of 2.00
            // and 3.00 give 50.00, count 2, tips 5.00.
            foreach (var option in sales.PaymentsByPaymentType(paymentTypes).GroupBy(p => p.PaymentOptionId))
            {
                dsrData.Media.Payments.Add(Shared.GenerateMediaDataPoint(option.Key.ToString(), Name(_paymentOptionNamesById, option.Key),
                    option.Sum(p => p.PaymentAmount), option.Count(), option.Sum(p => p.TipAmount)));
            }
            // Refunds are grouped the same way into their own list.
            foreach (var option in sales.RefundsByPaymentType(paymentTypes).GroupBy(p => p.PaymentOptionId))
            {
                dsrData.Media.Refunds.Add(Shared.GenerateMediaDataPoint(option.Key.ToString(), Name(_paymentOptionNamesById, option.Key),
                    option.Sum(p => p.PaymentAmount), option.Count(), option.Sum(p => p.TipAmount)));
            }
            // Totals are summed over the lines just built, so they cover only the selected payment
            // types.
            dsrData.Media.PaymentsTotal = dsrData.Media.Payments.Sum(p => p.Value);
            dsrData.Media.RefundsTotal = dsrData.Media.Refunds.Sum(p => p.Value);
            // The refund lines are also added to the report's top-level Refunds list, so both
            // lists hold the same entries.
            dsrData.Refunds.AddRange(dsrData.Media.Refunds);
        }

        /// <summary>
        /// Voids, comps and discounts are listed separately, one line per reason. All three read
        /// the same two dictionaries, keyed by adjustment type and then by reason id.
        /// </summary>
        private void AddAdjustments(DsrData dsrData, SalesProcessor sales)
        {
            var amounts = sales.SalesAdjustmentsByReasonIdByAdjustmentType;
            var quantities = sales.SalesAdjustmentsQuantityByReasonIdByAdjustmentType;
            AddAdjustmentLines(dsrData.Adjustments.Voids, AdjustmentType.Void, amounts, quantities);
            AddAdjustmentLines(dsrData.Adjustments.Comps, AdjustmentType.Comp, amounts, quantities);
            AddAdjustmentLines(dsrData.Adjustments.Discounts, AdjustmentType.Discount, amounts, quantities);
        }

        /// <summary>
        /// Adds nothing when the type has no amounts. Reasons that appear only in the quantities
        /// are never listed.
        /// </summary>
        private void AddAdjustmentLines(List<DataPoint> lines, AdjustmentType adjustmentType,
            Dictionary<AdjustmentType, Dictionary<Guid, decimal>> amounts, Dictionary<AdjustmentType, Dictionary<Guid, decimal>> quantities)
        {
            if (!amounts.ContainsKey(adjustmentType))
            {
                return;
            }
            foreach (var reason in amounts[adjustmentType])
            {
                // A reason with an amount but no quantity entry, under either key, gets quantity
                // 0.
                var quantity = quantities.ContainsKey(adjustmentType) && quantities[adjustmentType].ContainsKey(reason.Key) ? quantities[adjustmentType][reason.Key] : 0m;
                lines.Add(Shared.GenerateDataPoint(reason.Key.ToString(), Name(_adjustmentReasonDescriptionsById, reason.Key), reason.Value, (double)quantity));
            }
        }

        /// <summary>
        /// Sales categories, then the same figures summed per reporting category; shares are taken
        /// against gross and net sales.
        /// </summary>
        private void AddCategorySales(DsrData dsrData, SalesProcessor sales)
        {
            // One line per sales category that has order items. Its net is its sales minus the
            // adjustment amount in sales, so 500.00 less 40.00 gives a net of 460.00.
            foreach (var category in sales.OrderItemProcessorBySalesCategoryId)
            {
                // A category with no adjustment processor gets 0 for comps, discounts, voids and
                // adjustments.
                var adjustments = sales.AdjustmentProcessorBySalesCategoryId.ContainsKey(category.Key) ? sales.AdjustmentProcessorBySalesCategoryId[category.Key] : null;
                var comps = adjustments == null ? 0m : adjustments.Comps;
                var discounts = adjustments == null ? 0m : adjustments.Discounts;
                var voids = adjustments == null ? 0m : adjustments.Voids;
                var netSales = category.Value.Sales - (adjustments == null ? 0m : adjustments.AdjustmentAmountInSales);
                var title = Name(_salesCategoryNamesById, category.Key);

                // The gross share is taken against overall gross sales, and the net share against
                // overall net sales.
                dsrData.CategorySales.Add(Shared.GenerateCategorySalesDataPoint(category.Key, title, category.Value.Sales,
                    Shared.CalculatePercentage(sales.GrossSales, category.Value.Sales), Shared.CalculatePercentage(sales.NetSales, netSales),
                    netSales, comps, discounts, voids, (double)category.Value.Quantity));

                // Non-revenue lines appear only for categories with non-revenue sales. Their net
                // share is fixed at 0 and their net equals their value.
                if (category.Value.NonRevenueSales != 0)
                {
                    dsrData.NonRevenueSales.Add(Shared.GenerateCategorySalesDataPoint(category.Key, title, category.Value.NonRevenueSales,
                        Shared.CalculatePercentage(sales.NonRevenueSales, category.Value.NonRevenueSales), 0m,
                        category.Value.NonRevenueSales, 0m, 0m, 0m, (double)category.Value.NonRevenueQuantity));
                }
            }
            // Copied before the reporting-category loop, so SalesCategorySales holds only the
            // sales-category lines.
            dsrData.SalesCategorySales.AddRange(dsrData.CategorySales);

            // A reporting category none of whose sales categories has a line is skipped, in both
            // the revenue and the non-revenue lists.
            foreach (var reportingCategory in _salesCategoryIdsByReportingCategoryId)
            {
                var revenue = dsrData.CategorySales.Where(c => reportingCategory.Value.Contains(c.CategoryId)).ToList();
                if (revenue.Any())
                {
                    dsrData.ReportingCategorySales.Add(SumCategories(reportingCategory.Key, revenue, sales.GrossSales, sales.NetSales));
                }
                var nonRevenue = dsrData.NonRevenueSales.Where(c => reportingCategory.Value.Contains(c.CategoryId)).ToList();
                if (nonRevenue.Any())
                {
                    // Non-revenue groups take their share against total non-revenue sales and get
                    // 0 as the net total.
                    dsrData.ReportingCategoryNonRevenueSales.Add(SumCategories(reportingCategory.Key, nonRevenue, sales.NonRevenueSales, 0m));
                }
            }
        }

        /// <summary>
        /// Sums value, net, comps, discounts, voids and quantity over the given lines. Both shares
        /// are then recomputed from the sums rather than added up from the lines' own shares.
        /// </summary>
        private CategorySalesDataPoint SumCategories(Guid reportingCategoryId, List<CategorySalesDataPoint> categories, decimal grossTotal, decimal netTotal)
        {
            var value = categories.Sum(c => c.Value);
            var netSales = categories.Sum(c => c.NetSales);
            return Shared.GenerateCategorySalesDataPoint(reportingCategoryId, Name(_reportingGroupNamesById, reportingCategoryId), value,
                Shared.CalculatePercentage(grossTotal, value), Shared.CalculatePercentage(netTotal, netSales), netSales,
                categories.Sum(c => c.Comps), categories.Sum(c => c.Discounts), categories.Sum(c => c.Voids), categories.Sum(c => c.Quantity));
        }

        /// <summary>
        /// One line per area, built from that area's own figures. Shares are taken against
        /// AreaSales.Sales, and the quantity column holds the area's check count.
        /// </summary>
        private void AddAreaSales(DsrData dsrData, AreaSales areaSales)
        {
            var total = areaSales.Sales;
            foreach (var area in areaSales.SalesByAreaId)
            {
                var sales = area.Value;
                dsrData.AreaSales.Add(Shared.GenerateCategorySalesDataPoint(area.Key, Name(_areaNamesByAreaId, area.Key), sales.GrossSales,
                    Shared.CalculatePercentage(total.GrossSales, sales.GrossSales), Shared.CalculatePercentage(total.NetSales, sales.NetSales),
                    sales.NetSales, sales.CompsInSales, sales.DiscountsInSales, sales.VoidsInSales, sales.CheckCount));
            }
        }

        /// <summary>
        /// Falls back to Resource.UNKNOWN when the dictionary is null or lacks the id, so a missing
        /// name never stops the report.
        /// </summary>
        private static string Name(IReadOnlyDictionary<Guid, string> namesById, Guid id)
        {
            return namesById != null && namesById.ContainsKey(id) ? namesById[id] : Resource.UNKNOWN;
        }
    }
}

/*
 * Compares a control copy and a candidate copy of several kinds of reporting data and reports
 * whether they agree, using one Equals overload per type. Most overloads reduce each side's
 * collections to totals keyed by business date and a second key such as category, payment name or
 * reason, then compare the totals with a tolerance. Daily sales report data goes through two
 * private Compare helpers, which log each mismatch to the "Science" logger under a data point name
 * and turn any exception into false. The other types go through CompareWithDoubleLookup, which
 * builds its totals with DoubleLookup and neither logs nor catches exceptions. Tolerances are one
 * cent for money, 0.0001 for percentages and 0.01 for hours.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using log4net;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.MoneyManagement;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;

namespace Renrotec.WebServices.ReportingService {
    /// <summary>
    /// Each equality interface is implemented by a public Equals overload; the type of the
    /// arguments picks which comparison runs.
    /// </summary>
    class ReportComparer :
        IEqualityComparer<DsrData>,
        IEqualityComparer<List<CategorySalesData>>,
        IEqualityComparer<List<ItemSale>>,
        IEqualityComparer<PaymentData>,
        IEqualityComparer<PaidoutData>,
        IEqualityComparer<List<Adjustment>>,
        IEqualityComparer<List<AdjustmentDetail>>,
        IEqualityComparer<List<PayRecordSummary>>,
        IEqualityComparer<List<TimeRecordSummary>>,
        IEqualityComparer<HourlySummary>,
        IEqualityComparer<TipShareSales> {

        /// <summary>
        /// Static and shared by every instance; only the DsrData comparison path writes mismatches
        /// and exceptions to it.
        /// </summary>
        static ILog ScienceLog = LogManager.GetLogger("Science");

        /// <summary>
        /// Tolerances are checked with a strict less-than: money values 10.00 and 10.009 count as
        /// equal (difference 0.009), while 10.00 and 10.01 do not (difference 0.01 is not below
        /// 0.01).
        /// </summary>
        private const decimal DECIMAL_MONEY_DELTA = 0.01m;
        private const decimal DECIMAL_PERCENT_DELTA = .0001m;
        private const double HOURS_DELTA = 0.01;

        /// <summary>
        /// Combines the data points with the non-short-circuiting &amp; operator, so every check
        /// runs and logs its own mismatch even after one has failed. Counts are compared exactly
        /// and sums with a tolerance. Keyed collections go through the join-key Compare overload,
        /// which compares per-key totals. If a member such as Adjustments is null, the selector
        /// throws, and Compare logs the exception and returns false for that point only.
        /// </summary>
        public bool Equals(DsrData x, DsrData y) {
            return this.Compare(x, y, dsr => dsr.Adjustments.Comps.Count, ExactValueEqualityComparer, "dsr.Adjustments.Comps.Count")
                & this.Compare(x, y, dsr => dsr.Adjustments.Comps.Sum(c => c.Value), MoneyEqualityComparer, "dsr.Adjustments.Comps.Sum(c => c.Value)")
                & this.Compare(x, y, dsr => dsr.Adjustments.Discounts.Count, ExactValueEqualityComparer, "dsr.Adjustments.Discounts.Count")
                & this.Compare(x, y, dsr => dsr.Adjustments.Discounts.Sum(c => c.Value), MoneyEqualityComparer, "dsr.Adjustments.Discounts.Sum(c => c.Value)")
                & this.Compare(x, y, dsr => dsr.Adjustments.Voids.Count, ExactValueEqualityComparer, "dsr.Adjustments.Voids.Count")
                & this.Compare(x, y, dsr => dsr.Adjustments.Voids.Sum(c => c.Value), MoneyEqualityComparer, "dsr.Adjustments.Voids.Sum(c => c.Value)")
                & this.Compare(x, y, dsr => dsr.CategoryLabor.Count, ExactValueEqualityComparer, "dsr.CategoryLabor.Count")
                & this.Compare(x, y, dsr => dsr.CategoryLabor.Sum(l => l.Value), PercentEqualityComparer, "dsr.CategoryLabor.Sum(l => l.Value)")
                & this.Compare(x, y, dsr => dsr.CategorySales.Count, ExactValueEqualityComparer, "dsr.CategorySales.Count")
                & this.Compare(x, y, dsr => dsr.CategorySales, cs => cs.CategoryId, sales => sales.Sum(d => d.Value), MoneyEqualityComparer, "dsr.CategorySales.Values")
                & this.Compare(x, y, dsr => dsr.SalesCategorySales.Count, ExactValueEqualityComparer, "dsr.SalesCategorySales.Count")
                & this.Compare(x, y, dsr => dsr.SalesCategorySales, cs => cs.CategoryId, sales => sales.Sum(d => d.Value), MoneyEqualityComparer, "dsr.SalesCategorySales.Values")
                & this.Compare(x, y, dsr => dsr.ReportingCategorySales.Count, ExactValueEqualityComparer, "dsr.ReportingCategorySales.Count")
                & this.Compare(x, y, dsr => dsr.ReportingCategorySales, cs => cs.CategoryId, sales => sales.Sum(d => d.Value), MoneyEqualityComparer, "dsr.ReportingCategorySales.Values")
                & this.Compare(x, y, dsr => dsr.NonRevenueSales.Count, ExactValueEqualityComparer, "dsr.NonRevenueSales.Count")
                & this.Compare(x, y, dsr => dsr.NonRevenueSales, cs => cs.CategoryId, sales => sales.Sum(d => d.Value), MoneyEqualityComparer, "dsr.NonRevenueSales.Values")
                & this.Compare(x, y, dsr => dsr.ReportingCategoryNonRevenueSales.Count, ExactValueEqualityComparer, "dsr.ReportingCategoryNonRevenueSales.Count")
                & this.Compare(x, y, dsr => dsr.ReportingCategoryNonRevenueSales, cs => cs.CategoryId, sales => sales.Sum(d => d.Value), MoneyEqualityComparer, "dsr.ReportingCategoryNonRevenueSales.Values")
                & this.Compare(x, y, dsr => dsr.Summary, cs => cs.DataPointType, sales => sales.Sum(d => d.Value), MoneyEqualityComparer, "dsr.Summary")
                & this.Compare(x, y, dsr => dsr.EndDate, ExactValueEqualityComparer, "dsr.EndDate")
                & this.Compare(x, y, dsr => dsr.StartDate, ExactValueEqualityComparer, "dsr.StartDate");
        }

        /// <summary>
        /// Returns the instance's own default hash code rather than one built from the fields
        /// Equals compares; every GetHashCode overload here does the same.
        /// </summary>
        public int GetHashCode(DsrData obj) {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Groups each list by BusinessDate and then CategoryId, summing the Price of every
        /// ItemSale in the group, and requires exactly equal totals with no tolerance. Example:
        /// control holds two entries for one date and category, with prices 3.00+2.00 and 1.00, for
        /// a total of 6.00. Candidate holds a single entry totalling 6.00. The totals match, but
        /// the counts are 2 and 1, so the result is false.
        /// </summary>
        public bool Equals(List<CategorySalesData> x, List<CategorySalesData> y) {
            var controlLookups = x.GroupBy(csd => csd.BusinessDate).ToDictionary(gp => gp.Key, gp => gp.GroupBy(csd => csd.CategoryId).ToDictionary(gp2 => gp2.Key, gp2 => gp2.Sum(csd => csd.ItemSales.Sum(itm => itm.Price))));
            var candidateLookups = y.GroupBy(csd => csd.BusinessDate).ToDictionary(gp => gp.Key, gp => gp.GroupBy(csd => csd.CategoryId).ToDictionary(gp2 => gp2.Key, gp2 => gp2.Sum(csd => csd.ItemSales.Sum(itm => itm.Price))));
            // Walks only the control keys, so a date or category present only in the candidate is
            // caught only when it also changes the list count. The & operator evaluates both sides
            // even when the counts differ.
            return x.Count == y.Count & controlLookups.All(xDate => xDate.Value.All(xCategoryId => candidateLookups.ContainsKey(xDate.Key) && candidateLookups[xDate.Key].ContainsKey(xCategoryId.Key) && xCategoryId.Value == candidateLookups[xDate.Key][xCategoryId.Key]));
        }

        public int GetHashCode(List<CategorySalesData> obj) {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Totals Price per BusinessDate and ItemCategory through DoubleLookup, starting from a
        /// decimal seed. Totals must be exactly equal.
        /// </summary>
        public bool Equals(List<ItemSale> x, List<ItemSale> y) {
            Func<decimal, ItemSale, decimal> aggregator = (i, item) => i + item.Price;
            var xLookup = DoubleLookup(x, i => i.BusinessDate, i => i.ItemCategory, 0.00m, aggregator);
            var yLookup = DoubleLookup(y, i => i.BusinessDate, i => i.ItemCategory, 0.00m, aggregator);
            // The && operator skips the key walk when the counts differ; both lookups have already
            // been built by then.
            return x.Count == y.Count && xLookup.All(bd => bd.Value.All(id => yLookup.ContainsKey(bd.Key) && yLookup[bd.Key].ContainsKey(id.Key) && yLookup[bd.Key][id.Key] == id.Value));
        }

        public int GetHashCode(List<ItemSale> obj) {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Builds an ILookup of each side by join key and walks the union of keys. Indexing an
        /// ILookup with a key it lacks yields an empty sequence, so a key present on one side only
        /// fails the count check. Example: key 7 with two control items and no candidate items logs
        /// "Wrong number of items" with 2 and 0. The method returns false at the first failing key.
        /// </summary>
        private bool Compare<TElement, TJoinKey, TValue>(DsrData control, DsrData candidate, Func<DsrData, List<TElement>> collection, Func<TElement, TJoinKey> joinKey, Func<IEnumerable<TElement>, TValue> aggregator, Func<TValue, TValue, bool> valueEqualityComparer, string dataPointName) {
            try {
                var firstLookup = collection(control).ToLookup(joinKey);
                var secondLookup = collection(candidate).ToLookup(joinKey);
                // Concatenating both lookups before Distinct covers keys that exist only in the
                // candidate, which a walk over the control keys alone would miss.
                var joinKeysSet = firstLookup.Concat(secondLookup).Select(g => g.Key).Distinct();
                foreach (var key in joinKeysSet) {
                    var firstItems = firstLookup[key];
                    var secondItems = secondLookup[key];
                    // Counts are checked before aggregation, so a missing key is reported as a
                    // count mismatch rather than as a comparison of a sum against an empty total.
                    if (firstItems.Count() != secondItems.Count()) {
                        ScienceLog.ErrorFormat("Wrong number of items. Data Point = {0}, Key = {1}, Control = {2}, Candidate = {3}", dataPointName, key, firstItems.Count(), secondItems.Count());
                        return false;
                    }
                    var firstValue = aggregator(firstItems);
                    var secondValue = aggregator(secondItems);
                    if (!valueEqualityComparer(firstValue, secondValue)) {
                        // The log message calls the aggregator again rather than reusing
                        // firstValue and secondValue, so each aggregate is computed twice on this
                        // path.
                        ScienceLog.ErrorFormat("Items don't match. Data Point = {0}, Key = {1}, Control = {2}, Candidate = {3}", dataPointName, key, aggregator(firstItems), aggregator(secondItems));
                        return false;
                    }
                }
                return true;
            } catch (Exception ex) {
                ScienceLog.Error("Kaboom", ex);
                return false;
            }
        }

        /// <summary>
        /// Reduces each report to a single value and compares the two. The null branch applies to
        /// reference and nullable results. For non-nullable value types such as int, decimal or
        /// DateTime, the null test is always false and the comparer decides.
        /// </summary>
        private bool Compare<T>(DsrData control, DsrData candidate, Func<DsrData, T> reduce, Func<T, T, bool> valueEqualityComparer, string dataPointName) {
            try {
                var controlValue = reduce(control);
                var candidateValue = reduce(candidate);
                if (controlValue == null) {
                    var isNull = candidateValue == null;
                    if (!isNull) {
                        // Only the data point name is logged here, not the two values.
                        ScienceLog.ErrorFormat("Stuff ain't null, DataPoint = {0}", dataPointName);
                    }
                    return isNull;
                }

                // A null candidate with a non-null control reaches the comparer;
                // ExactValueEqualityComparer returns false for it.
                var areEqual = valueEqualityComparer(controlValue, candidateValue);
                if (!areEqual) {
                    ScienceLog.ErrorFormat("Stuff ain't equal, DataPoint = {0}", dataPointName);
                }

                return areEqual;
            } catch (Exception ex) {
                ScienceLog.Error("Kaboom", ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a two-level dictionary whose leaves fold the grouped items from the seed.
        /// Example: (D1,"Visa",10), (D1,"Visa",5) and (D1,"Amex",2) with seed 0 and addition give
        /// {D1: {Visa: 15, Amex: 2}}. ToDictionary throws on a null key, so both key selectors must
        /// return non-null values.
        /// </summary>
        private Dictionary<TFirst, Dictionary<TSecond, TAccumlate>> DoubleLookup<T, TFirst, TSecond, TAccumlate>(ICollection<T> items, Func<T, TFirst> first, Func<T, TSecond> second, TAccumlate seed, Func<TAccumlate, T, TAccumlate> aggregator) {
            return items.GroupBy(first)
                    .ToDictionary(d => d.Key, d => d.GroupBy(second).ToDictionary(e => e.Key, e => e.Aggregate(seed, aggregator)));
        }

        /// <summary>
        /// Requires equal item counts, then checks that every control leaf exists in the candidate
        /// and matches within the given comparer. Candidate-only keys are detected only through the
        /// count check. Exceptions propagate to the caller. The comparer receives the candidate
        /// value first; the tolerance comparers are symmetric, so the order does not change their
        /// result.
        /// </summary>
        private bool CompareWithDoubleLookup<T, TFirst, TSecond, TAccumulate>(ICollection<T> control, ICollection<T> candidate, Func<T, TFirst> first, Func<T, TSecond> second, TAccumulate seed, Func<TAccumulate, T, TAccumulate> aggregator, Func<TAccumulate, TAccumulate, bool> valueEqualityComparer) {
            var controlLookup = this.DoubleLookup(control, first, second, seed, aggregator);
            var candidateLookup = this.DoubleLookup(candidate, first, second, seed, aggregator);
            return control.Count == candidate.Count && controlLookup.All(k1 => k1.Value.All(k2 => candidateLookup.ContainsKey(k1.Key) && candidateLookup[k1.Key].ContainsKey(k2.Key) && valueEqualityComparer(candidateLookup[k1.Key][k2.Key], k2.Value)));
        }

        public bool Equals(PaymentData x, PaymentData y) {
            // Each of the six payment kinds is totalled per business date and payment name. Cash
            // and deposits use a constant second key, so they are totalled per date only. The &&
            // operator stops at the first kind that differs.
            return this.CompareWithDoubleLookup(x.AlternatePayments, y.AlternatePayments, p => p.BusinessDate, p => p.PaymentName, 0.00m, (a, p) => a + p.PaymentAmount, MoneyEqualityComparer) &&
                this.CompareWithDoubleLookup(x.CashPayments, y.CashPayments, p => p.BusinessDate, p => "Cash", 0.00m, (a, p) => a + p.PaymentAmount, MoneyEqualityComparer) &&
                this.CompareWithDoubleLookup(x.CreditCardPayments, y.CreditCardPayments, p => p.BusinessDate, p => p.PaymentName, 0.00m, (a, p) => a + p.PaymentAmount, MoneyEqualityComparer) &&
                this.CompareWithDoubleLookup(x.DepositsApplied, y.DepositsApplied, p => p.BusinessDate, p => "Deposit", 0.00m, (a, p) => a + p.PaymentAmount, MoneyEqualityComparer) &&
                this.CompareWithDoubleLookup(x.GiftCardPayments, y.GiftCardPayments, p => p.BusinessDate, p => p.PaymentName, 0.00m, (a, p) => a + p.PaymentAmount, MoneyEqualityComparer) &&
                this.CompareWithDoubleLookup(x.OfflinePayments, y.OfflinePayments, p => p.BusinessDate, p => p.PaymentName, 0.00m, (a, p) => a + p.PaymentAmount, MoneyEqualityComparer);
        }

        public int GetHashCode(PaymentData obj) {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Compares only the number of paidouts and their exact overall total, with no per-date
        /// breakdown and no tolerance.
        /// </summary>
        public bool Equals(PaidoutData x, PaidoutData y) {
            return x.Paidouts.Count == y.Paidouts.Count &&
                x.Paidouts.Sum(p => p.PaymentAmount) == y.Paidouts.Sum(p => p.PaymentAmount);
        }

        public int GetHashCode(PaidoutData obj) {
            return obj.GetHashCode();
        }

        public bool Equals(List<Adjustment> x, List<Adjustment> y) {
            // Runs the same date-and-reason grouping twice, first totalling AdjustmentAmount and
            // then RefundAmount; both must match within a cent.
            return this.CompareWithDoubleLookup(x, y, c => c.BusinessDate, c => c.AdjustmentReason, 0.00m, (a, c) => a + c.AdjustmentAmount, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDate, c => c.AdjustmentReason, 0.00m, (a, c) => a + c.RefundAmount, MoneyEqualityComparer);
        }

        public int GetHashCode(List<Adjustment> obj) {
            return obj.GetHashCode();
        }

        public bool Equals(List<AdjustmentDetail> x, List<AdjustmentDetail> y) {
            // Applies the same two checks as the Adjustment overload, on the detail records.
            return this.CompareWithDoubleLookup(x, y, c => c.BusinessDate, c => c.AdjustmentReason, 0.00m, (a, c) => a + c.AdjustmentAmount, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDate, c => c.AdjustmentReason, 0.00m, (a, c) => a + c.RefundAmount, MoneyEqualityComparer);
        }

        public int GetHashCode(List<AdjustmentDetail> obj) {
            return obj.GetHashCode();
        }

        public bool Equals(List<PayRecordSummary> x, List<PayRecordSummary> y) {
            // The constant "" second key collapses each date into one bucket, so totals are per
            // BusinessDateTime only. The seed literal sets the accumulator type: 0.00 makes the
            // hour totals double, checked with the hours tolerance, and 0.00m makes the pay and
            // tip totals decimal, checked with the money tolerance.
            return this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00m, (a, c) => a + c.DeclaredTips, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00, (a, c) => a + c.DoubletimeHours, HoursEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00m, (a, c) => a + c.DoubleTimePay, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00, (a, c) => a + c.OvertimeHours, HoursEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00m, (a, c) => a + c.OvertimePay, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00, (a, c) => a + c.RegularHours, HoursEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00m, (a, c) => a + c.RegularPay, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00, (a, c) => a + c.TotalHours, HoursEqualityComparer)
                && this.CompareWithDoubleLookup(x, y, c => c.BusinessDateTime, c => "", 0.00m, (a, c) => a + c.TotalPay, MoneyEqualityComparer);
        }

        public int GetHashCode(List<PayRecordSummary> obj) {
            return obj.GetHashCode();
        }

        public bool Equals(List<TimeRecordSummary> x, List<TimeRecordSummary> y) {
            // Keys totals by UserId. Each summary contributes the sum over its own TimeRecords,
            // and those sums add up per user. The count check compares numbers of summaries, not
            // numbers of time records.
            return this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00m, (a, c) => a + c.TimeRecords.Sum(p => p.CreditCardTips), MoneyEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00m, (a, c) => a + c.TimeRecords.Sum(p => p.DeclaredTips), MoneyEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00, (a, c) => a + c.TimeRecords.Sum(p => p.DoubletimeHours), HoursEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00m, (a, c) => a + c.TimeRecords.Sum(p => p.DoubleTimePay), MoneyEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00m, (a, c) => a + c.TimeRecords.Sum(p => p.GiftCardTips), MoneyEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00m, (a, c) => a + c.TimeRecords.Sum(p => p.NetSales), MoneyEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00, (a, c) => a + c.TimeRecords.Sum(p => p.OvertimeHours), HoursEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00m, (a, c) => a + c.TimeRecords.Sum(p => p.OvertimePay), MoneyEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00, (a, c) => a + c.TimeRecords.Sum(p => p.RegularHours), HoursEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00m, (a, c) => a + c.TimeRecords.Sum(p => p.RegularPay), MoneyEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00, (a, c) => a + c.TimeRecords.Sum(p => p.TotalHours), HoursEqualityComparer)
            && this.CompareWithDoubleLookup(x, y, c => c.UserId, c => "", 0.00m, (a, c) => a + c.TimeRecords.Sum(p => p.TotalPay), MoneyEqualityComparer);
        }

        public int GetHashCode(List<TimeRecordSummary> obj) {
            return obj.GetHashCode();
        }

        public bool Equals(HourlySummary x, HourlySummary y) {
            // Header fields must be exactly equal with no tolerance. The per-hour values, keyed by
            // BusinessDateTime and Hour, are then compared within tolerances. Labor percentage and
            // productivity use the percent tolerance; costs and sales use the money tolerance.
            return x.BusinessDate == y.BusinessDate
                && x.HourlyRecords.Count == y.HourlyRecords.Count
                && x.LaborPercentage == y.LaborPercentage
                && x.TotalLaborCost == y.TotalLaborCost
                && x.TotalNetSales == y.TotalNetSales
                && x.TotalNetSold == y.TotalNetSold
                && x.TotalNetAdvanced == y.TotalNetAdvanced
                && this.CompareWithDoubleLookup(x.HourlyRecords, y.HourlyRecords, c => c.BusinessDateTime, c => c.Hour, 0.00m, (a, c) => a + c.HourlyLaborCost, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x.HourlyRecords, y.HourlyRecords, c => c.BusinessDateTime, c => c.Hour, 0.00m, (a, c) => a + c.HourlyNetSales, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x.HourlyRecords, y.HourlyRecords, c => c.BusinessDateTime, c => c.Hour, 0.00m, (a, c) => a + c.LaborPercentage, PercentEqualityComparer)
                && this.CompareWithDoubleLookup(x.HourlyRecords, y.HourlyRecords, c => c.BusinessDateTime, c => c.Hour, 0.00m, (a, c) => a + c.LaborProductivity, PercentEqualityComparer)
                && this.CompareWithDoubleLookup(x.HourlyRecords, y.HourlyRecords, c => c.BusinessDateTime, c => c.Hour, 0.00m, (a, c) => a + c.TotalLaborCost, MoneyEqualityComparer)
                && this.CompareWithDoubleLookup(x.HourlyRecords, y.HourlyRecords, c => c.BusinessDateTime, c => c.Hour, 0.00m, (a, c) => a + c.TotalNetSales, MoneyEqualityComparer);
        }

        public int GetHashCode(HourlySummary obj) {
            return obj.GetHashCode();
        }

        public bool Equals(TipShareSales x, TipShareSales y) {
            // All four totals must be exactly equal; no tolerance is applied.
            return x.GrossSales == y.GrossSales
                && x.NetSales == y.NetSales
                && x.QualifyingSales == y.QualifyingSales
                && x.TipsPaidout == y.TipsPaidout;
        }

        public int GetHashCode(TipShareSales obj) {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Two nulls count as equal, and a null on one side only does not. For value-type arguments
        /// both null tests are false and IEquatable&lt;T&gt;.Equals decides, so DateTime values
        /// must match exactly.
        /// </summary>
        private bool ExactValueEqualityComparer<T>(T control, T candidate) where T : IEquatable<T> {
            if (control == null) {
                return candidate == null;
            }
            return candidate != null && control.Equals(candidate);
        }

        /// <summary>
        /// Example: control 100.004 and candidate 99.995 differ by 0.009, so they count as equal.
        /// </summary>
        private bool MoneyEqualityComparer(decimal control, decimal candidate) {
            var delta = control - candidate;
            return Math.Abs(delta) < DECIMAL_MONEY_DELTA;
        }

        /// <summary>
        /// Example: 0.2500 and 0.25009 differ by 0.00009, below 0.0001, so they count as equal;
        /// 0.2500 and 0.2501 do not.
        /// </summary>
        private bool PercentEqualityComparer(decimal control, decimal candidate) {
            var delta = control - candidate;
            return Math.Abs(delta) < DECIMAL_PERCENT_DELTA;
        }

        /// <summary>
        /// Works on doubles, so sums of fractional hours carry binary rounding. Example: 7.995 and
        /// 8.0 differ by about 0.005 and count as equal.
        /// </summary>
        private bool HoursEqualityComparer(double control, double candidate) {
            var delta = control - candidate;
            return Math.Abs(delta) < HOURS_DELTA;
        }
    }
}

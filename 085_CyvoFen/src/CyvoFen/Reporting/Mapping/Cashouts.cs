/*
 * Converts data-layer cashout records, each with its list of adjustments, into reporting cashout
 * objects. MapCashouts walks the input once and copies each field directly. For every cashout it
 * calls MapCashoutAdjustments to build a fresh adjustment list. The result holds one reporting
 * object per input item, in the same order.
 */
using System.Collections.Generic;
using Renrotec.DAL.DTO.MoneyManagement;
using RenrotecReporting = CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;

namespace CyvoFen.Reporting.Mapping
{
    public static class Cashouts
    {
        /// <summary>
        /// Public entry point. Neither the sequence nor its items are null-checked, so a null input
        /// or a null element throws when it is enumerated or dereferenced. An empty input gives an
        /// empty list.
        /// </summary>
        public static List<RenrotecReporting.Cashout> MapCashouts(IEnumerable<Cashout> cashouts)
        {
            var mappedCashouts = new List<RenrotecReporting.Cashout>();
            foreach (var cashout in cashouts)
            {
                // Business date and timestamp are assigned as they are, without the
                // ToDateTimeOffsetSafely conversion the other mappers use. Adjustments are mapped
                // inline while the cashout is built.
                var mappedCashout = new RenrotecReporting.Cashout
                {
                    BusinessDate = cashout.BusinessDate,
                    CashoutId = cashout.CashoutId,
                    CashoutNumber = cashout.CashoutNumber,
                    ClockInPunchId = cashout.ClockInPunchId,
                    ClockOutPunchId = cashout.ClockOutPunchId,
                    DateTimeStamp = cashout.DateTimeStamp,
                    GrossSales = cashout.GrossSales,
                    JobId = cashout.JobId,
                    NetSales = cashout.NetSales,
                    TipShareQualifyingSales = cashout.TipShareQualifyingSales,
                    TipShareAmount = cashout.TipShareAmount,
                    UserId = cashout.UserId,
                    CashoutAdjustments = MapCashoutAdjustments(cashout.CashoutAdjustments),
                    CashoutType = cashout.CashoutType,
                    DsrData = cashout.DsrData,
                    DsrDataSchemaVersion = cashout.DsrDataSchemaVersion
                };
                mappedCashouts.Add(mappedCashout);
            }
            return mappedCashouts;
        }

        /// <summary>
        /// Requires a non-null list, because foreach over null throws. Deleted adjustments are
        /// copied with their Deleted flag rather than filtered out, so the output keeps every
        /// adjustment.
        /// </summary>
        private static List<RenrotecReporting.CashoutAdjustment> MapCashoutAdjustments(IEnumerable<CashoutAdjustment> cashoutAdjustments)
        {
            var mappedCashoutAdjustments = new List<RenrotecReporting.CashoutAdjustment>();
            foreach (var cashoutAdjustment in cashoutAdjustments)
            {
                var mappedCashoutAdjustment = new RenrotecReporting.CashoutAdjustment
                {
                    AdjustedByUserId = cashoutAdjustment.AdjustedByUserId,
                    AdjustmentReasonId = cashoutAdjustment.AdjustmentReasonId,
                    CashoutAdjustmentId = cashoutAdjustment.CashoutAdjustmentId,
                    CashoutId = cashoutAdjustment.CashoutId,
                    DateTimeStamp = cashoutAdjustment.DateTimeStamp,
                    Deleted = cashoutAdjustment.Deleted,
                    JobIdAfterAdjustment = cashoutAdjustment.JobIdAfterAdjustment,
                    JobIdBeforeAdjustment = cashoutAdjustment.JobIdBeforeAdjustment,
                    TipShareAmountAfterAdjustment = cashoutAdjustment.TipShareAmountAfterAdjustment,
                    TipShareAmountBeforeAdjustment = cashoutAdjustment.TipShareAmountBeforeAdjustment
                };
                mappedCashoutAdjustments.Add(mappedCashoutAdjustment);
            }
            return mappedCashoutAdjustments;
        }
    }
}

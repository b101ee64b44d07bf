/*
 * Record of one cashout with its sales and tip share figures, built by Create. AdjustJob and
 * Delete append a CashoutAdjustment, which NewAdjustment fills from the current JobId and
 * TipShareAmount as the before values. AdjustJob therefore appends before it overwrites those
 * fields, and Delete changes no field at all.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MoneyManagement
{
    /// <summary>
    /// A cashout of a user's shift or of a drawer: its sales and tip share totals, and the
    /// adjustments made to it later.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cashout
    {
        public Cashout()
        {
            // The list starts empty, so AdjustJob and Delete can append to it without a null
            // check.
            CashoutAdjustments = new List<CashoutAdjustment>();
        }

        [DataMember]
        public Guid CashoutId { get; set; }

        [DataMember]
        public int CashoutNumber { get; set; }

        [DataMember]
        public DateTime BusinessDate { get; set; }

        [DataMember]
        public DateTime DateTimeStamp { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid JobId { get; set; }

        [DataMember]
        public Guid ClockInPunchId { get; set; }

        [DataMember]
        public Guid ClockOutPunchId { get; set; }

        /// <summary>
        /// DrawerId is nullable and Create never sets it, so a created cashout has no drawer until
        /// one is assigned.
        /// </summary>
        [DataMember]
        public Guid? DrawerId { get; set; }

        [DataMember]
        public decimal GrossSales { get; set; }

        [DataMember]
        public decimal NetSales { get; set; }

        [DataMember]
        public decimal TipShareQualifyingSales { get; set; }

        [DataMember]
        public decimal TipShareAmount { get; set; }

        [DataMember]
        public decimal TipsPaidout { get; set; }

        [DataMember]
        public TipShareData TipShareCumulativeTotals { get; set; }

        [DataMember]
        public List<CashoutAdjustment> CashoutAdjustments { get; set; }

        [DataMember]
        public CashoutType CashoutType { get; set; }

        [DataMember]
        public string DsrData { get; set; }

        [DataMember]
        public int DsrDataSchemaVersion { get; set; }

        /// <summary>
        /// Create gives the cashout a new Guid and stamps the local DateTime.Now; DrawerId and
        /// DsrData stay unset and DsrDataSchemaVersion starts at 1. For example, cashoutNumber 7
        /// with tipShareAmount 12.50 yields those values and an empty adjustment list from the
        /// constructor.
        /// </summary>
        public static Cashout Create(DateTime businessDate, int cashoutNumber, Guid userId, Guid jobId, Guid clockInPunchId,
            Guid clockOutPunchId, decimal grossSales, decimal netSales, decimal tipShareQualifyingSales, decimal tipShareAmount,
            decimal tipsPaidout, TipShareData tipShareCumulativeTotals, CashoutType cashoutType)
        {
            return new Cashout
            {
                CashoutId = Guid.NewGuid(),
                CashoutNumber = cashoutNumber,
                BusinessDate = businessDate,
                DateTimeStamp = DateTime.Now,
                UserId = userId,
                JobId = jobId,
                ClockInPunchId = clockInPunchId,
                ClockOutPunchId = clockOutPunchId,
                GrossSales = grossSales,
                NetSales = netSales,
                TipShareQualifyingSales = tipShareQualifyingSales,
                TipShareAmount = tipShareAmount,
                TipsPaidout = tipsPaidout,
                TipShareCumulativeTotals = tipShareCumulativeTotals,
                CashoutType = cashoutType,
                DsrDataSchemaVersion = 1
            };
        }

        /// <summary>
        /// Moves the cashout to another job with the tip share computed for it, recording the
        /// change.
        /// </summary>
        public void AdjustJob(Guid adjustmentReasonId, Guid adjustedByUserId, Guid jobId, decimal tipShareAmount)
        {
            // The adjustment is built before JobId and TipShareAmount are overwritten, because
            // NewAdjustment reads them as the before values. For example, job A at 10.00 moved to
            // job B at 15.00 logs A to B and 10.00 to 15.00.
            CashoutAdjustments.Add(NewAdjustment(adjustmentReasonId, adjustedByUserId, jobId, tipShareAmount, false));
            JobId = jobId;
            TipShareAmount = tipShareAmount;
        }

        /// <summary>
        /// Marks the cashout deleted; the record itself is kept.
        /// </summary>
        public void Delete(Guid adjustmentReasonId, Guid adjustedByUserId)
        {
            // Passing the current JobId and TipShareAmount makes the before and after values
            // equal, so the adjustment records only the Deleted flag.
            CashoutAdjustments.Add(NewAdjustment(adjustmentReasonId, adjustedByUserId, JobId, TipShareAmount, true));
        }

        private CashoutAdjustment NewAdjustment(Guid adjustmentReasonId, Guid adjustedByUserId, Guid jobId, decimal tipShareAmount, bool deleted)
        {
            // The before values come from this cashout's current fields and the after values from
            // the arguments; CashoutId ties the record back to this cashout.
            return new CashoutAdjustment
            {
                CashoutAdjustmentId = Guid.NewGuid(),
                CashoutId = CashoutId,
                AdjustmentReasonId = adjustmentReasonId,
                AdjustedByUserId = adjustedByUserId,
                DateTimeStamp = DateTime.Now,
                TipShareAmountBeforeAdjustment = TipShareAmount,
                TipShareAmountAfterAdjustment = tipShareAmount,
                JobIdBeforeAdjustment = JobId,
                JobIdAfterAdjustment = jobId,
                Deleted = deleted
            };
        }
    }
}

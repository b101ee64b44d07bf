/*
 * Cashout record for a user and job between a clock-in punch and a clock-out punch, with its sales
 * totals, tip share amount and a list of adjustments. Each CashoutAdjustment points back to its
 * cashout through CashoutId. It keeps before and after values for tip share and job, so each
 * change is recorded as a pair of values.
 */
namespace CyvoFen.Reporting.BI.DTO.TimeClock.Cashout
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Renrotec.DAL.DTO.MoneyManagement;
    using AdjustmentType = Sales.Adjustments.AdjustmentType;

    [Serializable]
    [DataContract]
    public class Cashout
    {
        public Cashout()
        {
            // Only the adjustment list is pre-created; built with new, a cashout has an empty list
            // rather than null.
            CashoutAdjustments = new List<CashoutAdjustment>();
        }
        [DataMember]
        public Guid CashoutId { get; set; }
        [DataMember]
        public int CashoutNumber { get; set; }
        /// <summary>
        /// Uses plain DateTime, unlike the DateTimeOffset on punches, so no offset is stored with
        /// these stamps.
        /// </summary>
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

        [DataMember]
        public decimal GrossSales { get; set; }
        [DataMember]
        public decimal NetSales { get; set; }
        [DataMember]
        public decimal TipShareQualifyingSales { get; set; }
        [DataMember]
        public decimal TipShareAmount { get; set; }

        [DataMember]
        public List<CashoutAdjustment> CashoutAdjustments { get; set; }
        [DataMember]
        public CashoutType CashoutType { get; set; }
        /// <summary>
        /// Kept as an opaque string with an int version beside it; nothing here reads or checks
        /// either one.
        /// </summary>
        [DataMember]
        public string DsrData { get; set; }
        [DataMember]
        public int DsrDataSchemaVersion { get; set; }
    }
    [Serializable]
    [DataContract]
    public class CashoutAdjustment
    {
        [DataMember]
        public Guid CashoutAdjustmentId { get; set; }
        [DataMember]
        public Guid CashoutId { get; set; }
        [DataMember]
        public Guid AdjustmentReasonId { get; set; }
        [DataMember]
        public Guid AdjustedByUserId { get; set; }
        [DataMember]
        public DateTime DateTimeStamp { get; set; }
        [DataMember]
        public decimal TipShareAmountBeforeAdjustment { get; set; }
        [DataMember]
        public decimal TipShareAmountAfterAdjustment { get; set; }

        [DataMember]
        public Guid JobIdBeforeAdjustment { get; set; }
        [DataMember]
        public Guid JobIdAfterAdjustment { get; set; }
        /// <summary>
        /// A flag on the adjustment itself; deleted entries stay in the list unless a caller
        /// removes them.
        /// </summary>
        [DataMember]
        public bool Deleted { get; set; }
    }
}

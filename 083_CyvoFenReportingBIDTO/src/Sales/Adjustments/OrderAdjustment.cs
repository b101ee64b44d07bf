/*
 * Serializable record of one adjustment on a check, implementing IOrderAdjustment and ITaxable.
 * Check keeps a list of these in CheckAdjustments. Every property is a DataMember, so the whole
 * object, including its nested GiftCardTransaction, round-trips through data-contract
 * serialization. The class holds data only, so AppliedAdjustmentAmount and
 * ExtendedAppliedAdjustmentAmount are taken as set, not worked out from AdjustmentAmount,
 * IsPercentage or Quantity.
 */
using System;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards;
using CyvoFen.Reporting.BI.DTO.Interface;

namespace CyvoFen.Reporting.BI.DTO.Sales.Adjustments
{
    [Serializable]
    [DataContract]
    public class OrderAdjustment : ITaxable, IOrderAdjustment
    {
        [DataMember]
        public Guid AdjustmentId { get; set; }
        [DataMember]
        public Guid CheckId { get; set; }
        [DataMember]
        public Guid? OrderItemId { get; set; }
        /// <summary>
        /// The gift card transaction is serialized inline as part of this adjustment.
        /// </summary>
        [DataMember]
        public GiftCardTransaction GiftCardTransaction { get; set; }
        [DataMember]
        public Guid ProgramId { get; set; }
        [DataMember]
        public Guid AdjustmentReasonId { get; set; }
        [DataMember]
        public string AdjustmentReasonDescription { get; set; }
        [DataMember]
        public Guid UserId { get; set; }
        [DataMember]
        public DateTimeOffset? AdjustedOn { get; set; }
        [DataMember]
        public decimal? AdjustmentAmount { get; set; }
        [DataMember]
        public Guid? CompCardTransactionId { get; set; }
        [DataMember]
        public bool IsPercentage { get; set; }
        /// <summary>
        /// One property serves IsTaxable for both ITaxable and IOrderAdjustment, and the same holds
        /// for TaxExempt.
        /// </summary>
        [DataMember]
        public bool IsTaxable { get; set; }
        [DataMember]
        public bool TaxExempt { get; set; }
        [DataMember]
        public decimal AppliedAdjustmentAmount { get; set; }
        [DataMember]
        public decimal ExtendedAppliedAdjustmentAmount { get; set; }
        [DataMember]
        public decimal Quantity { get; set; }

    }
}

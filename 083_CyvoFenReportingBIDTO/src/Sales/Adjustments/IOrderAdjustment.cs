/*
 * Contract for one adjustment applied to a check, which can be tied to an order item, a gift card
 * transaction or a comp card transaction. OrderAdjustment implements it, and
 * Check.CheckAdjustments stores that class.
 */
using CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Adjustments
{
    public interface IOrderAdjustment
    {
        [DataMember]
        Guid AdjustmentId { get; set; }
        [DataMember]
        Guid CheckId { get; set; }
        /// <summary>
        /// OrderItemId is nullable, so readers must allow for an adjustment with no order item id.
        /// </summary>
        [DataMember]
        Guid? OrderItemId { get; set; }
        [DataMember]
        GiftCardTransaction GiftCardTransaction { get; set; }
        [DataMember]
        Guid ProgramId { get; set; }
        [DataMember]
        Guid AdjustmentReasonId { get; set; }
        [DataMember]
        string AdjustmentReasonDescription { get; set; }
        [DataMember]
        Guid UserId { get; set; }
        /// <summary>
        /// AdjustedOn, AdjustmentAmount and CompCardTransactionId are nullable.
        /// AppliedAdjustmentAmount, ExtendedAppliedAdjustmentAmount and Quantity always carry a
        /// value and default to 0.
        /// </summary>
        [DataMember]
        DateTimeOffset? AdjustedOn { get; set; }
        [DataMember]
        decimal? AdjustmentAmount { get; set; }
        [DataMember]
        Guid? CompCardTransactionId { get; set; }
        [DataMember]
        bool IsPercentage { get; set; }
        /// <summary>
        /// IsTaxable and TaxExempt share their names with ITaxable, so OrderAdjustment meets both
        /// interfaces with one property each.
        /// </summary>
        [DataMember]
        bool IsTaxable { get; set; }
        [DataMember]
        bool TaxExempt { get; set; }
        [DataMember]
        decimal AppliedAdjustmentAmount { get; set; }
        [DataMember]
        decimal ExtendedAppliedAdjustmentAmount { get; set; }
        [DataMember]
        decimal Quantity { get; set; }
    }
}

/*
 * Describes one operation on a gift card, pairing the request (type, program, requested amount)
 * with its result (status, number, time, approved amount, authorization code) and links to a check
 * and an adjustment.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards
{
    public interface IGiftCardTransaction
    {
        [DataMember]
        Guid TransactionId { get; set; }

        [DataMember]
        GiftCard GiftCardInfo { get; set; }

        [DataMember]
        GiftCardTransactionType TransactionType { get; set; }

        [DataMember]
        Guid ProgramId { get; set; }

        [DataMember]
        decimal RequestedAmount { get; set; }

        [DataMember]
        GiftCardTransactionState TransactionStatus { get; set; }

        [DataMember]
        int? TransactionNumber { get; set; }

        [DataMember]
        DateTimeOffset? TransactionDateTime { get; set; }

        /// <summary>
        /// Nullable, so an approved amount can be absent while RequestedAmount always has a value;
        /// the two may differ.
        /// </summary>
        [DataMember]
        decimal? ApprovedAmount { get; set; }

        [DataMember]
        string AuthorizationCode { get; set; }

        [DataMember]
        Guid CheckId { get; set; }

        [DataMember]
        Guid AdjustmentId { get; set; }

    }
}

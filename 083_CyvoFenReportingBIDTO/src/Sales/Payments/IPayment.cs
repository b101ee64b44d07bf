/*
 * Describes one payment for sales reporting: its own identifier and an optional parent payment,
 * the check, device and session it belongs to, the amounts, the kind of payment, its authorization
 * and transaction states, and card and receipt details. The enums in this folder supply the values
 * for these state fields.
 */
using System;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.Receipts;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards;

namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    public interface IPayment
    {
        [DataMember]
        Guid PaymentId { get; set; }
        /// <summary>
        /// Nullable, so a payment with no parent payment can leave this unset.
        /// </summary>
        [DataMember]
        Guid? ParentPaymentId { get; set; }
        [DataMember]
        Guid? UserId { get; set; }
        [DataMember]
        ProcessedByType ProcessedBy { get; set; }
        [DataMember]
        int PaymentNumber { get; set; }
        [DataMember]
        int InsertionOrder { get; set; }
        [DataMember]
        Guid CheckId { get; set; }
        /// <summary>
        /// Unlike the members around it, CheckNumber has no [DataMember] marker.
        /// </summary>
        int CheckNumber { get; set; }
        [DataMember]
        Guid DeviceId { get; set; }
        [DataMember]
        Guid SessionId { get; set; }
        [DataMember]
        DateTimeOffset BusinessDate { get; set; }
        [DataMember]
        decimal Amount { get; set; }
        [DataMember]
        decimal TipAmount { get; set; }
        [DataMember]
        decimal Tender { get; set; }
        [DataMember]
        decimal ChangeDue { get; set; }
        [DataMember]
        string Notes { get; set; }
        [DataMember]
        PaymentType PaymentType { get; set; }
        [DataMember]
        Guid PaymentOptionId { get; set; }
        [DataMember]
        Guid VaultReferenceId { get; set; }
        /// <summary>
        /// The authorization outcome is an AuthorizationStatus, kept apart from the
        /// TransactionState held in TransactionStatus.
        /// </summary>
        [DataMember]
        AuthorizationStatus PaymentStatus { get; set; }
        [DataMember]
        TransactionState TransactionStatus { get; set; }
        /// <summary>
        /// Uses the same TransactionState enum as TransactionStatus, so both the earlier and
        /// current steps can be compared directly.
        /// </summary>
        [DataMember]
        TransactionState PreviousTransactionStatus { get; set; }
        [DataMember]
        TransactionType TransactionType { get; set; }
        [DataMember]
        bool Voided { get; set; }
        [DataMember]
        PaymentReason Reason { get; set; }
        [DataMember]
        string AuthorizationMessage { get; set; }
        [DataMember]
        PaymentCard CardDetails { get; set; }
        [DataMember]
        string ApprovalCode { get; set; }
        [DataMember]
        string ReferenceCode { get; set; }
        [DataMember]
        int SequenceNumber { get; set; }
        [DataMember]
        DateTimeOffset? TransactionTimestamp { get; set; }
        [DataMember]
        Receipt ReceiptInfo { get; set; }
    }
}

/*
 * Full payment record for a check. It extends the shared base fields with check and session links,
 * tip and tender amounts, authorization and transaction states, card details, receipt and offline
 * recovery data. Every member is in the data contract except CheckNumber.
 */
namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    using System;
    using System.Runtime.Serialization;
    using Receipts;
    using DataCards;
    using Checks;

    [DataContract]
    [Serializable]
    public class Payment : BasePayment, IPayment
    {
        /// <summary>
        /// Optional link to another payment by id; null means no parent is set.
        /// </summary>
        [DataMember]
        public Guid? ParentPaymentId { get; set; }
        [DataMember]
        public ProcessedByType ProcessedBy { get; set; }
        [DataMember]
        public int InsertionOrder { get; set; }
        [DataMember]
        public Guid CheckId { get; set; }
        /// <summary>
        /// Without DataMember, DataContractSerializer leaves CheckNumber out, so a deserialized
        /// Payment has it at 0 and only CheckId crosses the wire.
        /// </summary>
        public int CheckNumber { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public decimal TipAmount { get; set; }
        [DataMember]
        public decimal Tender { get; set; }
        [DataMember]
        public decimal ChangeDue { get; set; }
        [DataMember]
        public Guid PaymentOptionId { get; set; }
        [DataMember]
        public Guid VaultReferenceId { get; set; }
        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }
        [DataMember]
        public TransactionState TransactionStatus { get; set; }
        /// <summary>
        /// Kept beside TransactionStatus so the current and prior states travel together; nothing
        /// here updates either one.
        /// </summary>
        [DataMember]
        public TransactionState PreviousTransactionStatus { get; set; }
        [DataMember]
        public TransactionType TransactionType { get; set; }
        [DataMember]
        public CheckTransactionType CheckTransactionType { get; set; }
        [DataMember]
        public bool Voided { get; set; }
        [DataMember]
        public PaymentReason Reason { get; set; }
        [DataMember]
        public string AuthorizationMessage { get; set; }
        [DataMember]
        public PaymentCard CardDetails { get; set; } 
        [DataMember]
        public string ApprovalCode { get; set; }
        [DataMember]
        public string ReferenceCode { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public Receipt ReceiptInfo { get; set; }
        [DataMember]
        public bool Offline { get; set; }
        /// <summary>
        /// Self-referencing member: a Payment may carry another full Payment, nested to whatever
        /// depth the data holds. It defaults to null.
        /// </summary>
        [DataMember] 
        public Payment OfflineRecoveredPayment { get; set; }
    }
}

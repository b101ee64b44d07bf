/*
 * Serializable snapshot of a payment on a check for search results, with its identifiers, amounts,
 * display text, voided flag and processing state. Simple values use primitive types. Status,
 * processor, transaction type and state, reason, card and receipt reuse the DAL payment types
 * directly.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.SearchResults
{
    [Serializable]
    [DataContract]
    public class Payment
    {
        [DataMember]
        public Guid PaymentId { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public Guid? ParentPaymentId { get; set; }

        [DataMember]
        public Guid VauleReferenceId { get; set; }

        [DataMember]
        public Guid? UserId { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        /// <summary>
        /// The numeric type code travels beside a separate display name, and nothing here keeps the
        /// two consistent.
        /// </summary>
        [DataMember]
        public int PaymentType { get; set; }

        [DataMember]
        public string PaymentTypeName { get; set; }

        [DataMember]
        public string CardNumberDisplay { get; set; }

        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public bool Voided { get; set; }

        [DataMember]
        public decimal Tender { get; set; }

        [DataMember]
        public decimal ChangeDue { get; set; }

        [DataMember]
        public decimal TipAmount { get; set; }

        /// <summary>
        /// These DAL types are named by a path relative to Renrotec. That resolves because the
        /// enclosing namespace starts with Renrotec, and the file imports no DAL namespace.
        /// </summary>
        [DataMember]
        public DAL.DTO.Payments.AuthorizationStatus PaymentStatus { get; set; }

        [DataMember]
        public DAL.DTO.Payments.ProcessedByType ProcessedBy { get; set; }

        [DataMember]
        public DAL.DTO.Payments.TransactionType TransactionType { get; set; }

        [DataMember]
        public DAL.DTO.Payments.TransactionState TransactionStatus { get; set; }

        [DataMember]
        public DAL.DTO.Payments.PaymentReason Reason { get; set; }

        [DataMember]
        public DAL.DTO.Payments.PaymentCard CardDetails { get; set; }

        [DataMember]
        public DAL.DTO.Payments.Receipt ReceiptInfo { get; set; }
    }
}

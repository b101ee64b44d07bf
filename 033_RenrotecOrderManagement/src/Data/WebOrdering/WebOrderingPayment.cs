/*
 * Describes one payment on a check: amount, tip, card and approval details, the payment option
 * used, and its payment type, authorization status and transaction type.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    using DAL.DTO.Payments;

    [Serializable]
    [DataContract]
    public class WebOrderingPayment
    {
        [DataMember]
        public Guid? PaymentId { get; set; }

        /// <summary>
        /// A plain int, while PaymentId is nullable, so a payment can be sent without an id but
        /// always has a number, zero by default.
        /// </summary>
        [DataMember]
        public int PaymentNumber { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public string ApprovalCode { get; set; }
        
        /// <summary>
        /// The card number appears both here and on PaymentCard; this class does not keep the two
        /// in step.
        /// </summary>
        [DataMember]
        public string CardNumber { get; set; }
        
        [DataMember]
        public decimal Tip { get; set; }

        [DataMember]
        public PaymentType PaymentType { get; set; }

        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public WebOrderingPaymentCard PaymentCard { get; set; }

        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public int? PaymentOptionExternalCode { get; set; }

        [DataMember]
        public string PaymentName { get; set; }

        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }

        [DataMember]
        public TransactionType TransactionType { get; set; }
    }
}

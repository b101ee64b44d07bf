/*
 * One queued request: the payment to send, its transaction type, and the OriginalPaymentId that
 * the dequeue and update lookups match on.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;

namespace Renrotec.PaymentManagement.OfflineQueue
{
    [Serializable]
    public class QueuedPaymentRequest : IQueuedPayment
    {
        [DataMember]
        public Guid OriginalPaymentId { get; set; }
        [DataMember]
        public Payment Payment { get; set; }
        [DataMember]
        public CreditCardTransactionType CreditCardTransactionType { get; set; }
    }
}

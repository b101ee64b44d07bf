/*
 * One held response, keyed by OriginalPaymentId, which DequeueResponse and the parent-response
 * lookups compare against.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentManagement.OfflineQueue
{
    [Serializable]
    public class QueuedPaymentResponse : IQueuedPaymentResponse
    {
        [DataMember]
        public Guid OriginalPaymentId { get; set; }
        [DataMember]
        public CreditCardPaymentResponse CreditCardPaymentResponse { get; set; }
    }
}

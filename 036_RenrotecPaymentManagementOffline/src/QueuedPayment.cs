/*
 * Two interfaces that share an OriginalPaymentId key: one pairs it with a payment to send, the
 * other with a card payment response. QueuedPaymentRequest and QueuedPaymentResponse implement
 * them.
 */
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using System;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentManagement.OfflineQueue
{
    public interface IQueuedPayment
    {
        Guid OriginalPaymentId { get; set; }
        Payment Payment { get; set; }
    }

    public interface IQueuedPaymentResponse
    {
        Guid OriginalPaymentId { get; set; }
        CreditCardPaymentResponse CreditCardPaymentResponse { get; set; }
    }
}

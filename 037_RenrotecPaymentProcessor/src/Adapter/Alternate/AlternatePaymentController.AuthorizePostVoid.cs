using System.Threading.Tasks;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.Alternate
{
    internal partial class AlternatePaymentController
    {
        /// <summary>
        /// A due bill is paper held by the guest; there is no account to look up.
        /// </summary>
        public Task AuthorizeByCardNumberAsync(Payment payment, Check check, PaymentOption paymentOptions)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Nothing leaves the store; the payment is recorded by the caller.
        /// </summary>
        public Task PostPaymentAsync(Payment payment, Check check, PaymentOption paymentOption)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Marks the payment voided, as the PMS controller does after its host confirms.
        /// </summary>
        public Task VoidPaymentAsync(Payment payment, Check check, PaymentOption paymentOption)
        {
            payment.PaymentStatus = AuthorizationStatus.Approved;
            payment.TransactionStatus = TransactionState.DoneVoid;
            return Task.FromResult(0);
        }
    }
}

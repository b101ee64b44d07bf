using System;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.Alternate
{
    /// <summary>
    /// Handles payment operations for alternate payments.
    /// </summary>
    internal partial class AlternatePaymentController : IAlternatePaymentController
    {
        #region Public Member Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="AlternatePaymentController"/> class.
        /// </summary>
        public AlternatePaymentController()
        {
        }

        /// <summary>
        /// Tip adjust is not supported for alternate payments.
        /// </summary>
        /// <param name="payment">Instance of the <see cref="Payment"/> class.</param>
        /// <param name="check">Instance of the <see cref="Check"/> class.</param>
        /// <param name="paymentOptions">Instance of the <see cref="PaymentOption"/> class.</param>
        /// <returns>A task of void.</returns>
        public Task AdjustPaymentAsync(Payment payment, Check check, PaymentOption paymentOptions)
        {
            // The method is not async, so the exception is thrown at the call itself rather than
            // stored in a returned task. Callers must catch around the call, not only around the
            // await. No argument is examined, so null inputs raise this same exception.
            throw new NotImplementedException("Tip adjust is not available for alternate payments.");
        }
        #endregion
    }
}

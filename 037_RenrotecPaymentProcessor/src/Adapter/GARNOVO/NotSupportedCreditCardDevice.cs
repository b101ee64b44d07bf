/*
 * Implements ICreditCardDevice for a payment network that lacks these features: initialization is
 * a no-op, and each payment operation throws NotSupportedException with the
 * not-yet-available-for-your-payment-network resource message. It throws the same exception type
 * as DisabledCreditCardDevice, so code that catches NotSupportedException can only tell the two
 * apart by the message text.
 */
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor.Adapter.GARNOVO
{
    /// <summary>
    /// Credit Card Device that throws exception for all the operations indicating operation is not supported.
    /// </summary>
    internal class NotSupportedCreditCardDevice : ICreditCardDevice
    {
        #region ICreditCardDevice Members

        /// <summary>
        /// Accepts any device and does nothing, so setup succeeds and the failure is put off until
        /// the first payment call.
        /// </summary>
        public void InitializeDevice(IPaymentDevice paymentDevice)
        {
            //Intentionally Blank
        }


        /// <summary>
        /// Throws unconditionally; payment and paymentDevice are never read, so null arguments
        /// produce the same exception.
        /// </summary>
        public CreditCardPaymentResponse Authorize(Payment payment, IPaymentDevice paymentDevice)
        {  
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public CreditCardPaymentResponse Capture(Payment payment, IPaymentDevice paymentDevice)
        {
            
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);            
        }

        /// <summary>
        /// tipIsEnabled has no effect because the method throws before any sale logic.
        /// </summary>
        public CreditCardPaymentResponse Sale(Payment payment, IPaymentDevice paymentDevice, bool tipIsEnabled)
        {
            
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public CreditCardPaymentResponse Refund(Payment payment, IPaymentDevice paymentDevice)
        {
            
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public CreditCardPaymentResponse AdjustCharge(Payment payment, IPaymentDevice paymentDevice)
        {
            
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        /// <summary>
        /// Voids fail the same way as charges, so a transaction cannot be reversed through this
        /// device either.
        /// </summary>
        public CreditCardResponse VoidSale(Payment payment, IPaymentDevice paymentDevice)
        {
            
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public CreditCardResponse VoidRefund(Payment payment, IPaymentDevice paymentDevice)
        {
            
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        #endregion
    }
}

/*
 * Implements ICreditCardDevice as a device with all payment operations switched off:
 * initialization does nothing, and each of the seven payment operations throws
 * NotSupportedException carrying the credit-card-processing-disabled resource message instead of
 * returning a response.
 */
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor.Adapter.GARNOVO
{
    /// <summary>
    /// Credit Card Device in which all the operations are disabled.
    /// </summary>
    internal class DisabledCreditCardDevice : ICreditCardDevice
    {
        #region ICreditCardDevice Members

        /// <summary>
        /// Does nothing and never throws, so a caller can initialize this device normally; the
        /// refusal only shows up once a payment operation is attempted.
        /// </summary>
        public void InitializeDevice(IPaymentDevice paymentDevice)
        {
            //Intentionally Blank
        }


        /// <summary>
        /// No response object is ever produced; a caller gets a NotSupportedException rather than a
        /// declined response and must catch it.
        /// </summary>
        public CreditCardPaymentResponse Authorize(Payment payment, IPaymentDevice paymentDevice)
        {

            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public CreditCardPaymentResponse Capture(Payment payment, IPaymentDevice paymentDevice)
        {

            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        /// <summary>
        /// The tipIsEnabled flag is ignored because the sale is refused first.
        /// </summary>
        public CreditCardPaymentResponse Sale(Payment payment, IPaymentDevice paymentDevice, bool tipIsEnabled)
        {

            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public CreditCardPaymentResponse Refund(Payment payment, IPaymentDevice paymentDevice)
        {

            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public CreditCardPaymentResponse AdjustCharge(Payment payment, IPaymentDevice paymentDevice)
        {

            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        /// <summary>
        /// Voids declare the narrower CreditCardResponse type, but they throw before returning,
        /// just as the charges do.
        /// </summary>
        public CreditCardResponse VoidSale(Payment payment, IPaymentDevice paymentDevice)
        {

            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public CreditCardResponse VoidRefund(Payment payment, IPaymentDevice paymentDevice)
        {

            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        #endregion
    }
}

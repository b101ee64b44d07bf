/*
 * Contract for card payments run through a payment device: InitializeDevice takes the device, and
 * every operation receives the payment and device again. Authorize, capture, sale, refund and
 * adjust return CreditCardPaymentResponse; both voids return CreditCardResponse.
 */
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor
{
    public interface ICreditCardDevice
    {
        void InitializeDevice(IPaymentDevice paymentDevice);

        CreditCardPaymentResponse Authorize(Payment payment, IPaymentDevice paymentDevice);
        CreditCardPaymentResponse Capture(Payment payment, IPaymentDevice paymentDevice);
        /// <summary>
        /// Only Sale takes an extra input, whether tips are enabled.
        /// </summary>
        CreditCardPaymentResponse Sale(Payment payment, IPaymentDevice paymentDevice, bool tipIsEnabled);
        CreditCardPaymentResponse Refund(Payment payment, IPaymentDevice paymentDevice);
        CreditCardPaymentResponse AdjustCharge(Payment payment, IPaymentDevice paymentDevice);
        CreditCardResponse VoidSale(Payment payment, IPaymentDevice paymentDevice);
        CreditCardResponse VoidRefund(Payment payment, IPaymentDevice paymentDevice);
    }
}

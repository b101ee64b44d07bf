/*
 * Runs chip-card credit operations on a COM-attached pad through MercuryProcessor's EMVX path,
 * which takes only the request and the COM port, not a host list. Requests come from
 * MercuryRequestCredit with the merchant id and the payment's operator. Sale, refund, voids and
 * returns use EMV builders, while authorize, capture and adjust use the shared builders.
 * MercuryInterpreter turns each reply into the response. Port lookup and operator text are shared
 * with MercuryCreditCardDevice.
 */
namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    using System.Collections.Generic;
    using Renrotec.DAL.DTO.Interface;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.PaymentManagement.Enum;
    using Renrotec.PaymentManagement.Objects;

    /// <summary>
    /// Chip-card operations on an EMV VX805 pad through the Datacap EMVX control, which the
    /// MercuryDSI child process drives on the device's COM port.
    /// </summary>
    public class MercuryCreditCardEMVDevice : ICreditCardDevice
    {
        private readonly string _merchantId;

        public MercuryCreditCardEMVDevice(string merchantId)
        {
            _merchantId = merchantId;
        }

        /// <summary>
        /// The EMVX control prepares the pad with each transaction, so there is nothing to send here.
        /// </summary>
        public void InitializeDevice(IPaymentDevice paymentDevice)
        {
        }

        public CreditCardPaymentResponse Authorize(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.Auth, Request(payment).PreAuthForSecureDevice(payment), paymentDevice);
        }

        public CreditCardPaymentResponse Capture(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.Capture, Request(payment).AuthCapture(payment), paymentDevice);
        }

        public CreditCardPaymentResponse Sale(Payment payment, IPaymentDevice paymentDevice, bool tipIsEnabled)
        {
            // Only the sale passes tipIsEnabled on to its request builder.
            return ProcessRequest(payment, CreditCardTransactionType.Sale, Request(payment).SaleForSecureDeviceEMV(payment, tipIsEnabled), paymentDevice);
        }

        public CreditCardPaymentResponse Refund(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.Refund, Request(payment).RefundSaleForSecureDeviceEMV(payment), paymentDevice);
        }

        public CreditCardPaymentResponse AdjustCharge(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.AdjustCharge, Request(payment).Adjust(payment), paymentDevice);
        }

        /// <summary>
        /// A reversal first, as the web service does; a plain void when the host does not report it reversed.
        /// </summary>
        public CreditCardResponse VoidSale(Payment payment, IPaymentDevice paymentDevice)
        {
            // The first step is a reversal request; its reply is kept only when it is approved
            // with status text REVERSED or APPROVED STANDIN.
            var response = ProcessRequest(payment, CreditCardTransactionType.VoidSale, Request(payment).VoidSaleReversalForSecureDeviceEMV(payment), paymentDevice);
            if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved
                && (response.StatusMsg == "REVERSED" || response.StatusMsg == "APPROVED STANDIN"))
                return response;

            // Any other reply, whether approved with a different status or not approved, is
            // dropped. A plain void is then sent as a fresh request, and its reply is returned as
            // is.
            return ProcessRequest(payment, CreditCardTransactionType.VoidSale, Request(payment).VoidSaleForSecureDeviceEMV(payment), paymentDevice);
        }

        public CreditCardResponse VoidRefund(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.VoidRefund, Request(payment).VoidReturnForSecureDeviceEMV(payment), paymentDevice);
        }

        private MercuryRequestCredit Request(Payment payment)
        {
            // Built anew for each request, so the fallback void repeats the operator lookup.
            return new MercuryRequestCredit(_merchantId, MercuryOperator.GetOperatorId(payment.UserId));
        }

        private CreditCardPaymentResponse ProcessRequest(Payment payment, CreditCardTransactionType type, Dictionary<string, object> request, IPaymentDevice paymentDevice)
        {
            // GetComPort throws NotSupportedException before anything is sent when the device is
            // not a COM device.
            return MercuryInterpreter.ParseRequestResponse(payment, type,
                MercuryProcessor.ProcessCreditTransactionViaPaymentDeviceEMVX(request, MercuryCreditCardDevice.GetComPort(paymentDevice)));
        }
    }
}

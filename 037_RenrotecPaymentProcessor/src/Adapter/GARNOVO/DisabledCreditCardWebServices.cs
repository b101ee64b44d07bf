/*
 * Implements ICreditCardWebServices so that card operations are refused. Fourteen members throw
 * NotSupportedException with the shared credit-card-processing-disabled resource message:
 * authorize, capture, sale, card-on-file sale, refund, adjust, the four voids, save and delete of
 * a stored card, and the two status queries. The async members are not marked async, so they throw
 * as soon as they are called instead of handing back a faulted task, and the exception reaches the
 * caller before any await. Only QueryPaymentStatus and PaymentNetworkAvailable do not throw.
 */
namespace Renrotec.PaymentProcessor.Adapter.GARNOVO {

    using System.Threading.Tasks;
    using Common.Exceptions.Resources;
    using DAL.DTO.Payments;
    using Renrotec.PaymentManagement.Enum;
    using Renrotec.PaymentManagement.Objects;

    public class DisabledCreditCardWebServices : ICreditCardWebServices {

        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public Task<CreditCardPaymentResponse> CaptureAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public Task<CreditCardPaymentResponse> SaleAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        /// <summary>
        /// The synchronous card-on-file sale is refused in the same way as the async members.
        /// </summary>
        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public Task<CreditCardPaymentResponse> RefundAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        /// <summary>
        /// Vault calls are refused as well, so no card can be stored or removed through this
        /// object.
        /// </summary>
        public CreditCardVaultResponse SaveCreditCard(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public CreditCardVaultResponse DeleteCreditCard(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public CreditCardStatusResponse QuerySaleStatus(Payment request) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt) {
            throw new System.NotSupportedException(CommonResource.Credit_card_processing_is_disabled);
        }

        /// <summary>
        /// Returns null instead of throwing, so a caller polling payment status gets a null
        /// response here rather than an exception.
        /// </summary>
        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type) {
            return null;
        }

        /// <summary>
        /// Reports the network as available even while processing is disabled. A check of this
        /// property alone will not steer a caller away; the refusal shows up only when an operation
        /// is called.
        /// </summary>
        public bool PaymentNetworkAvailable { get { return true; } }
    }
}

/*
 * Implements ICreditCardWebServices for a payment network without card support here. The same
 * fourteen operations as the disabled implementation throw NotSupportedException, but with the
 * resource message saying the feature is not yet available for the payment network, so the two
 * cases can be told apart by their message. None of the async members is marked async, so the
 * exception is thrown by the call itself and not stored in a returned task. QueryPaymentStatus
 * returns null and PaymentNetworkAvailable returns true, so neither of those two members signals
 * that anything is unsupported.
 */
namespace Renrotec.PaymentProcessor.Adapter.GARNOVO {

    using System.Threading.Tasks;
    using Common.Exceptions.Resources;
    using DAL.DTO.Payments;
    using Renrotec.PaymentManagement.Enum;
    using Renrotec.PaymentManagement.Objects;

    public class NotSupportedCreditCardWebServices : ICreditCardWebServices {

        /// <summary>
        /// Throws before any task exists, so a caller that only inspects the returned task will
        /// never see this exception.
        /// </summary>
        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public Task<CreditCardPaymentResponse> CaptureAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public Task<CreditCardPaymentResponse> SaleAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        /// <summary>
        /// The synchronous card-on-file sale throws the same way as the async members.
        /// </summary>
        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public Task<CreditCardPaymentResponse> RefundAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        /// <summary>
        /// Saving or deleting a stored card is refused with the same message.
        /// </summary>
        public CreditCardVaultResponse SaveCreditCard(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public CreditCardVaultResponse DeleteCreditCard(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }


        /// <summary>
        /// Both status queries throw as well, so a caller has no way to poll sale or
        /// pre-authorization state through this object.
        /// </summary>
        public CreditCardStatusResponse QuerySaleStatus(Payment request) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt) {
            throw new System.NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_payment_network);
        }

        /// <summary>
        /// Returns null instead of throwing, so code that polls payment status here must expect a
        /// null response.
        /// </summary>
        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type) {
            return null;
        }

        /// <summary>
        /// Always reports the network as available. A caller learns that a feature is unsupported
        /// only by calling it and catching the exception.
        /// </summary>
        public bool PaymentNetworkAvailable { get { return true; } }

    }
}

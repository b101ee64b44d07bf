using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using System.Threading.Tasks;

namespace Renrotec.PaymentProcessor
{
    /// <summary>
    /// Credit Card Web Services Interface for the Gateway
    /// </summary>
    public interface ICreditCardWebServices
    {
        /// <summary>
        /// Perform a credit card authorization request using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> AuthorizeAsync(Payment request);

        /// <summary>
        /// Perform a credit card capture authorized transaction request using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> CaptureAsync(Payment request);

        /// <summary>
        /// Perform a credit card sale request using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> SaleAsync(Payment request);

        /// <summary>
        /// Perform a credit card sale request with existing emv data using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Credit card payment response</returns>
        CreditCardPaymentResponse SaleFromCardOnFile(Payment request);

        /// <summary>
        /// Perform a credit card refund request using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> RefundAsync(Payment request);

        /// <summary>
        /// Perform a credit card charge adjustment using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment request);

        /// <summary>
        /// Void a credit card sale request using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> VoidSaleAsync(Payment request);

        /// <summary>
        /// Void a credit card captured sale request using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment request);

        /// <summary>
        /// Void a credit card authorization using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment request);

        /// <summary>
        /// Void a credit card refund request using the gateway
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Task to track the async progress</returns>
        Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request);

        /// <summary>
        /// Save a credit card
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Credit card vault response</returns>
        CreditCardVaultResponse SaveCreditCard(Payment request);

        /// <summary>
        /// Delete a credit card
        /// </summary>
        /// <param name="request">Credit Card Gateway Request</param>
        /// <returns>Credit card vault response</returns>
        CreditCardVaultResponse DeleteCreditCard(Payment request);

        /// <summary>
        /// Query the status of a credit card sale
        /// </summary>
        /// <param name="request">Credit Card Gateway Query Request</param>
        /// <returns>Credit card status response</returns>
        CreditCardStatusResponse QuerySaleStatus(Payment request);

        /// <summary>
        /// Query the status of a credit card pre-auth
        /// </summary>
        /// <returns>Credit card status response</returns>
        CreditCardStatusResponse QueryPreAuthStatus(Payment pmt);

        /// <summary>
        /// Query the status of a payment
        /// </summary>
        /// <returns>Credit card payment response</returns>
        CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type);

        /// <summary>
        /// Gets a value that indicates if the external payment network is available
        /// </summary>
        bool PaymentNetworkAvailable { get; }
    }
}

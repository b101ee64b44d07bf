/*
 * Produces approved card responses from fixed values instead of a processor reply. Authorize,
 * capture, sale and the four void operations all go through ProcessRequestFakeAsync. It runs
 * ProcessRequest synchronously and wraps the result in a completed task. ProcessRequest overwrites
 * the payment's card details, builds a response with Shared.PreparePaymentResponse, marks it
 * approved in SetPaymentResult, and then calls Shared.UpdateTransactionStatus. The two status
 * queries answer from the recorded state of ParentPayment, and card-on-file sale, refund,
 * adjustment and vault calls throw NotSupportedException with no message.
 */
namespace Renrotec.PaymentProcessor.Adapter.GARNOVO {
    using System;
    using System.Globalization;
    using System.Threading.Tasks;
    using Common.Utils;
    using DAL.DTO.Payments;
    using Renrotec.PaymentManagement.Enum;
    using Renrotec.PaymentManagement.Objects;

    /// <summary>
    /// When a user enters Training mode, all credit card transactions should go through this client.
    /// </summary>
    public class TrainingCreditCardWebServicesFake : ICreditCardWebServices {

        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment request) {
            return ProcessRequestFakeAsync(request, CreditCardTransactionType.Authorize);
        }

        public Task<CreditCardPaymentResponse> CaptureAsync(Payment request) {
            return ProcessRequestFakeAsync(request, CreditCardTransactionType.Capture);
        }

        public Task<CreditCardPaymentResponse> SaleAsync(Payment request) {
            return ProcessRequestFakeAsync(request, CreditCardTransactionType.Sale);
        }

        /// <summary>
        /// Card-on-file sales, refunds, charge adjustments and vault calls are not simulated, and
        /// they throw without a resource message.
        /// </summary>
        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request) {
            throw new NotSupportedException();
        }

        public Task<CreditCardPaymentResponse> RefundAsync(Payment request) {
            throw new NotSupportedException();
        }

        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment request) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Voids are simulated and approved like sales. VoidRefund is simulated here even though
        /// RefundAsync itself throws.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment request) {
            return ProcessRequestFakeAsync(request, CreditCardTransactionType.VoidSale);
        }

        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request) {
            return ProcessRequestFakeAsync(request, CreditCardTransactionType.VoidRefund);
        }

        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment request) {
            return ProcessRequestFakeAsync(request, CreditCardTransactionType.VoidCaptureSale);
        }

        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment request) {
            return ProcessRequestFakeAsync(request, CreditCardTransactionType.VoidAuthorize);
        }

        public CreditCardVaultResponse SaveCreditCard(Payment request) {
            throw new NotSupportedException();
        }

        public CreditCardVaultResponse DeleteCreditCard(Payment request) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// ParentPayment must be set. If it is null, this throws NullReferenceException with a hint
        /// instead of failing later on a member access.
        /// </summary>
        public CreditCardStatusResponse QuerySaleStatus(Payment request) {
            if (request.ParentPayment == null)
                throw new NullReferenceException("CreditCardStatusResponse failed, ParentPayment was null. Verify you are setting pmt.ParentPayment");

            // Starts out as Unknown and not succeeded, which is the answer for every parent state
            // except the one checked below.
            var response = new CreditCardStatusResponse {
                PaymentNumber = request.PaymentNumber,
                PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                Succeeded = false
            };

            // Only a parent that is closed, a Sale and Approved reads as Captured. For example, an
            // approved Sale that is still Open, or a closed Authorize, stays Unknown.
            if (request.ParentPayment.TransactionStatus == TransactionState.Closed &&
                request.ParentPayment.TransactionType == TransactionType.Sale &&
                request.ParentPayment.PaymentStatus == AuthorizationStatus.Approved) {
                response.PaymentState = CreditCardStatusResponse.TransactionState.Captured;
                response.Succeeded = true;
            }

            return response;
        }

        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt) {
            if (pmt.ParentPayment == null)
                throw new NullReferenceException("QueryPreAuthStatus failed, ParentPayment was null. Verify you are setting pmt.ParentPayment");

            var response = new CreditCardStatusResponse {
                PaymentNumber = pmt.PaymentNumber,
                PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                Succeeded = false
            };

            // Mirrors the sale check with the opposite state: the parent must be an approved
            // Authorize that is still Open. A closed Authorize returns Unknown.
            if (pmt.ParentPayment.TransactionStatus == TransactionState.Open &&
                pmt.ParentPayment.TransactionType == TransactionType.Authorize &&
                pmt.ParentPayment.PaymentStatus == AuthorizationStatus.Approved) {
                response.PaymentState = CreditCardStatusResponse.TransactionState.PreAuthorized; //succeeded
                response.Succeeded = true;
            }

            return response;
        }

        /// <summary>
        /// Returns null rather than a simulated response.
        /// </summary>
        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type) {
            return null;
        }

        /// <summary>
        /// Always reports the network as available, so availability checks pass for this
        /// implementation.
        /// </summary>
        public bool PaymentNetworkAvailable { get { return true; } }

        // PRIVATE METHODS
        private Task<CreditCardPaymentResponse> ProcessRequestFakeAsync(Payment pmt, CreditCardTransactionType type) {
            // Task.FromResult returns a task that has already completed. All the work runs
            // synchronously on the caller's thread, so any exception from ProcessRequest is thrown
            // by this call rather than carried in the task.
            return Task.FromResult(ProcessRequest(pmt, type));
        }

        private CreditCardPaymentResponse ProcessRequest(Payment pmt, CreditCardTransactionType type) {

            // Mutates the caller's Payment. It clears the offline queue id and replaces the card
            // holder data with fixed training values and the server site's address. This happens
            // before PreparePaymentResponse, so anything that call reads from pmt already holds
            // these values.
            pmt.OfflineQueuedPaymentId = Guid.Empty;
            pmt.CardDetails.CardNumber = "9999000000001234";
            pmt.CardDetails.FirstName = "Ima";
            pmt.CardDetails.LastName = "Training";
            pmt.CardDetails.Address = ApplicationSettings.ServerSite.Address1;
            pmt.CardDetails.City = ApplicationSettings.ServerSite.City;
            pmt.CardDetails.State = ApplicationSettings.ServerSite.State;
            pmt.CardDetails.ZipCode = ApplicationSettings.ServerSite.Zip;

            // The steps run in order: prepare the response, stamp it approved, then update the
            // transaction status from type and pmt.
            var response = Shared.PreparePaymentResponse(type, pmt);

            SetPaymentResult(pmt, ref response);

            Shared.UpdateTransactionStatus(type, pmt);

            return response;
        }

        private void SetPaymentResult(Payment pmt, ref CreditCardPaymentResponse response) {

            // The approval code is the payment number with TRN in front; for example, payment
            // number 42 gives TRN42.
            response.PaymentInfo.ApprovalCode = "TRN" + pmt.PaymentNumber;
            response.PaymentInfo.Notes = "TRAINING";
            response.PaymentInfo.ProcessData = "TRAINING";
            response.PaymentInfo.RecordNo = "TRAINING";
            // The timestamp comes from DateTime.Now, so it is local time, not UTC.
            response.PaymentInfo.TransactionTimestamp = DateTime.Now;
            // Both reference codes are PaymentInfo.PaymentNumber formatted with the invariant
            // culture, so the text does not change with the machine's regional settings.
            response.PaymentInfo.ReferenceCode = response.PaymentInfo.PaymentNumber.ToString(CultureInfo.InvariantCulture);
         
            response.ReferenceCode = response.PaymentInfo.PaymentNumber.ToString(CultureInfo.InvariantCulture);
            response.ApprovalCode = "TRAINING";
            response.StatusCode = "Approved";
            response.StatusMsg = "TRAINING";
            response.Message = "TRAINING";

            response.PaymentInfo.PaymentStatus = AuthorizationStatus.Approved;
            // The requested amount includes the tip, and the approved amount is set equal to it,
            // so a simulated approval is never partial. For example, Amount 20.00 and TipAmount
            // 3.00 give 23.00 requested and 23.00 approved.
            response.RequestedAmount = pmt.Amount + pmt.TipAmount;
            response.ApprovedAmount = response.RequestedAmount;

            response.Succeeded = true;
        }
    }
}
